/*
 * Shows the detail panel for one hero and lets the player spend RebirthPoint to raise its
 * reinforce level. Show binds a UserCharacterInfo, fills the portrait, job, name and localized
 * labels, then calls UpdateInfo for stats, costs and stars, and ShowTab to pick the skill list or
 * the ability panel. The reinforce buttons run DoReinforceLevelUp, which also tracks quick
 * repeated presses through a 0.5 second countdown shared with Update. Update also hides the
 * reinforceOther panel after it has been visible for 5 seconds. Promotion, max-stat and reset open
 * message boxes that report back through OnResult. Show must run first, because the other methods
 * read the bound hero.
 */
using UnityEngine;
using Sysanex;
using JsonFx.Json;

public class HeroInfoUI : MonoBehaviour, iMessageBox
{
    public HeroInfoSkillList skillList;
    public HeroInfoAbility ability;
    public UISprite icon;
    public UILabel reinforce; // +1, +2, +...
    public UILabel level;
    public UILabel heroName;

    public UISprite attackIcon;
    public UILabel[] statValue;
    public UIGrid starGrid;

    public UISprite[] tabSprite;
    public UIButton[] tabButton;
    public UILabel[] tabLabel;

    public UIButton[] reinforceButton;
    public UILabel[] reinforceButtonLabel;
    public UILabel[] reinforceAmount;

    public UILabel promotionButtonLabel;

    public GameObject heroReinforceFrame;
    public GameObject heroPromoteFrame;
    public GameObject[] abilityIcon;
    public UISprite frame;
    public GameObject reinforceOther;
    public UISprite jobIcon;

    public GameObject statMaxButton;
    public UILabel statMaxLabel;

    /// <summary>
    /// Set only by Show. Update returns early while this is null, but the click handlers and
    /// UpdateInfo dereference it without a check.
    /// </summary>
    UserCharacterInfo hero;
    /// <summary>
    /// 0 means the skill list is open and 1 the ability panel. UpdateInfo refreshes the ability
    /// panel only when this is 1.
    /// </summary>
    int currentTabIndex;

    /// <summary>
    /// Seconds that reinforceOther has stayed visible. Update accumulates it and sets it back to
    /// zero when it hides the panel at 5 seconds.
    /// </summary>
    float sumTime;
    /// <summary>
    /// Countdown that DoReinforceLevelUp sets to 0.5 on each press. While it is above zero, the
    /// next press extends the streak in touchCount.
    /// </summary>
    float checkTouchSustainTime;
    int touchCount;

    public void Show(UserCharacterInfo hero)
    {
        // The hero is assigned before anything else, because every later step in Show reads it.
        this.hero = hero;

        icon.spriteName = hero.GetPortrait();
        jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());
        // The resulting string ends with the grade label and no value. CreateStar draws the grade
        // as one star per level into starGrid.
        heroName.text = string.Format("{0}   {1}:{2}   {3}:", hero.GetHeroName(), Locale.Text("직업"), hero.GetJobName(), Locale.Text("등급"));

        tabLabel[0].text = Locale.Text("스킬");
        tabLabel[1].text = Locale.Text("능력치");

        reinforceButtonLabel[0].text = string.Format("{0} +1", Locale.Text("강화"));
        reinforceButtonLabel[1].text = string.Format("{0} +10", Locale.Text("강화"));
        reinforceButtonLabel[2].text = string.Format("{0} +100", Locale.Text("강화"));

        promotionButtonLabel.text = Locale.Text("승급");

        attackIcon.spriteName = Util.GetAbilityWeaponIcon(hero.GetJob());
        // The button's normal sprite is matched to the job icon, so NGUI does not swap back to an
        // old sprite when the button leaves its hover or pressed state.
        attackIcon.GetComponent<UIButton>().normalSprite = attackIcon.spriteName;

        statMaxLabel.text = Locale.Text("기본 스텟\r\n최대화");

        Util.SetFrameHeight(frame);
        ShowQuestArrow();

        reinforceOther.SetActive(false);

        // Passing true rebuilds the stars. UpdateReinforceButton then enables only the reinforce
        // amounts the player can afford.
        UpdateInfo(true);
        UpdateReinforceButton();

