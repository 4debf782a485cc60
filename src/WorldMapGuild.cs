/*
 * Runs the guild screen on the world map. Init clears the hero spots and name containers, labels
 * the four tabs with the guild battle tab disabled, initialises the main, battle-search and battle
 * menus, and schedules AddHeroItem after 0.1 s. ShowTab keeps one menu visible and sizes the
 * shared sub-menu frame for each tab. Two sets of hero spots get WorldMapHero objects, each set
 * tied to its own name container and pair of cameras, and GetMemberSpotList and GetMemberSpotList2
 * hand the two lists out.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapGuild : SingletonMono<WorldMapGuild>
{
    public GameObject guildContainer;
    public GuildMenuMain guildMenuMain;
    public GuildMenuInfo guildMenuInfo;
    public GuildMenuResearch guildMenuResearch;
    public GuildMenuBattle guildMenuBattle;
    public GameObject[] heroSpot;
    public GameObject[] heroSpot2;
    public GameObject guildMemberContainer;
    public GameObject heroNameContainer;
    public GameObject heroNameContainer2;
    public Camera unitCamera;
    public Camera heroNameCamera;
    public Camera unitCamera2;
    public Camera heroNameCamera2;
    public UIButton[] tabButton;
    public UILabel[] tabLabel;
    public UISprite[] tabSprite;
    public GameObject subMenuFrame;

    List<WorldMapHero> heroList = new List<WorldMapHero>();
    List<WorldMapHero> heroList2 = new List<WorldMapHero>();
    /// <summary>
    /// -1 means no tab is current, so the next ShowTab always redraws.
    /// </summary>
    int currentTabIndex = -1;

    public void Init()
    {
        Util.DestroyChild(heroNameContainer, true);
        Util.DestroyChild(heroNameContainer2, true);

        // heroSpot2 is indexed up to heroSpot's length, so it needs at least as many entries.
        for (int i = 0; i < heroSpot.Length; ++i)
        {
            Util.DestroyChild(heroSpot[i], true);
            Util.DestroyChild(heroSpot2[i], true);
        }

        tabLabel[0].text = Locale.Text("메인");
        tabLabel[1].text = Locale.Text("정보");
        tabLabel[2].text = Locale.Text("연구");
        tabLabel[3].text = Locale.Text("길드전");

        // The guild battle tab starts disabled and greyed out; SetEnableBattleMenu turns it on.
        tabButton[3].isEnabled = false;
        tabLabel[3].color = Util.ToColor(135, 123, 84);

        guildMenuMain.Init();
        SingletonMono<GuildBattleSearch>.Instance.Init();
        guildMenuBattle.Init();

        subMenuFrame.SetActive(false);

        Invoke("AddHeroItem", 0.1f);
    }

    public void RefreshHeroList()
    {
    }

    public void ResetSelectedTabIndex()
    {
        currentTabIndex = -1;
    }

    /// <summary>
    /// Enables the battle tab only if the battle menu already holds ally army data; the tab then
    /// stays enabled until the next Init.
    /// </summary>
    public void Show(int tabIndex)
    {
        if (guildMenuBattle.allyArmyData != null)
            SetEnableBattleMenu();

        ShowTab(tabIndex);
    }

    public void SetEnableBattleMenu()
    {
        tabButton[3].isEnabled = true;
        tabLabel[3].color = Util.ToColor(255, 235, 171);
    }

    /// <summary>
    /// Asks the battle menu for ally data only when the player has joined a guild.
    /// </summary>
    public void GetAllyData()
    {
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == false)
            return;

        guildMenuBattle.GetAllyData();
    }

    /// <summary>
    /// Creates one WorldMapHero per spot in both sets, passing each hero its spot index. Heroes in
    /// the second set are moved to the GuildUIUnit layer and tied to the second name container and
    /// cameras.
    /// </summary>
    void AddHeroItem()
    {
        heroList.Clear();
        heroList2.Clear();

        for (int i = 0; i < heroSpot.Length; ++i)
        {
            var item = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapHero");
            item.transform.SetParent(heroSpot[i].transform);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = Vector3.zero;
            WorldMapHero hero = item.GetComponent<WorldMapHero>();
            hero.Init(i, heroNameContainer, unitCamera, heroNameCamera);
            hero.SetLayer(eLayerType.WorldMapUnit);
            heroList.Add(hero);
        }

        for (int i = 0; i < heroSpot2.Length; ++i)
        {
            var item = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapHero");
            item.transform.SetParent(heroSpot2[i].transform);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = Vector3.zero;
            Util.SetLayer(item.transform, eLayerType.GuildUIUnit);
            item.layer = 21;
            WorldMapHero hero = item.GetComponent<WorldMapHero>();
            hero.Init(i, heroNameContainer2, unitCamera2, heroNameCamera2);
            hero.SetLayer(eLayerType.WorldMapUnit);
            heroList2.Add(hero);
        }
    }

    public List<WorldMapHero> GetMemberSpotList()
    {
        return heroList;
    }

    public List<WorldMapHero> GetMemberSpotList2()
    {
        return heroList2;
    }

    public void OnClick_Help()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
            return;

        SoundManager.PlayButtonClick();
    }

    /// <summary>
    /// Does nothing when the tab is already current. Otherwise it marks the tab sprites, hides all
    /// four menus and the sub-menu frame, and resets the frame height to 103. It then shows the
    /// chosen menu: tab 0 without the frame, tab 1 with the 103-high frame, and tabs 2 and 3 with
    /// an 80-high frame. An index outside 0 to 3 leaves every menu hidden.
    /// </summary>
    public void ShowTab(int tabIndex)
    {
        if (currentTabIndex == tabIndex)
            return;

        currentTabIndex = tabIndex;

        for (int i = 0; i < tabLabel.Length; ++i)
        {
            if (i == tabIndex)
                tabSprite[i].spriteName = "tab_on";
            else
                tabSprite[i].spriteName = "tab_off";

            // The button's normal sprite is set to match, so its idle state shows the same on or
            // off image.
            tabButton[i].normalSprite = tabSprite[i].spriteName;
        }

        guildMenuMain.SetShow(false);
        guildMenuInfo.SetShow(false);
        guildMenuResearch.SetShow(false);
        guildMenuBattle.SetShow(false);

        subMenuFrame.SetActive(false);
        subMenuFrame.GetComponent<UISprite>().height = 103;

        switch (tabIndex)
        {
            case 0:
                guildMenuMain.SetShow(true);
                guildMenuMain.Show();
                break;

            case 1:
                guildMenuInfo.SetShow(true);
                guildMenuInfo.Show();
                subMenuFrame.SetActive(true);
                break;

            case 2:
                guildMenuResearch.SetShow(true);
                guildMenuResearch.Show();
                subMenuFrame.SetActive(true);
                subMenuFrame.GetComponent<UISprite>().height = 80;
                break;

            case 3:
                guildMenuBattle.SetShow(true);
                guildMenuBattle.Show();
                subMenuFrame.SetActive(true);
                subMenuFrame.GetComponent<UISprite>().height = 80;
                break;
        }
    }

    /// <summary>
    /// Tab clicks are ignored while any message box is open.
    /// </summary>
    public void OnClick_Tab1()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
            return;

        SoundManager.PlayButtonClick();
        ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
            return;

        SoundManager.PlayButtonClick();
        ShowTab(1);
    }

    public void OnClick_Tab3()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
            return;

        SoundManager.PlayButtonClick();
        ShowTab(2);
    }

    /// <summary>
    /// Re-initialises the battle menu after showing it, on every click, even when this tab was
    /// already current.
    /// </summary>
    public void OnClick_Tab4()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
            return;

        SoundManager.PlayButtonClick();
        ShowTab(3);
        guildMenuBattle.Init();
    }

    public bool IsShow()
    {
        return guildContainer.activeSelf;
    }

    /// <summary>
    /// Leaving the guild screen is handed to WorldMap, which returns to the world map.
    /// </summary>
    public void Hide()
    {
        SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
    }
}
