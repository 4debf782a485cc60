/*
 * Runs the hero skill tab. Show takes the hero's skill list once; slots, buttons and clicks all
 * index into it by position. UpdateInfo shows each skill and enables level-up only when the skill
 * can still level and the gold covers its cost. Leveling rechecks both conditions, deducts gold,
 * raises the level and completes the skill level-up mission when that mission is current. Clicking
 * a skill opens its info box, and every box result refreshes the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 영웅 정보의 스킬 탭: 보유 스킬과 스킬 레벨업
public class HeroInfoSkillList : MonoBehaviour, iMessageBox
{
    public GameObject[] slot;
    public UISprite[] icon;
    public UILabel[] skillName;
    public UILabel[] level;
    public UILabel[] description;
    public UILabel[] cost;
    public UIButton[] levelUpButton;

    UserCharacterInfo hero;
    List<SkillDataClass> skillList = new List<SkillDataClass>();

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;
        // Entries are cast to SkillData wherever they are used.
        skillList = hero.GetSkillList();

        UpdateInfo();
        ShowQuestArrow();
    }

    void UpdateInfo()
    {
        for (int i = 0; i < slot.Length; i++)
        {
            if (i >= skillList.Count)
            {
                slot[i].SetActive(false);
                continue;
            }

            slot[i].SetActive(true);

            SkillData skill = (SkillData)skillList[i];
            icon[i].atlas = skill.GetAtlas();
            icon[i].spriteName = skill.GetIcon();
            skillName[i].text = skill.GetSkillName();
            level[i].text = string.Format("Lv.{0}", skill.level);
            description[i].text = skill.GetShortSkillDescription();
            // The cost is shown abbreviated, so 12,500 shows "12a".
            cost[i].text = skill.GetLevelUpCost().ToAbbFormat();

            levelUpButton[i].isEnabled = skill.CanLevelUp() && DataManager.Instance.IsEnoughAsset(eAssetType.Gold, skill.GetLevelUpCost());
        }
    }

    public void ShowQuestArrow()
    {
        if (gameObject.activeSelf == false)
            return;

        // With no skills there is no first button to point at.
        if (skillList.Count == 0)
            return;

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroSkillLevelUp)
            SelectArrow.Instance.DoShow(levelUpButton[0].gameObject, 300);
    }

    public void OnClick_LevelUp(GameObject button)
    {
        SoundManager.PlayButtonClick();

        for (int i = 0; i < levelUpButton.Length; i++)
        {
            // The button index is the skill index. Buttons past the list sit in hidden slots.
            if (levelUpButton[i].gameObject == button)
            {
                DoLevelUp((SkillData)skillList[i]);
                break;
            }
        }
    }

    // 스킬을 누르면 스킬 정보(레벨업)를 띄운다.
    public void OnClick_Skill(int index)
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.SkillInfo, (SkillData)skillList[index]);
    }

    void DoLevelUp(SkillData skill)
    {
        if (skill.CanLevelUp() == false)
        {
            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("스킬 레벨이 최대치입니다."), 0, 2.3f);
            return;
        }

        long needGold = skill.GetLevelUpCost();
        if (DataManager.Instance.IsEnoughAsset(eAssetType.Gold, needGold) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Gold, needGold);
            return;
        }

        // Gold is deducted before the level rises. Both happen only after the max-level and gold
        // checks pass.
        DataManager.Instance.UpdateAsset(eAssetType.Gold, -needGold);
        skill.DoIncreaseLevel();

        // Completing the mission is tied to an actual level-up, not to opening the tab.
        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroSkillLevelUp)
        {
            SelectArrow.Instance.DoHide();
            MissionManager.Instance.SetCompleteCurrentMission();
        }

        UpdateInfo();
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Refreshes after any box closes.
        UpdateInfo();
    }
}
