/*
 * Shows a skill icon in a list. Init must run before clicks, which show a tooltip with the skill's
 * name and tooltip description.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour
{
	public UISprite icon;

	SkillData skill;
	public void Init(SkillData skill)
	{
		this.skill = skill;

		icon.atlas = skill.GetAtlas();
		icon.spriteName = skill.GetIcon();
	}

	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();

		ToolTip.Instance.ShowWindowToolTip(icon.gameObject, skill.GetSkillName(), skill.GetToolTipSkillDescription(0));
	}
}
