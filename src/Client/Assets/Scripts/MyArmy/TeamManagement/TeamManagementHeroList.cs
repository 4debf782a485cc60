/*
 * Builds and runs the scrollable list of purchased heroes on the team screen. Init empties the
 * grid, and AddHeroList then creates one item per hero in grade order and keeps the first hero
 * with no position as newHero. After that it shows the mission arrows and resets the scroll view.
 * Only one item is selected at a time: SetSelect clears every item before it marks one, and
 * GetSelectedHero returns the hero of the first selected item, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamManagementHeroList : SingletonMono_Destroyable<TeamManagementHeroList> 
{
    public UIPanel panel;
    public UIGrid grid;

    private SpringPanel springPanel;

    /// <summary>
    /// The first listed hero whose allPosition is None; the HeroFormation quest arrow points at it.
    /// </summary>
    TeamManagementItem newHero;
    
    List<TeamManagementItem> teamManagementItemList = new List<TeamManagementItem>();

    public void Init()
    {
        newHero = null;

        Util.DestroyChild(grid.gameObject);

        // AddHeroList is called by name 0.1 seconds later, so renaming that method silently breaks
        // the list.
        this.Invoke("AddHeroList", 0.1f);
    }

    void AddHeroList()
    {
        // Init can run more than once, so references from the previous build are dropped before
        // new items are added.
        teamManagementItemList.Clear();

        List<UserCharacterInfo> list = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterListOrderByGrade();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "TeamManagementItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;

            TeamManagementItem teamManagementItem = go.GetComponent<TeamManagementItem>();
            teamManagementItem.Init(list[i]);
            teamManagementItemList.Add(teamManagementItem);

            // The newHero == null check keeps the first unpositioned hero, not the last one.
            if (newHero == null && list[i].allPosition == Sysanex.eUnitPosition.None)
            {
                newHero = teamManagementItem;
            }
        }

        ShowQuestArrow();

        ResetView();
    }

    public void ShowQuestArrow()
    {
        // For hero-related missions other than HeroFormation, the pointer moves to the main menu's
        // Hero tab; for HeroFormation it goes to the newHero item further down.
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroLevelUp
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroAutoLevelUp
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.Rebirth
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroReinforce
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPromote
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroSkillLevelUp
            || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
        {
            if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() != eMissionID.HeroFormation)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
                SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Hero);
            }
        }

        // 새로운 영웅 주인공 일때
        if (newHero != null)
        {
            newHero.ShowQuestArrow();
        }
    }

    void ResetView()
    { 
        grid.Reposition();
        // Fixed panel and clip offsets put the scroll back at its starting view after each
        // rebuild.
        panel.transform.localPosition = new Vector3(0, -89.3f, 0);
        panel.clipOffset = new Vector2(0, -213.8f);
        Util.SetPanelSize(panel);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        // Stopping the spring and targeting the current position keeps a running spring from
        // dragging the panel away from the reset offset.
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void UpdateActiveFrame()
    {
        for (int i = 0; i < teamManagementItemList.Count; i++)
        {
            teamManagementItemList[i].SetActiveFrame();
        }
    }

    /// <summary>
    /// Also re-shows the quest arrows, so every selection change points the tutorial again.
    /// </summary>
    public void SetUnSelect()
    {
        ShowQuestArrow();

        for (int i = 0; i < teamManagementItemList.Count; i++)
        {
            teamManagementItemList[i].SetSelect(false);
        }

        UpdateActiveFrame();
    }

    public void SetSelect(TeamManagementItem item)
    {
        // Clearing all items first keeps the selection to a single item.
        SetUnSelect();

        // 선택처리
        item.SetSelect(true);

        SingletonMono_Destroyable<Position>.Instance.StartActiveEffect();

        UpdateActiveFrame();
    }

    public UserCharacterInfo GetSelectedHero()
    {
        for (int i = 0; i < teamManagementItemList.Count; i++)
        {
            TeamManagementItem teamManagementItem = teamManagementItemList[i];
            if (teamManagementItem.IsSelected())
            {
                return teamManagementItem.GetHero();
            }
        }

        // No item is selected, for example right after Init or after SetUnSelect.
        return null;
    }
}
