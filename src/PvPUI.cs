/*
 * Runs a singleton screen with a dungeon tab (index 0), a PvP tab (index 1), a ticket display for
 * the active tab and buttons that open message boxes. Init must run before BattleUpdate does
 * anything. Show reopens the last tab saved in PlayerPrefs. ShowTab clamps and saves the index,
 * swaps tab sprites and menus, resets the asset bar and ticket info, and points mission arrows.
 * While main is active, BattleUpdate drives the PvP menu on every call and the ticket progress on
 * every 20th frame.
 */
using UnityEngine;
using Sysanex;

public class PvPUI : SingletonMono_Destroyable<PvPUI>, iMenu, iMessageBox
{
    public GameObject main;
    public GameObject top;

    public SelectDungeonLevel selectDungeonLevel;

    public DungeonMenu dungeon;
    public PvPMenu pvp;

    public UIButton[] tabButton;
    public UILabel[] tabLabel;
    public UISprite[] tabSprite;

    public UISprite ticketIcon;
    public UISprite ticketIconProgress;
    public UILabel ticketCreateTime;
    public GameObject ticketObject;

    private int currentTabIndex;

    private bool inited = false;

    public void Init()
    {
        this.dungeon.Init();
        this.pvp.Init();
        tabLabel[0].text = Locale.Text("던전");
        tabLabel[1].text = Locale.Text("PvP");
        this.inited = true;
    }

    public void BattleUpdate()
    {
        if (!inited)
        {
            return;
        }

        if (!this.main.activeSelf)
        {
            return;
        }

        this.pvp.BattleUpdate();

        if (Time.frameCount % 20 == 0)
        {
            UpdateTicketInfo();
        }
    }

    void UpdateTicketInfo()
    {
        // Fill amount and remaining time both use the ticket type of the current tab.
        this.ticketIconProgress.fillAmount = Singleton<DataManager>.Instance.userData.userSaveData.GetProgressToCreateTicket(GetTicketAssetType());
        this.ticketCreateTime.text = Singleton<DataManager>.Instance.userData.userSaveData.GetRemainTimeToCreateTicket(GetTicketAssetType());
    }

    eAssetType GetTicketAssetType()
    {
        if(currentTabIndex == 0)
        {
            return eAssetType.DungeonTicket;
        }
        else
        {
            return eAssetType.PvPTicket;
        }
    }

    public void Show(bool reload = false)
    {
        this.main.SetActive(true);
        this.top.SetActive(true);
        this.ShowTab(PlayerPrefs.GetInt("PvPTabIndex", 0));
    }

    public void Hide()
    {
        this.main.SetActive(false);
    }

    public void ShowTab(int tabIndex)
    {
        // Puts the ticket display back where ShowSelectDungeonLevel moved it.
        ticketObject.transform.localPosition = new Vector3(292.71f, 2.879639f);
        // Clamps the index, so a saved value of 5 opens tab 1.
        tabIndex = Mathf.Clamp(tabIndex, 0, 1);
        this.currentTabIndex = tabIndex;
        PlayerPrefs.SetInt("PvPTabIndex", this.currentTabIndex);

        // Loops over tabLabel, so tabSprite and tabButton need at least as many entries.
        for (int i = 0; i < this.tabLabel.Length; i++)
        {
            if (i == tabIndex)
            {
                this.tabSprite[i].spriteName = "tab_on";
            }
            else
            {
                this.tabSprite[i].spriteName = "tab_off";
            }
            // Setting the button's normal sprite to the same name keeps the on/off look after
            // hover or press.
            this.tabButton[i].normalSprite = this.tabSprite[i].spriteName;
        }

        // Both menus are turned off first, then only the chosen one is turned on.
        this.dungeon.gameObject.SetActive(false);
        this.pvp.gameObject.SetActive(false);

        if (tabIndex == 0)
        {
            this.dungeon.gameObject.SetActive(true);
        }
        else if (tabIndex == 1)
        {
            this.pvp.gameObject.SetActive(true);
            this.pvp.ResetView();
        }

        // The asset bar is cleared before each tab adds its own assets. On the dungeon tab, three
        // items are set to quality B before being added.
        if (tabIndex == 0)
        {
            ticketIcon.spriteName = "dungeon_ticket";
            SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();
            ItemInfo strangeEgg = Singleton<ItemData>.Instance.GetItem(eItemID.StrangeEgg);
            strangeEgg.itemQuality = eItemQuality.B;
            ItemInfo dragonTeeth = Singleton<ItemData>.Instance.GetItem(eItemID.DragonTeeth);
            dragonTeeth.itemQuality = eItemQuality.B;
            ItemInfo evilEssence = Singleton<ItemData>.Instance.GetItem(eItemID.EvilEssence);
            evilEssence.itemQuality = eItemQuality.B;
            SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(strangeEgg, dragonTeeth, evilEssence);
            SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(eAssetType.DungeonTicket);
        }
        else
        {
            ticketIcon.spriteName = "pvp_ticket";
            SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();

            SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(eAssetType.PvPTicket, eAssetType.HonorPoint);
        }

        UpdateTicketInfo();

        // Points the arrow at the other tab when the current mission belongs to that tab.
        if (currentTabIndex == 0)
        {
            if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.BeginnerPvP)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(tabSprite[1].gameObject, 300);
            }
        }
        else
        {
            if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.DungeonClear)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(tabSprite[0].gameObject, 300);
            }
        }

        // Then lets the visible child menu show its own arrow.
        ShowQuestArrow();
    }

    public void ShowQuestArrow()
    {
        if (this.currentTabIndex == 0)
        {
            this.dungeon.ShowQuestArrow();
        }
        else
        {
            this.pvp.ShowQuestArrow();
        }
    }

    public void OnClick_Tab1()
    {
        SoundManager.PlayButtonClick();
        this.ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        SoundManager.PlayButtonClick();
        this.ShowTab(1);
    }

    /// <summary>
    /// Hides the top bar and the dungeon list while level selection is open and moves the ticket
    /// display left.
    /// </summary>
    public void ShowSelectDungeonLevel(DungeonInfo dungeonInfo)
    {
        this.top.SetActive(false);
        this.dungeon.gameObject.SetActive(false);
        this.selectDungeonLevel.Show(dungeonInfo);
        ticketObject.transform.localPosition = new Vector3(230.94f, 2.879639f);
    }

    /// <summary>
    /// Shows a tooltip with the colored ticket name and the held amount against the maximum.
    /// </summary>
    public void OnClick_Ticket()
    {
        SoundManager.PlayButtonClick();

        // Defaults to the PvP ticket unless the dungeon tab is active.
        eAssetType assetType = eAssetType.PvPTicket;
         
        if(currentTabIndex == 0)
        {
            assetType = eAssetType.DungeonTicket;
        }

        SingletonMono_Destroyable<ToolTip>.Instance.Show(
            ticketIcon.gameObject,
            string.Format("[FFEBABFF]{0}[-]\r\n{1}: {2}/{3}",
                Util.GetAssetString(assetType),
                Locale.Text("보유량"),
                Singleton<DataManager>.Instance.GetAssetAmount(assetType),
                Singleton<DataManager>.Instance.userData.userSaveData.GetMaxTicketCount(assetType)));
    }

    public void OnClick_BattleLog()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.BattleLog);
    }

    public void OnClick_PvPReward()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.PvPReward);
    }

    public void OnClick_PvPRanking()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Ranking);
    }

    public void OnClick_UserInfo()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, (int)Singleton<DataManager>.Instance.userData.userSaveData.no);
    }

    /// <summary>
    /// The boxes opened here need no reply handling.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
