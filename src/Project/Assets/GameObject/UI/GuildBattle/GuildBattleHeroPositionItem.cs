/*
 * One slot of a guild battle formation, used by GuildBattleFormation and GuildBattleSearch.
 * SetHero fills or blanks the portrait, job, level, reinforce level and nickname. While active,
 * Update pulses the border alpha along curve. A click either places the screen's selected hero
 * here or, when the slot is not pulsing, empties it. Whichever of the two screens is shown
 * receives the calls.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleHeroPositionItem : MonoBehaviour {
	public UISprite activeBorder;
	public UISprite icon;
	public UILabel reinforce;
	public UILabel level;
	public AnimationCurve curve;
	
	public GameObject jobContainer;
	public UISprite jobIcon;
	
	public UILabel nickname;
	
	private GuildBattleHeroInfo hero;
	private bool startActiveEffect = false;
	private float sumTime = 0;
	private int positionIndex = -1;
	
	private bool inverse = false;
	/// <summary>
	/// Seconds for one fade pass; a full fade in and back out takes twice this.
	/// </summary>
	private float playTime = 0.5f;
	
	public void Init (int positionIndex) {
		this.positionIndex = positionIndex;
		nickname.text = string.Empty;
		SetHero(null);
	}
	
	public void SetHero (GuildBattleHeroInfo hero) {
		this.hero = hero;
		if (hero == null) {
			jobContainer.SetActive(false);
			icon.spriteName = string.Empty;
			reinforce.text = string.Empty;
			level.text = string.Empty;
			nickname.text = string.Empty;
		} else {
			jobContainer.SetActive(true);
			jobIcon.spriteName = Util.GetJobIcon(hero.hero.GetJob());
			icon.spriteName = hero.hero.GetPortrait();
			level.text = string.Format("Lv.{0}", hero.hero.level);
			nickname.text = hero.nickname;
			if (hero.hero.reinforceLevel > 0) {
				reinforce.text = string.Format("+{0}", hero.hero.reinforceLevel);
			} else {
				reinforce.text = string.Empty;
			}
		}
	}
	
	private void Update () {
		if (startActiveEffect == false) {
			return;
		}
		// sumTime runs from 0 to playTime. A forward pass reads curve(t) and an inverse pass reads
		// curve(1 - t). For example, with playTime 0.5, 0.125s into a forward pass the alpha is
		// curve(0.25). The clamp makes the last frame read exactly curve(1) or curve(0).
		if (sumTime < playTime) {
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, playTime);
			float value = 0;
			if (inverse == false) {
				value = curve.Evaluate(sumTime / playTime);
			} else {
				value = curve.Evaluate(1 - (sumTime / playTime));
			}
			Color color = activeBorder.color;
			color.a = value;
			activeBorder.color = color;
		} else {
			// When a pass ends, the timer restarts and the direction flips, so the border fades
			// back the way it came.
			sumTime = 0;
			inverse = !inverse;
		}
	}
	
// Extends
// -------------------------------------------------------
	public GuildBattleHeroInfo GetHero () {
		return hero;
	}
	
	public bool IsEmpty () {
		if (hero == null) {
			return true;
		}
		return false;
	}
	
	public void StartActiveEffect () {
		sumTime = 0;
		activeBorder.gameObject.SetActive(true);
		startActiveEffect = true;
		inverse = false;
	}
	
	public void StopActiveEffect () {
		startActiveEffect = false;
		activeBorder.gameObject.SetActive(false);
	}
	
// Button Event
// -------------------------------------------------------
	public void OnClick_Item () {
		SoundManager.PlayButtonClick();
		if (GuildBattleSearch.Instance.IsShow()) {
			// A pulsing slot means a hero is selected. Every slot stops pulsing, the hero is
			// removed from any other slot and is placed here.
			if (startActiveEffect) {
				GuildBattleSearch.Instance.StopActiveEffect();
				GuildBattleHeroInfo hero = GuildBattleSearch.Instance.GetSelectedHero();
				GuildBattleSearch.Instance.SetUnSelectHero();
				GuildBattleSearch.Instance.SetEmptyPosition(hero);
				SetHero(hero);
			} else {
				// Clicking a slot that is not pulsing empties it.
				SetHero(null);
				StopActiveEffect();
			}
			// Refreshes every row's active frame so placed heroes are marked.
			GuildBattleSearch.Instance.UpdateActiveFrame();
		} else {
			if (startActiveEffect) {
				GuildBattleFormation.Instance.StopActiveEffect();
				GuildBattleHeroInfo hero = GuildBattleFormation.Instance.GetSelectedHero();
				GuildBattleFormation.Instance.SetUnSelectHero();
				GuildBattleFormation.Instance.SetEmptyPosition(hero);
				SetHero(hero);
			} else {
				SetHero(null);
				StopActiveEffect();
			}
			GuildBattleFormation.Instance.UpdateActiveFrame();
		}
	}
}
