/*
 * One hero row shared by the defence formation screen and GuildBattleSearch. Init shows portrait,
 * name, job, reinforce level and level, then adds grade stars 0.1s later. Clicks and the active
 * frame go to GuildBattleSearch when it is shown, otherwise to GuildBattleFormation.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleHeroItem : MonoBehaviour {
	public GameObject selectFrame;
	public GameObject activeFrame;
	public UILabel heroName;
	public UISprite icon;
	public UILabel reinforce;
	public UILabel level;
	public UIGrid starGrid;
	
	public UISprite jobIcon;
	
	private GuildBattleHeroInfo hero;
	private bool selected = false;
	
	public void Init (GuildBattleHeroInfo hero) {
		this.hero = hero;
		
		selected = false;
		icon.spriteName = hero.hero.GetPortrait();
		heroName.text = hero.nickname;
		SetActiveFrame();
		jobIcon.spriteName = Util.GetJobIcon(hero.hero.GetJob());
		// A reinforce level of 0 or less shows nothing; a level of 3 shows "+3".
		if (hero.hero.reinforceLevel > 0) {
			reinforce.text = string.Format("+{0}",hero.hero.reinforceLevel);
		} else {
			reinforce.text = string.Empty;
		}
		level.text = string.Format("Lv.{0}", hero.hero.level);
		
		Util.DestroyChild(starGrid.gameObject, true);
		// Stars are added 0.1s after the old ones are destroyed. AddStar makes one 15 by 15 star
		// per grade point, so grade 4 gives four stars.
		Invoke("AddStar", 0.1f);
	}
	
	private void AddStar () {
		for (int i = 0; i < hero.hero.GetGrade(); i++) {
			GameObject star = Util.CreateGameObject(eGamePrefabType.UI, "StarItem");
			star.transform.SetParent(starGrid.transform);
			star.transform.position = Vector3.zero;
			star.transform.localScale = Vector3.one;
			UISprite sprite = star.GetComponent<UISprite>();
			sprite.width = 15;
			sprite.height = 15;
			sprite.depth = 12;
		}
		starGrid.Reposition();
	}
	
// Button Event
// --------------------------------------------------------
	public void OnClick_Item () {
		if (GuildBattleSearch.Instance.IsShow()) {
			GuildBattleSearch.Instance.SetSelectHero(this);
		} else {
			GuildBattleFormation.Instance.SetSelectHero(this);
		}
	}
	
	/// <summary>
	/// The selected flag and the visible frame are kept in step here.
	/// </summary>
	public void SetSelect (bool select) {
		selectFrame.SetActive(select);
		selected = select;
	}
	
	/// <summary>
	/// Shows the active frame when this hero already sits in a slot of whichever screen is open.
	/// </summary>
	public void SetActiveFrame () {
		if (GuildBattleSearch.Instance.IsShow()) {
			activeFrame.SetActive(GuildBattleSearch.Instance.IsHeroInPosition(hero));
		} else {
			activeFrame.SetActive(GuildBattleFormation.Instance.IsHeroInPosition(hero));
		}
	}
	
	public bool IsSelected () {
		return selected;
	}
	
	public GuildBattleHeroInfo GetHero () {
		return hero;
	}
	
	public void OnClick_JobInfo () {
		SoundManager.PlayButtonClick();
		
		ToolTip.Instance.Show(jobIcon.gameObject, hero.hero.GetJobName(), ePosDirection.Auto, false);
	}
}
