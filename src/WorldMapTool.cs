using UnityEngine;

// 월드맵 개발용 도구. 테스트 모드에서만 보인다.
public class WorldMapTool : SingletonMono_Destroyable<WorldMapTool>
{
	public void Init()
	{
		gameObject.SetActive(DataManager.TEST_MODE);
	}
}
