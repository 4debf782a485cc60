/*
 * Keeps a name label on a world-map hero. Each LateUpdate it takes the hero's position to screen
 * space through the unit camera, then back to world space through the name camera. Init must run
 * first; until then LateUpdate does nothing. The label stays empty until SetUserInfo sets it.
 */
using UnityEngine;

// 길드 월드맵 영웅 아래에 표시되는 유저 이름
public class HeroName : MonoBehaviour {
	public UILabel nickname;

	private WorldMapHero hero;
	private Camera unitCamera;
	private Camera heroNameCamera;

	public void Init(WorldMapHero hero, Camera unitCamera, Camera heroNameCamera) {
		this.hero = hero;
		this.unitCamera = unitCamera;
		this.heroNameCamera = heroNameCamera;
		nickname.text = string.Empty;
	}

	void LateUpdate() {
		if (hero == null) {
			return;
		}

		Vector3 pos = unitCamera.WorldToScreenPoint(hero.transform.position);
		pos.z = 0f;
		pos = heroNameCamera.ScreenToWorldPoint(pos);
		pos.z = 0f;
		transform.position = pos;
	}

	public void SetLayer() {
		nickname.gameObject.layer = gameObject.layer;
	}

	public void SetUserInfo(Sysanex.GuildUserInfo userInfo) {
		nickname.text = userInfo.userNickName;
	}

	public void SetShow(bool show) {
		gameObject.SetActive(show);
	}
}