        DeviceManager.Instance.AddBackMenuQueue(eMainManu.Hero);
        // The skill tab is opened every time the panel is shown, whatever tab was open before.
        ShowTab(0);
    }

    void Update()
    {
        if (hero == null)
          return;

        if (reinforceOther.activeSelf == true)
        {
            // Counts up while the panel is visible. For example, at 60 fps about 300 frames pass
            // before the panel hides and the counter resets.
            if (sumTime < 5.0f)
                sumTime += Time.deltaTime;
            else
            {
                sumTime = 0.0f;
                reinforceOther.SetActive(false);
            }
        }

        // Once the countdown reaches zero, the streak ends. Presses more than 0.5 s apart
        // therefore never build up touchCount.
        if (checkTouchSustainTime > 0.0f)
            checkTouchSustainTime -= Time.deltaTime;
        else
        {
            touchCount = 0;
            checkTouchSustainTime = 0.0f;
        }
    }

    /// <summary>
    /// Does nothing while the panel is inactive. For general hero missions it moves the guide arrow
    /// to the Hero main-menu entry. For the reinforce and promote missions it points the arrow at
    /// the matching frame, with 300 passed through to DoShow.
    /// </summary>
    public void ShowQuestArrow()
    {
        if (gameObject.activeSelf == false)
            return;

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroLevelUp || MissionManager.Instance.GetCurrentMissionID() == eMissionID.Rebirth ||
            MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase || MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
        {
            SelectArrow.Instance.DoHide();
            MainMenu.Instance.ShowArrow(eMainManu.Hero);
        }

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroReinforce)
            SelectArrow.Instance.DoShow(heroReinforceFrame, 300);

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
            SelectArrow.Instance.DoShow(heroPromoteFrame, 300);
    }

    public void UpdateInfo(bool updateStar = true)
    {
        // The four entries follow the order Attack, Stamina, Defence, MagicDefence, the same order
        // the abilityIcon help handlers use.
        statValue[0].text = hero.GetTotalStatLongValue(eStatType.Attack).ToAbbFormat();
        statValue[1].text = hero.GetTotalStatLongValue(eStatType.Stamina).ToAbbFormat();
        statValue[2].text = hero.GetTotalStatLongValue(eStatType.Defence).ToAbbFormat();
        statValue[3].text = hero.GetTotalStatLongValue(eStatType.MagicDefence).ToAbbFormat();

        level.text = string.Format("Lv.{0}", hero.level.ToAbbFormat());

        // Costs for 1, 10 and 100 reinforce levels. UpdateReinforceButton checks these same
        // amounts against RebirthPoint.
        reinforceAmount[0].text = hero.GetAmountHonorForReinforce(1).ToAbbFormat();
        reinforceAmount[1].text = hero.GetAmountHonorForReinforce(10).ToAbbFormat();
        reinforceAmount[2].text = hero.GetAmountHonorForReinforce(100).ToAbbFormat();

        // A reinforce level of zero shows an empty label rather than "+0".
        if (hero.reinforceLevel == 0)
            reinforce.text = string.Empty;
        else
            reinforce.text = string.Format("+{0}", hero.reinforceLevel.ToAbbFormat());

        if (updateStar == true)
        {
            Util.DestroyChild(starGrid.gameObject);
            // CancelInvoke with no arguments drops every pending Invoke on this component,
            // including a CreateStar queued by an earlier call, so the grid is not filled twice.
            // CreateStar runs 0.1 s later and is looked up by name, so renaming it breaks this
            // call.
            CancelInvoke();
            Invoke("CreateStar", 0.1f);
        }

        if (currentTabIndex == 1)
            ability.UpdateInfo();

        // The stat-max button is hidden from price grade 5 upward, matching the early return in
        // OnClick_MaxStat.
        if (hero.GetPriceGrade() >= 5)
            statMaxButton.SetActive(false);
        else
            statMaxButton.SetActive(true);
    }

    /// <summary>
    /// Each button is enabled exactly when the player's RebirthPoint covers its cost.
    /// </summary>
    void UpdateReinforceButton()
    {
        reinforceButton[0].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(1));
        reinforceButton[1].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(10));
        reinforceButton[2].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(100));
    }

    void CreateStar()
    {
        // Adds one StarItem per grade, e.g. grade 3 gives three stars. Scale and position are
        // reset after SetParent because SetParent keeps the world transform by default. Reposition
        // then lays the stars out in the grid.
        for (int i = 0; i < hero.GetGrade(); i++)
        {
            GameObject star = Util.CreateGameObject(eGamePrefabType.UI, "StarItem");
            star.transform.SetParent(starGrid.transform);
            star.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            star.transform.localPosition = Vector3.zero;
        }

        starGrid.Reposition();
    }

    void ShowTab(int index)
    {
        // Hides both panels and reinforceOther first, then activates exactly one panel. Any index
        // other than 0 opens the ability panel. tabButton is indexed by the length of tabSprite,
        // so tabButton needs at least as many entries.
        currentTabIndex = index;

        reinforceOther.SetActive(false);
        skillList.gameObject.SetActive(false);
        ability.gameObject.SetActive(false);

        for (int i = 0; i < tabSprite.Length; i++)
        {
            if (i == index)
                tabSprite[i].spriteName = "tab_on";
            else
                tabSprite[i].spriteName = "tab_off";

            tabButton[i].normalSprite = tabSprite[i].spriteName;
        }

        if (index == 0)
        {
            skillList.gameObject.SetActive(true);
            skillList.Show(hero);
        }
        else
        {
            ability.gameObject.SetActive(true);
            ability.Show(hero);
        }
    }

    public void OnClick_Tab1()
    {
        // Tab taps are ignored while reinforceOther is visible.
        if (reinforceOther.activeSelf == true)
            return;

        SoundManager.PlayButtonClick();
        ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        if (reinforceOther.activeSelf == true)
            return;

        SoundManager.PlayButtonClick();
        ShowTab(1);
    }


    void DoReinforceLevelUp(int increaseReinforceLevel)
    {
        // The caller must already have checked that RebirthPoint is sufficient. Streak example:
        // the first press starts at 0, then presses each within 0.5 s of the previous one give 1,
        // 2 and 3, so the fourth quick press reveals reinforceOther.
        if (checkTouchSustainTime > 0.0f)
        {
            touchCount++;
        }
        else
            touchCount = 0;

        // 얼마나 누르고 있었는지는 모르겠지만 눌러지는 카운트가 많았다는것은 버튼을 길게 연타하고 있다는것을 뜻함...
        if (touchCount >= 3)
        {
            reinforceOther.SetActive(true);
        }

        checkTouchSustainTime = 0.5f;

        // 강화 이펙트를 0.5초간 보여준다.
        NGUIEffectManager.Instance.ShowEffect(eEffectType.LevelUpEffect, icon, 0.5f);

        // The cost is read before IncreaseReinforceLevel runs, so the amount charged is the same
        // amount the caller checked.
        DataManager.Instance.UpdateAsset(eAssetType.RebirthPoint, -hero.GetAmountHonorForReinforce(increaseReinforceLevel));
        hero.IncreaseReinforceLevel(increaseReinforceLevel);

        // Passing false skips the star rebuild and its 0.1 s delay.
        UpdateInfo(false);
        UpdateReinforceButton();
    }

    public void OnClick_Reinforce1()
    {
        SoundManager.PlayButtonClick();

        if (DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(1)))
        {
            DoReinforceLevelUp(1);

            // Only the +1 button completes the HeroReinforce mission; the +10 and +100 handlers do
            // not touch missions.
            if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroReinforce)
            {
                SelectArrow.Instance.DoHide();
                MissionManager.Instance.SetCompleteCurrentMission();
            }
        }
        else
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(1));
    }

    public void OnClick_Reinforce10()
    {
        SoundManager.PlayButtonClick();

        if (DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(10)))
            DoReinforceLevelUp(10);
        else
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(10));
    }

    public void OnClick_Reinforce100()
    {
        SoundManager.PlayButtonClick();

        if (DataManager.Instance.IsEnoughAsset(eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(100)))
            DoReinforceLevelUp(100);
        else
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.RebirthPoint, hero.GetAmountHonorForReinforce(100));
    }

    public void OnClick_Promotion()
    {
        // Ignored at grade 5 or higher. A confirmed promotion comes back through OnResult.
        if (hero.GetGrade() >= 5)
            return;

        SoundManager.PlayButtonClick();
        reinforceOther.SetActive(false);

        MessageBoxManager.Instance.Show(this, eMessageBoxType.HeroPromotion, hero);
    }

    public void OnClick_MaxStat()
    {
        // Gated on price grade, not on grade, the same test UpdateInfo uses to hide the button.
        if (hero.GetPriceGrade() >= 5)
            return;

        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.HeroMaxStat, hero);
    }

    public void OnClick_Close()
    {
        SoundManager.PlayButtonClick();
        MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Only HeroPromotion results are acted on here. On confirm, UpdateInfo with its default
        // argument also rebuilds the stars, and the quest arrow is re-evaluated whatever the
        // result.
        if (messageBoxType == eMessageBoxType.HeroPromotion)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                UpdateInfo();
                NGUIEffectManager.Instance.ShowEffect(eEffectType.LevelUpEffect, icon, 0.5f);
            }

            ShowQuestArrow();
        }
    }

    public void OnClick_HelpAttack()
    {
        SoundManager.PlayButtonClick();
        reinforceOther.SetActive(false);
        // Index 0 of abilityIcon is the attack icon, matching the stat order in UpdateInfo.
        ToolTip.Instance.Show(abilityIcon[0], Util.GetStatName(eStatType.Attack, true));
    }

    public void OnClick_HelpStamina()
    {
        SoundManager.PlayButtonClick();
        reinforceOther.SetActive(false);
        ToolTip.Instance.Show(abilityIcon[1], Util.GetStatName(eStatType.Stamina, true));
    }

    public void OnClick_HelpDefence()
    {
        SoundManager.PlayButtonClick();
        reinforceOther.SetActive(false);
        ToolTip.Instance.Show(abilityIcon[2], Util.GetStatName(eStatType.Defence, true));
    }

    public void OnClick_HelpMDefence()
    {
        SoundManager.PlayButtonClick();
        reinforceOther.SetActive(false);
        ToolTip.Instance.Show(abilityIcon[3], Util.GetStatName(eStatType.MagicDefence, true));
    }

    public void OnClick_HideOtherButton()
    {
        reinforceOther.SetActive(false);
    }

    public bool IsShow()
    {
        // Reports this object's own active flag, not whether its parents are active.
        return gameObject.activeSelf;
    }

    public void OnClick_Reset()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.HeroReset, hero);
    }

    public void OnClick_JobInfo()
    {
        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(jobIcon.gameObject, hero.GetJobName(), ePosDirection.Auto);
    }
}
