/*
 * Draws one hero row in a list and lets the player spend Silver to level that hero by 1, 10 or
 * 100. Init binds a hero and fills the labels, stars and buttons. The row has no Update of its
 * own, so its owner must call BattleUpdate. That method runs the timers for the extra-button panel
 * and the press streak, and every 30th frame redraws values that changed elsewhere. DoLevelUp and
 * AutoLevelUp both spend Silver and level the hero, but only DoLevelUp plays an effect, completes
 * the HeroLevelUp mission and notifies HeroUI. Most click handlers do nothing until the prologue
 * has finished.
 */
using UnityEngine;
using Sysanex;

public class HeroItem : MonoBehaviour
{
    public UISprite portrait;
    public UILabel reinforce;
    public UILabel level;
    public UILabel title;
    public UISprite attackIcon;
    public UILabel[] statLabel;
    public UIButton[] button;
    public UILabel[] amount;
    public UILabel[] buttonLabel;
    public GameObject otherButton;
    public GameObject selectBorder;
    public UIGrid starGrid;
    public BoxCollider dragCollider;
    public GameObject selectFrame;
    public GameObject[] abilityIcon;
    public UISprite jobIcon;

    public UserCharacterInfo hero;

    Unit unit;
    /// <summary>
    /// Seconds that otherButton has been visible. ShowOtherButton resets it on every show or hide.
    /// </summary>
    float sumTime;
    bool isSelected;

    /// <summary>
    /// The last level, reinforce level and grade drawn. BattleUpdate compares these against the
    /// hero to redraw only what changed.
    /// </summary>
    int prevLevel;
    int prevReinforce;
    int prevGrade;

    /// <summary>
    /// A 0.5 s countdown and a streak count of quick level-up presses, in the same scheme
    /// HeroInfoUI uses for reinforcing.
    /// </summary>
    float checkTouchSustainTime;
    int touchCount;

    public void Init(UserCharacterInfo hero)
    {
        this.hero = hero;
        // Clears the press tracking so a streak from before this Init does not carry over to the
        // newly bound hero.
        touchCount = 0;
        checkTouchSustainTime = 0.0f;

        portrait.spriteName = hero.GetPortrait();
        title.text = string.Format("{0} - {1}", hero.GetHeroName(), hero.GetJobName());
        buttonLabel[0].text = string.Format("+1 {0}", Locale.Text("레벨업"));
        buttonLabel[1].text = string.Format("+10 {0}", Locale.Text("레벨업"));
        buttonLabel[2].text = string.Format("+100 {0}", Locale.Text("레벨업"));
        attackIcon.spriteName = Util.GetAbilityWeaponIcon(hero.GetJob());
        attackIcon.GetComponent<UIButton>().normalSprite = attackIcon.spriteName;
        selectBorder.SetActive(false);
        jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());

