/*
 * Marks a boss stage on the world map. Init sets the boss icon and the stage number, and the
 * cleared mark follows the highest cleared stage.
 */
using UnityEngine;

// 월드맵 경로 위의 보스 스테이지 표시 (500 스테이지마다)
public class StageSpotBossItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel stageLabel;
	public GameObject clearedMark;

	private int stage;

	public void Init(int stage)
	{
		this.stage = stage;

		icon.spriteName = SingletonMono_Destroyable<UnitManager>.Instance.GetStageBoss(stage).ToString().ToLower();
		stageLabel.text = stage.ToNumberFormat();

		UpdateInfo();
	}

	void Update()
	{
		if (!GameManager.inited)
			return;

		// The mark is rechecked only once every 60 frames.
		if (Time.frameCount % 60 != 0)
			return;

		UpdateInfo();
	}

	void UpdateInfo()
	{
		clearedMark.SetActive(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= stage);
	}
}
