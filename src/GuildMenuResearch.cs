/*
 * Shows the guild research screen with two tabs, master research and member research, each with
 * its own panel, grid and menu object at index 0 or 1. Show returns to the world map when the user
 * has no guild; otherwise it restores the last tab from PlayerPrefs through ShowTab. ShowTab
 * recolors the tabs, clears that tab's grid and schedules AddMasterItem or AddMemberItem by name
 * after 0.1 seconds. Those builders fill masterList or userList with item scripts, which call back
 * into SetMasterEnable, SetUserEnable and UpdateGuildPoint. While the master tab is open, Update
 * refreshes the guild point label every 60 frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildMenuResearch : MonoBehaviour, iMessageBox
{
    /// <summary>
    /// grid, tabLabel, tabBorder and menu use the same indices as these panels.
    /// </summary>
    public UIPanel[]		panel;				// 0:마스터, 1:길드원.
    public UIGrid[]			grid;
    public UILabel[]		tabLabel;
    public UISprite[]		tabBorder;

    public GameObject[]		menu;

    public GameObject		guildPointFrame;
    public UILabel			guildPointAmount;

    /// <summary>
    /// Looked up on the first panel that has a SpringPanel, then reused by ResetView for both tabs.
    /// </summary>
    private SpringPanel			springPanel;

    //===============================================================
    private int					currentTabIndex;

    /// <summary>
    /// Holds only the items from the latest build; each builder clears its list before adding, so
    /// SetMasterEnable and SetUserEnable never reach items from an earlier build.
    /// </summary>
    private List<GuildResearchMasterItem>		masterList	= new List<GuildResearchMasterItem>();
    private List<GuildResearchUserItem>			userList	= new List<GuildResearchUserItem>();

    //===============================================================
    public void Show()
    {
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == false)
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        tabLabel[0].text = Locale.Text("길드 마스터 연구");
        tabLabel[1].text = Locale.Text("길드원 연구");

        // Resetting to -1 makes ShowTab rebuild even when the screen reopens on the same tab. The
        // stored value defaults to 0 and must be a valid tab index, because ShowTab indexes menu
        // and grid with it.
        currentTabIndex = -1;
        ShowTab(PlayerPrefs.GetInt("GuildMenuResearchTab"));
    }

    void Update()
    {
        if (GameManager.inited == false)	return;
        // Guild points are shown only on the master tab, so other tabs skip the refresh.
        if (currentTabIndex != 0)			return;

        // Runs only on frames whose count is a multiple of 60, e.g. frames 60, 120 and 180, which
        // is about once a second at 60 fps.
        if ((Time.frameCount % 60) != 0)	return;

        UpdateGuildPoint();
    }

    public void UpdateGuildPoint()
    {
        // Without a guild there is no guild point to show, so the label keeps its current text.
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == false)	return;

        guildPointAmount.text = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildPoint.ToNumberFormat();
    }

    /// <summary>
    /// Master items call this to lock every master button while a level-up request is pending, and
    /// again to unlock them when the reply arrives.
    /// </summary>
    public void SetMasterEnable(bool enable)
    {
        for (int i=0; i<masterList.Count; ++i)
        {
            masterList[i].SetEnable(enable);
        }
    }

    public void SetUserEnable(bool enable)
    {
        for (int i=0; i<userList.Count; ++i)
        {
            userList[i].SetEnable(enable);
        }
    }

    public void SetShow(bool active)
    {
        this.gameObject.SetActive(active);
    }

    private void ShowTab(int tabIndex)
    {
        // Clicking the tab that is already active does nothing, so its built list and scroll
        // position stay as they are.
        if (currentTabIndex == tabIndex)		return;

        currentTabIndex = tabIndex;

        // Stores the tab so the next Show opens on it.
        PlayerPrefs.SetInt("GuildMenuResearchTab", currentTabIndex);

        for (int i=0; i<tabLabel.Length; ++i)
        {
            if (tabIndex == i)
            {
                tabLabel[i].color = Util.ToColor(240, 175, 60);
                tabBorder[i].color = Util.ToColor(240, 175, 60);
            }
            else
            {
                tabLabel[i].color = Util.ToColor(255, 235, 171);
                tabBorder[i].color = Util.ToColor(255, 235, 171);
            }
        }

        // Hides every menu first, then shows only the menu for the new tab.
        for (int i=0; i<menu.Length; ++i)
        {
            menu[i].SetActive(false);
        }
        menu[currentTabIndex].SetActive(true);

        Util.DestroyChild(grid[currentTabIndex].gameObject, true);

        // Cancels a builder still pending from an earlier tab switch. AddMasterItem and
        // AddMemberItem read currentTabIndex when they run, so a stale call would fill the new
        // tab's grid with the wrong items.
        CancelInvoke();

        if (currentTabIndex == 0)
        {
            UpdateGuildPoint();
            // Invoke finds the method by its name string, so renaming AddMasterItem or
            // AddMemberItem without changing these strings stops the lists from being built.
            Invoke("AddMasterItem", 0.1f);
        }
        else
        {
            Invoke("AddMemberItem", 0.1f);
        }
    }

    private void AddMasterItem()
    {
        // Creates one master item prefab for each entry in the user's master research list and
        // parents it to the current grid at unit scale.
        masterList.Clear();

        List<UserGuildMasterResearchInfo>	researchList	= Singleton<DataManager>.Instance.userData.userGuildData.masterResearchList;
        for (int i=0; i<researchList.Count; ++i)
        {
            GameObject		item	= Util.CreateGameObject(eGamePrefabType.UI, "GuildResearchMasterItem");

            item.transform.SetParent(grid[currentTabIndex].transform);

            // Set after SetParent so that every item starts from a known origin before the grid's
            // Reposition call lays them out.
            item.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition	= Vector3.zero;

            GuildResearchMasterItem		script	= item.GetComponent<GuildResearchMasterItem>();
            script.Init(this, researchList[i]);
            masterList.Add(script);
        }

        ResetView();
    }

    private void AddMemberItem()
    {
        userList.Clear();

        List<UserGuildUserResearchInfo>		researchList	= Singleton<DataManager>.Instance.userData.userGuildData.userResearchList;
        for (int i=0; i<researchList.Count; ++i)
        {
            GameObject		item	= Util.CreateGameObject(eGamePrefabType.UI, "GuildResearchUserItem");

            item.transform.SetParent(grid[currentTabIndex].transform);

            item.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition	= Vector3.zero;

            GuildResearchUserItem		script	= item.GetComponent<GuildResearchUserItem>();
            script.Init(this, researchList[i]);
            userList.Add(script);
        }

        ResetView();
    }

    private void ResetView()
    {
        grid[currentTabIndex].Reposition();

        // Moves the scroll panel and its clip offset back to the top of the list. These two values
        // go together; changing one without the other shifts the content against the clip area.
        panel[currentTabIndex].transform.localPosition	= new Vector3(0.0f, 95.6f, 0.0f);
        panel[currentTabIndex].clipOffset				= new Vector2(0.0f, -158.1f);

        Util.SetPanelSize(panel[currentTabIndex]);

        if (springPanel == null)
        {
            springPanel	= panel[currentTabIndex].transform.GetComponent<SpringPanel>();
        }

        // Stops any running spring motion and retargets the spring to the reset position, so it
        // does not pull the panel back to an old scroll point.
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target	= panel[currentTabIndex].transform.localPosition;
        }
    }

    //===============================================================
    #region Event Handler
    public void OnClick_Tab1()
    {
        // Clicks are ignored while a message box is open, so buttons behind the box do not react.
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;

        SoundManager.PlayButtonClick();
        ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;

        SoundManager.PlayButtonClick();
        ShowTab(1);
    }

    public void OnClick_GuildPointLog()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;
        
        SoundManager.PlayButtonClick();

        // Shows a localized toast message and does not open any log screen.
        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("준비중입니다."), 0, 2.3f);
    }

    public void OnClick_GuildPointInfo()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;
        
        SoundManager.PlayButtonClick();

        // Shows a tooltip anchored to the guild point frame, with the localized title on the first
        // line and a [sub] tagged description below it.
        SingletonMono_Destroyable<ToolTip>.Instance.Show(guildPointFrame, string.Format("{0}\r\n[sub]{1}[/sub]", Locale.Text("길드 포인트"), Locale.Text("길드 마스터가 길드 마스터\r\n전용 연구에 사용하며,\r\n길드전 보상등으로\r\n획득할 수 있습니다.")), ePosDirection.Auto, true);
    }

    public void OnClick_GuildResearchRanking()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;
        
        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildResearchRanking);
    }
    #endregion

    //===============================================================
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