        UpdateStar();
        UpdateInfo();
    }

    public void BattleUpdate()
    {
        if (hero == null)
            return;

        // Rows without an extra-button panel never run the periodic refresh below.
        if (otherButton == null)
            return;

        if (otherButton.activeSelf)
        {
            // Auto-hides the extra buttons after 5 seconds. ShowOtherButton(false) also sets the
            // timer back to zero.
            if (sumTime < 5.0f)
                sumTime += Time.deltaTime;
            else
                ShowOtherButton(false);
        }

        if (checkTouchSustainTime > 0.0f)
            checkTouchSustainTime -= Time.deltaTime;
        else
        {
            touchCount = 0;
            checkTouchSustainTime = 0.0f;
        }

        // 1초마다 확인
        if ((Time.frameCount % 30) != 0)
            return;

        // The frame test above lets this part run only on frames whose count is a multiple of 30
        // (30, 60, 90 …), which is twice a second at 60 fps. This picks up level or reinforce
        // changes made outside this row.
        if (prevLevel != hero.level || prevReinforce != hero.reinforceLevel)
            UpdateInfo();

        if (prevGrade != hero.GetGrade())
            UpdateStar();

        // Buttons are re-checked on every pass, because the Silver balance can change elsewhere
        // between passes.
        UpdateButton();
    }

    void CreateStar()
    {
        // One StarItem per grade. Scale and position are reset after SetParent because SetParent
        // keeps world placement by default.
        for (int i = 0; i < hero.GetGrade(); i++)
        {
            GameObject star = Util.CreateGameObject(eGamePrefabType.UI, "StarItem");
            star.transform.SetParent(starGrid.transform);
            star.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            star.transform.localPosition = Vector3.zero;
        }

        starGrid.Reposition();
    }

    public void UpdateInfo()
    {
        // The snapshot is taken before drawing, so BattleUpdate sees no change until the hero
        // changes again.
        prevLevel = hero.level;
        prevReinforce = hero.reinforceLevel;

        if (hero.reinforceLevel == 0)
            reinforce.text = string.Empty;
        else
            reinforce.text = string.Format("+{0}", hero.reinforceLevel.ToAbbFormat());

        level.text = string.Format("Lv.{0}", hero.level.ToAbbFormat());

        // Relies on eStatType values 0 to 3 being the four stats in statLabel order.
        for (int i = 0; i < 4; i++)
            statLabel[i].text = hero.GetTotalStatLongValue((eStatType)i).ToAbbFormat();

        UpdateButton();
    }
    void UpdateButton()
    {
        // Before the prologue finishes, only the +1 button is disabled. The method then returns
        // without updating the amounts or the other buttons.
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
        {
            button[0].isEnabled = false;
            return;
        }

        long needSilver1 = hero.GetAmountForLevelUp(1);
        long needSilver2 = hero.GetAmountForLevelUp(10);
        long needSilver3 = hero.GetAmountForLevelUp(100);

        amount[0].text = needSilver1.ToAbbFormat();
        amount[1].text = needSilver2.ToAbbFormat();
        amount[2].text = needSilver3.ToAbbFormat();


        // A cost of long.MaxValue fails the first test for any balance, so the second test
        // disables the button in that case too.
        if (DataManager.Instance.GetAssetAmount(eAssetType.Silver) < needSilver1)
            button[0].isEnabled = false;
        else if (needSilver1 == long.MaxValue)
            button[0].isEnabled = false;
        else
            button[0].isEnabled = true;

        // The drag collider is on exactly when the +1 button is disabled.
        dragCollider.enabled = !button[0].isEnabled;

        if (DataManager.Instance.GetAssetAmount(eAssetType.Silver) < needSilver2)
            button[1].isEnabled = false;
        else if (needSilver2 == long.MaxValue)
            button[1].isEnabled = false;
        else
            button[1].isEnabled = true;

        if (DataManager.Instance.GetAssetAmount(eAssetType.Silver) < needSilver3)
            button[2].isEnabled = false;
        else if (needSilver3 == long.MaxValue)
            button[2].isEnabled = false;
        else
            button[2].isEnabled = true;
    }

    void UpdateStar()
    {
        // Records the grade now, so BattleUpdate does not rebuild again before the delayed
        // CreateStar has run.
        prevGrade = hero.GetGrade();

        Util.DestroyChild(starGrid.gameObject);
        Invoke("CreateStar", 0.1f);
    }

    public void OnClick_Button1()
    {
        SoundManager.PlayButtonClick();
        DoLevelUp(1);
    }

    public void OnClick_Button2()
    {
        SoundManager.PlayButtonClick();
        DoLevelUp(10);
    }

    public void OnClick_Button3()
    {
        SoundManager.PlayButtonClick();
        DoLevelUp(100);
    }

    void DoLevelUp(int increaseLevel)
    {
        // The streak is counted before the affordability check, so failed presses also extend it.
        // For example, four presses each within 0.5 s reach a touchCount of 3, which reveals
        // otherButton on a successful level-up.
        if (checkTouchSustainTime > 0.0f)
        {
            touchCount++;
        }
        else
            touchCount = 0;

        checkTouchSustainTime = 0.5f;

        long needSilver = hero.GetAmountForLevelUp(increaseLevel);
        if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, needSilver) == false)
        {
            // When Silver is short, this disables the pressed button and the buttons for fewer
            // levels. Any amount other than 1 or 10 disables all three.
            if (increaseLevel == 1)
                button[0].isEnabled = false;
            else if (increaseLevel == 10)
            {
                button[0].isEnabled = false;
                button[1].isEnabled = false;
            }
            else
            {
                button[0].isEnabled = false;
                button[1].isEnabled = false;
                button[2].isEnabled = false;
            }
        }
        else
        {
            if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroLevelUp)
            {
                SelectArrow.Instance.DoHide();
                MissionManager.Instance.SetCompleteCurrentMission();
            }

            NGUIEffectManager.Instance.ShowEffect(eEffectType.LevelUpEffect, portrait, 0.5f);

            HeroUI.Instance.UpdateAll();
            // The cost was computed before DoLevelUp raises the level, so the charge matches the
            // checked amount.
            DataManager.Instance.UpdateAsset(eAssetType.Silver, -needSilver);
            hero.DoLevelUp(increaseLevel);
            UpdateInfo();
            HeroUI.Instance.HideOtherButton(this);

            // This check comes after HeroUI.HideOtherButton, so a reveal here is the last change
            // this call makes to otherButton.
            if (touchCount >= 3)
            {
                ShowOtherButton(true);
            }

        }
    }

    /// <summary>
    /// Returns false without spending anything when Silver is short. Unlike DoLevelUp, it plays no
    /// effect, leaves missions and the press streak untouched, and does not call HeroUI.
    /// </summary>
    public bool AutoLevelUp(int increaseLevel = 1)
    {
        long needSilver = hero.GetAmountForLevelUp(increaseLevel);
        if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, needSilver) == false)
            return false;

        DataManager.Instance.UpdateAsset(eAssetType.Silver, -needSilver);
        hero.DoLevelUp(increaseLevel);
        UpdateInfo();

        return true;
    }

    public void OnClick_Item()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();

        // The selected flag is read before SetSelect runs, so only a tap on a row that was already
        // selected opens the hero info.
        if (isSelected)
            HeroUI.Instance.ShowHeroInfo(hero);

        HeroUI.Instance.SetSelect(this, false);

        // 영웅 화면에서 영혼의 가루를 보여준다.
        ItemInfo key = Singleton<ItemData>.Instance.GetItem(eItemID.DustOfSoul);
        // Adds the DustOfSoul entry to the asset bar only if it is not already there, so repeated
        // taps do not duplicate it.
        if (AssetUI.Instance.GetAssetItem(key) == null)
            AssetUI.Instance.AddAsset(key);
    }

    public void OnClick_HideOtherButton()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        ShowOtherButton(false);
    }

    public bool IsSelected()
    {
        return isSelected;
    }

    public void SetSelect(bool select)
    {
        // Hides the extra buttons first. The local Unit shadows the field, so the field is reached
        // as this.hero. The selection mark is mirrored onto the hero's battle unit only when
        // UnitManager returns one.
        ShowOtherButton(false);

        isSelected = select;

        Unit hero = UnitManager.Instance.GetHero(this.hero);
        if (hero != null)
        {
            hero.ShowSelected(select);
        }

        selectBorder.SetActive(select);
    }

    public void ShowOtherButton(bool show)
    {
        sumTime = 0.0f;
        otherButton.SetActive(show);
    }

    public void OnClick_MoreInfo()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        HeroUI.Instance.ShowHeroInfo(hero);
    }

    public void OnClick_HelpAttack()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(abilityIcon[0], Util.GetStatName(eStatType.Attack, true));
    }

    public void OnClick_HelpStamina()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(abilityIcon[1], Util.GetStatName(eStatType.Stamina, true));
    }

    public void OnClick_HelpDefence()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(abilityIcon[2], Util.GetStatName(eStatType.Defence, true));
    }

    public void OnClick_HelpMDefence()
    {
        if (!DataManager.Instance.userData.IsFinishedShowPrologue())
            return;

        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(abilityIcon[3], Util.GetStatName(eStatType.MagicDefence, true));
    }

    public void OnClick_JobInfo()
    {
        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(jobIcon.gameObject, hero.GetJobName(), ePosDirection.Auto);
    }
}
