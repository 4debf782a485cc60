/*
 * Shows a guild member's hero on the world map as an animated sprite with optional rings and a
 * floating name label. Init creates the HeroName label under the given container, hides the rings
 * and hides the hero. SetUserInfo then stores the member, plays the idle animation and shows the
 * hero. Init must run first, because SetLayer and SetShow use the label it creates.
 */
using UnityEngine;

public class WorldMapHero : MonoBehaviour {
	public tk2dSpriteAnimator animator;
	public tk2dSprite sprite;
	public GameObject[] rings;

	private HeroName heroName;
	private Sysanex.GuildUserInfo userInfo;

	public void Init(int SortingOrder, GameObject container, Camera unitCamera, Camera heroNameCamera) {
		GameObject heroNameObject = Util.CreateGameObject(eGamePrefabType.UI, "HeroName");
		heroNameObject.transform.SetParent(container.transform);

		heroNameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		heroNameObject.transform.localPosition = Vector3.zero;

		HeroName heroName = heroNameObject.GetComponent<HeroName>();
		heroName.Init(this, unitCamera, heroNameCamera);

		for (int i = 0; i < rings.Length; i++) {
			rings[i].SetActive(false);
		}

		this.heroName = heroName;
		// The sort order is added to the sprite's existing order rather than replacing it, so each
		// extra Init call shifts it again.
		this.sprite.SortingOrder += SortingOrder;
		SetShow(false);
	}

	public void SetLayer(eLayerType layer) {
		sprite.gameObject.layer = (int)layer;
		for (int i = 0; i < rings.Length; i++) {
			rings[i].gameObject.layer = (int)layer;
		}

		// The name label always goes to GuildNameUI. Only the sprite and the rings follow the
		// layer argument.
		Util.SetLayer(heroName.transform, eLayerType.GuildNameUI);
		heroName.SetLayer();
	}

	public void SetUserInfo(Sysanex.GuildUserInfo userInfo, bool showRing) {
		this.userInfo = userInfo;
		UpdateCharacter();

		SetShow(true);
		for (int i = 0; i < rings.Length; i++) {
			rings[i].SetActive(showRing);
		}

		heroName.SetUserInfo(userInfo);
	}

	public void UpdateCharacter() {
		// The clip name is the hero ID followed by "Idle", so ID 12 plays "12Idle". This needs
		// userInfo to be set by SetUserInfo first.
		animator.Play(string.Format("{0}Idle", userInfo.representationHeroID));
	}

	public void SetShow(bool show) {
		gameObject.SetActive(show);
		heroName.SetShow(show);
	}
}
