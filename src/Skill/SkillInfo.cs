/*
 * Shows a popup for one skill and lets the player buy 10 or 1 levels with gold. Show stores the
 * SkillData, sets the icon and the fixed button texts, then calls UpdateInfo. UpdateInfo redraws
 * the name, level, description and costs, and decides which buttons are enabled. Each level-up
 * click spends gold through DataManager, raises the skill level and calls UpdateInfo again. If
 * gold is short, it opens a not-enough-asset message box with this as listener, and OnResult
 * ignores the answer.
 */
using UnityEngine;

public class SkillInfo : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public UILabel desc;
	public UISprite icon;
	public UILabel[] amount;
	public UILabel[] buttonLabel;
	public UIButton[] buttonLevelUp;
	public UIWidget frame;
	public UILabel levelupInfo;
	public UIButton levelUpInfoButton;

	/// <summary>
	/// Set by Show. UpdateInfo and the click handlers all read it, so Show must run before them.
	/// </summary>
	SkillData skill;

	public void Show(SkillData skill)
	{
		this.skill = skill;
		
		Util.SetTitleFont(title);
		icon.atlas = skill.GetAtlas();
		icon.spriteName = skill.GetIcon();

		buttonLabel[0].text = string.Format("+10 {0}", Locale.Text("레벨업"));
		buttonLabel[1].text = string.Format("+1 {0}", Locale.Text("레벨업"));

		levelupInfo.text = Locale.Text("레벨업 정보");
		// The level-up info button stays disabled here; its click handler only plays a sound.
		levelUpInfoButton.isEnabled = false;
		
		UpdateInfo();
	}

	void UpdateInfo()
	{
		title.text = string.Format("{0} Lv.{1}", skill.GetSkillName(), skill.level);
		desc.text = skill.GetSkillDescription(0);

		amount[0].text = skill.GetLevelUpCost(10).ToAbbFormat();
		amount[1].text = skill.GetLevelUpCost(1).ToAbbFormat();
		
		// A button is enabled only when CanLevelUp allows that step and DataManager reports enough
		// gold for its cost. The gold check runs only after the level check passes.
		buttonLevelUp[0].isEnabled = skill.CanLevelUp(10);
		if (buttonLevelUp[0].isEnabled == true)
		{
			buttonLevelUp[0].isEnabled = Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Gold, skill.GetLevelUpCost(10));
		}
		
		buttonLevelUp[1].isEnabled = skill.CanLevelUp(1);
		if (buttonLevelUp[1].isEnabled == true)
		{
			buttonLevelUp[1].isEnabled = Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Gold, skill.GetLevelUpCost(1));
		}
		
		// The frame grows with the description. For example, a description 60 high gives a frame
		// height of 181 + 60 = 241.
		frame.height = 181 + desc.GetComponent<UIWidget>().height;
	}

	
	public void OnClick_LevelUp10()
	{
		SoundManager.PlayButtonClick();
		
		// Checks gold again at click time, because the balance may have changed since UpdateInfo
		// set the button state.
		if (Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Gold, skill.GetLevelUpCost(10)))
		{
			SingletonMono<NGUIEffectManager>.Instance.ShowEffect(eEffectType.LevelUpEffect, icon, 0.5f);
			Singleton<DataManager>.Instance.UpdateAsset(Sysanex.eAssetType.Gold, -skill.GetLevelUpCost(10));
			// Gold is taken before the level rises, so GetLevelUpCost(10) above is still the price
			// at the old level.
			skill.DoIncreaseLevel(10);
			UpdateInfo();
		}
		else
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.Gold, skill.GetLevelUpCost(10));
		}
	}

	public void OnClick_LevelUp1()
	{
		SoundManager.PlayButtonClick();
		if (Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Gold, skill.GetLevelUpCost(1)))
		{
			SingletonMono<NGUIEffectManager>.Instance.ShowEffect(eEffectType.LevelUpEffect, icon, 0.5f);
			Singleton<DataManager>.Instance.UpdateAsset(Sysanex.eAssetType.Gold, -skill.GetLevelUpCost(1));
			skill.DoIncreaseLevel(1);
			UpdateInfo();
		}
		else
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.Gold, skill.GetLevelUpCost(1));
		}
	}

	public void OnClick_LevelUpInfo()
	{
		SoundManager.PlayButtonClick();
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
