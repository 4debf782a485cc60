/*
 * Shows or hides the infinity dungeon widget from user data. It refreshes on Init and then every
 * 60th frame, but only while the game is initialised and the world map is shown.
 */
using UnityEngine;

public class DungeonRemainProgressItem : MonoBehaviour {
	public GameObject content;
	public UILabel remainTime;

	public void Init () {
		transform.localPosition = new Vector3(41, 1480.78f, 0);
		UpdateInfo();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.inited == false) {
			return;
		}
		if (WorldMap.Instance.IsShow() == false) {
			return;
		}

		if (Time.frameCount % 60 == 0) {
			UpdateInfo();
		}
	}

	private void UpdateInfo () {
		if (DataManager.Instance.userData.GetClearedRealMaxStageLevel() < 500) {
			content.SetActive(false);
			return;
		}
		content.SetActive(DataManager.Instance.userData.CanEnterInfinityDungeon());
		// The reset countdown is written only when the dungeon cannot be entered.
		if (DataManager.Instance.userData.CanEnterInfinityDungeon()) {
			return;
		}
		remainTime.text = DataManager.Instance.userData.GetShortRemainTimeForResetInfinityDungeon();
	}
}
