/*
 * Drives the hero menu. It builds one HeroItem per purchased hero under a grid and tracks which
 * hero is selected. It switches between the main list and the DPS, team and hero-info sub-views,
 * and points the quest arrow at the control the current mission needs. BattleUpdate forwards to
 * every item and the DPS view, then runs auto level-up, which acts only on frames whose count is a
 * multiple of 30. The list is rebuilt in two steps: a clear in UpdateHeroList, then a delayed fill
 * in AddHeroList. The chosen hero survives the rebuild through selectedHero.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 메인 메뉴의 영웅 화면: 영웅 목록, DPS, 팀 편성, 영웅 정보
public class HeroUI : SingletonMono_Destroyable<HeroUI>, iMenu, iMessageBox
{
    public GameObject main;
    public UIPanel panel;
    public UIGrid grid;

    public DPSUI dpsUI;
    public TeamManagementUI teamManagementUI;
    public HeroInfoUI heroInfoUI;
    public SkillUI skillUI;

    public GameObject autoLevelUpFrame;
    public GameObject allHeroListFrame;
    public GameObject rebirthFrame;
    public GameObject teamManagementFrame;

    /// <summary>
    /// Rebuilt on each UpdateHeroList. It stays empty from the clear until the delayed AddHeroList
    /// runs, so loops over it do nothing in that gap.
    /// </summary>
    List<HeroItem> heroItemList = new List<HeroItem>();
    /// <summary>
    /// Remembered even when no item exists for the hero yet, so a selection made during a rebuild
    /// is applied once the items are created.
    /// </summary>
    UserCharacterInfo selectedHero;
    SpringPanel springPanel;

    /// <summary>
    /// Round-robin position for auto level-up. It persists between calls, so each pass resumes
    /// after the last hero tried.
    /// </summary>
    int autoLevelUpIndex;

    public void Init()
    {
        dpsUI.Init();
        UpdateHeroList();
    }

    public void BattleUpdate()
    {
        for (int i = 0; i < heroItemList.Count; i++)
        {
            heroItemList[i].BattleUpdate();
        }

        dpsUI.BattleUpdate();

        DoAutoLevelUp();
    }

    // 자동 레벨업 버프가 남아 있는 동안 영웅을 차례로 레벨업한다.
    void DoAutoLevelUp()
    {
        // Work is throttled to frames whose count is a multiple of 30, for example frames 30, 60
        // and 90.
        if (Time.frameCount % 30 != 0)
            return;

        if (heroItemList.Count == 0)
            return;

        if (Singleton<DataManager>.Instance.userData.userSaveData.IsRemainAutoLevelUpTime() == false)
            return;

        // Tries at most one pass over the list and stops at the first hero whose AutoLevelUp(1)
        // reports true. With 3 heroes and the index at 2, it tries item 2, then wraps to item 0,
        // then item 1.
        for (int i = 0; i < heroItemList.Count; i++)
        {
            // The modulo is taken before indexing because the list may have shrunk since the last
            // call, leaving the stored index out of range.
            autoLevelUpIndex = autoLevelUpIndex % heroItemList.Count;
            HeroItem item = heroItemList[autoLevelUpIndex];
            autoLevelUpIndex++;

            if (item.AutoLevelUp(1))
                break;
        }
    }

    public void ResetAutoLevelUp()
    {
        autoLevelUpIndex = 0;
    }

    public void UpdateHeroList()
    {
        // Cancels any AddHeroList still pending from an earlier call, so two quick rebuilds don't
        // fill the grid twice. It also cancels every other Invoke on this component.
        CancelInvoke();

        heroItemList.Clear();
        Util.DestroyChild(grid.gameObject, true);

        // Items are created 0.1 seconds later by AddHeroList, not in this call.
        Invoke("AddHeroList", 0.1f);
    }

    void AddHeroList()
    {
        List<UserCharacterInfo> heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);

        for (int i = 0; i < heroList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "HeroItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;

            HeroItem item = go.GetComponent<HeroItem>();
            item.Init(heroList[i]);
            heroItemList.Add(item);
        }

        ResetView();

        // The previous selection is taken out and cleared. It is restored if that hero still has
        // an item; otherwise the first hero is selected and scrolled to.
        UserCharacterInfo hero = selectedHero;
        selectedHero = null;

        if (hero != null && GetHeroItem(hero) != null)
            SetSelect(hero);
        else
            SetSelectFirstHero();

        ShowQuestArrow();
    }

    void ResetView()
    {
        // Puts the scroll view back at the top: the panel offset and clip offset go to zero, and
        // the panel is resized for the new grid.
        grid.Reposition();

        panel.transform.localPosition = new Vector3(0f, 0f, 0f);
        panel.clipOffset = new Vector2(0f, 0f);
        Util.SetPanelSize(panel);

        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();

        // Stops any spring in progress and aims it at the reset position, so a running spring
        // can't pull the panel back to an old target.
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    void MoveToItem(HeroItem item)
    {
        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();

        // Without a SpringPanel the call does nothing.
        if (springPanel == null)
            return;

        // Scrolls so the item sits at the panel's origin. An item at local y -240 gives a spring
        // target y of 240, while x and z stay as they are; enabling the spring starts the motion.
        springPanel.target = new Vector3(panel.transform.localPosition.x, -item.transform.localPosition.y, panel.transform.localPosition.z);
        springPanel.enabled = true;
    }

    /// <summary>
    /// Linear search by reference. It returns null when the hero has no item, including while the
    /// list is being rebuilt.
    /// </summary>
    HeroItem GetHeroItem(UserCharacterInfo hero)
    {
        for (int i = 0; i < heroItemList.Count; i++)
        {
            if (heroItemList[i].hero == hero)
                return heroItemList[i];
        }

        return null;
    }

    #region iMenu
    public void Show(bool reload = false)
    {
        // With reload, the hero items are rebuilt before the menu opens; otherwise the existing
        // ones are kept.
        if (reload)
            UpdateHeroList();

        SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();
        SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(eAssetType.Silver);

        ShowMenu(eHeroMenu.Main);
    }

    public void Hide()
    {
        main.SetActive(false);
        dpsUI.gameObject.SetActive(false);
        teamManagementUI.gameObject.SetActive(false);
        heroInfoUI.gameObject.SetActive(false);
    }
    #endregion

    public void ShowMenu(eHeroMenu menu, int tabIndex = 0)
    {
        // Exactly one of the four sub-views is active afterwards. The HeroInfo case needs no extra
        // step here, because ShowHeroInfo fills that view in after switching.
        main.SetActive(menu == eHeroMenu.Main);
        dpsUI.gameObject.SetActive(menu == eHeroMenu.DPS);
        teamManagementUI.gameObject.SetActive(menu == eHeroMenu.TeamManagement);
        heroInfoUI.gameObject.SetActive(menu == eHeroMenu.HeroInfo);

        switch (menu)
        {
            case eHeroMenu.Main:
                ShowQuestArrow();
                break;

            case eHeroMenu.DPS:
                dpsUI.ShowTab(tabIndex);
                break;

            case eHeroMenu.TeamManagement:
                teamManagementUI.Init();
                teamManagementUI.ShowQuestArrow();
                break;
        }
    }

    public void ShowHeroInfo(UserCharacterInfo hero)
    {
        ShowMenu(eHeroMenu.HeroInfo);
        heroInfoUI.Show(hero);
    }

    public bool IsShow()
    {
        // True only while the main list is the active sub-view; false while DPS, team or hero info
        // is shown.
        return main.activeSelf;
    }

    public bool IsShowTeamManagementUI()
    {
        return teamManagementUI.IsShow();
    }

    public void ShowQuestArrow()
    {
        // Arrows are placed only on the main list, and missions not listed below leave the arrow
        // alone.
        if (main.activeSelf == false)
            return;

        switch (MissionManager.Instance.GetCurrentMissionID())
        {
            case eMissionID.HeroLevelUp:
                // Level-up points at the first button of the first hero item, while the other hero
                // missions point at the whole first item. Both need at least one item, so nothing
                // is shown before AddHeroList has run.
                if (heroItemList.Count > 0)
                    SelectArrow.Instance.DoShow(heroItemList[0].button[0].gameObject, 300);
                break;

            case eMissionID.HeroReinforce:
            case eMissionID.HeroPromote:
            case eMissionID.HeroSkillLevelUp:
                if (heroItemList.Count > 0)
                    SelectArrow.Instance.DoShow(heroItemList[0].gameObject, 300);
                break;

            case eMissionID.HeroAutoLevelUp:
                SelectArrow.Instance.DoShow(autoLevelUpFrame, 300);
                break;

            case eMissionID.HeroPurchase:
                SelectArrow.Instance.DoShow(allHeroListFrame, 300);
                break;

            case eMissionID.Rebirth:
                SelectArrow.Instance.DoShow(rebirthFrame, 300);
                break;

            case eMissionID.HeroFormation:
                SelectArrow.Instance.DoShow(teamManagementFrame, 300);
                break;
        }
    }

    public void UpdateAll()
    {
        for (int i = 0; i < heroItemList.Count; i++)
        {
            heroItemList[i].UpdateInfo();
        }
    }

    /// <summary>
    /// Collapses the extra buttons on every item except excludeItem, which is left as it is.
    /// </summary>
    public void HideOtherButton(HeroItem excludeItem)
    {
        for (int i = 0; i < heroItemList.Count; i++)
        {
            if (heroItemList[i] == excludeItem)
                continue;

            heroItemList[i].ShowOtherButton(false);
        }
    }

    #region Select
    public void SetSelect(HeroItem selectItem, bool moveToItem)
    {
        for (int i = 0; i < heroItemList.Count; i++)
        {
            // Every item is updated, so only selectItem ends up selected. selectItem must not be
            // null, since its hero is read next.
            heroItemList[i].SetSelect(heroItemList[i] == selectItem);
        }

        selectedHero = selectItem.hero;

        if (moveToItem)
            MoveToItem(selectItem);
    }

    public void SetSelect(UserCharacterInfo hero, bool moveToItem = false, bool updateDPS = false)
    {
        HeroItem item = GetHeroItem(hero);
        // If the hero has no item yet, only the remembered selection is set, and AddHeroList
        // applies it once the items exist.
        if (item != null)
            SetSelect(item, moveToItem);
        else
            selectedHero = hero;

        // With updateDPS, the hero is also passed to the DPS view, even when it has no item in
        // this list.
        if (updateDPS)
            dpsUI.SetSelect(hero);
    }

    public void SetSelectFirstHero()
    {
        // With no items there is nothing to select, and selectedHero keeps its value.
        if (heroItemList.Count == 0)
            return;

        SetSelect(heroItemList[0], true);
    }

    public void ResetSelectHero()
    {
        // Clears the remembered hero as well as every item's highlight, so the next rebuild
        // selects the first hero.
        selectedHero = null;

        for (int i = 0; i < heroItemList.Count; i++)
        {
            heroItemList[i].SetSelect(false);
        }
    }

    public UserCharacterInfo GetSelectedHero()
    {
        return selectedHero;
    }
    #endregion

    #region Button Events
    public void OnClick_AutoLevelUp()
    {
        SoundManager.PlayButtonClick();
        // This menu is passed as the result handler, so its OnResult receives the outcome of these
        // boxes.
        MessageBoxManager.Instance.Show(this, eMessageBoxType.AutoLevelUp);
    }

    public void OnClick_AllHeroList()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.AllHeroList);
    }

    public void OnClick_Rebirth()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.RebirthConfirm);
    }

    public void OnClick_LevelPowerUp()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.HeroLevelPowerUp);
    }

    public void OnClick_TeamManagement()
    {
        SoundManager.PlayButtonClick();
        ShowMenu(eHeroMenu.TeamManagement);
    }

    public void OnClick_DPS()
    {
        SoundManager.PlayButtonClick();
        ShowMenu(eHeroMenu.DPS);
    }
    #endregion

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Closing the full hero list rebuilds the items, and closing level power-up refreshes them
        // in place; other boxes only refresh the quest arrow. The result value is not checked.
        if (messageBoxType == eMessageBoxType.AllHeroList)
        {
            UpdateHeroList();
        }
        else if (messageBoxType == eMessageBoxType.HeroLevelPowerUp)
        {
            UpdateAll();
        }

        ShowQuestArrow();
    }
}
