/*
 * Drives the world-map dungeon popup. Show resets the state and opens the first tab. Each of the
 * three tabs fills its grid once, after a 0.1 s Invoke, and Update refreshes the enter and reset
 * buttons on every 60th frame. The battle-preparation tab offers up to five friends near the
 * player's cleared stage; the player must toggle exactly three and may fill potion slots.
 * OnClick_BattleStart locks the popup and sends the three user numbers to the server. The success
 * branch of OnResult then consumes the slotted potions, caches their stat bonuses and builds
 * friend user data on the dungeon unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;
using System;
using System.Linq;

/// <summary>
/// Implements iWWWResult for the friend-data server reply and iMessageBox for the potion picker;
/// both replies arrive through the two OnResult overloads.
/// </summary>
public class WorldMapDungeon : MonoBehaviour , iWWWResult, iMessageBox
{
    public UIPanel[] panel;
    public UIGrid[] grid;
    public UILabel title;
    public UILabel[] tabLabel;
    public UISprite[] tabBorder;
    public GameObject[] tabContent;
    public UILabel info;
    public UIButton closeButton;
    public UILabel buffInfo;
    public UILabel autoSelectButtonLabel;
    public UILabel emptyAllButtonLabel;
    public UIButton emptyAllButton;

    /// <summary>
    /// Potion slots. Show makes this object the parent of each one, and GetSelectedItemList and
    /// UsePortion read their contents.
    /// </summary>
    public SelectPotionItem[] SelectPotionItems;

    public GameObject[] buttonsContainer;
    public UIButton[] buttons;
    public UILabel[] buttonLabels;
    public UISprite timeProgress;
    public GameObject ticketFrame;
    public UILabel resetTicketCount;
    public UIButton autoSelectButton;
    public UIButton allEmptyButton;


    /// <summary>
    /// The slot that opened the potion picker; the message-box OnResult fills it when the picker is
    /// confirmed.
    /// </summary>
    SelectPotionItem selectedPotionItem;
    /// <summary>
    /// Taken from the panel of whichever tab is current on the first ResetView, then reused on
    /// later calls.
    /// </summary>
    SpringPanel springPanel;
    int currentTabIndex;
    WorldMapUnit dungeon;
    /// <summary>
    /// Set once a tab's grid has been built. While a flag is false, ShowTab destroys that grid's
    /// children before the delayed AddItem call rebuilds it.
    /// </summary>
    bool initedTab1;
    bool initedTab2;
    bool initedTab3;


    /// <summary>
    /// Friend rows created by AddItem1; OnClick_BattleStart counts and reads their toggles.
    /// </summary>
    List<DungeonFriendItem> dungeonFriendList = new List<DungeonFriendItem>();

    /// <summary>
    /// The exact number of toggled friends OnClick_BattleStart accepts.
    /// </summary>
    public const int TEAM_MEMBER_COUNT = 3;

    /// <summary>
    /// Set once a battle start is attempted; from then on Update no longer calls UpdateInfo.
    /// </summary>
    bool enterDungeon;
    /// <summary>
    /// Turns on the loading animation in UpdateBattleStart.
    /// </summary>
    bool startBattle;
    /// <summary>
    /// The number of dots the loading label shows next; it cycles through 0, 1 and 2.
    /// </summary>
    int waitCnt = 0;
    /// <summary>
    /// Copies of the potions consumed at battle start; the only input to GetPotionStatPlusRate.
    /// </summary>
    List<ItemInfo> usedPotionList = new List<ItemInfo>();
    /// <summary>
    /// Potion bonus per stat, indexed by eStatType. UsePortion fills indices 0 to 13 and
    /// GetCalcPotionStatPlusRate reads them.
    /// </summary>
    float[] statValue = new float[14];

    /// <summary>
    /// Prepares the popup for one dungeon. It resets the battle flags and the dot counter,
    /// re-enables the buttons an earlier battle start disabled, and clears the friend rows and tab
    /// flags so every grid is rebuilt. It then empties the potion slots, opens tab 0 and refreshes
    /// the button area.
    /// </summary>
    public void Show(WorldMapUnit dungeon)
    {
        this.dungeon = dungeon;
        enterDungeon = false;
        autoSelectButton.isEnabled = true;
        allEmptyButton.isEnabled = true;
        startBattle = false;
        waitCnt = 0;

        // Registers the dungeon with GameManager before any UI is built.
        SingletonMono_Destroyable<GameManager>.Instance.SetWorldMapDungeonUnit(dungeon);

        Util.SetTitleFont(title);
        title.text = Locale.Text("월드맵 던전");

        tabLabel[0].text = Locale.Text("전투 준비");
        tabLabel[1].text = Locale.Text("몬스터 정보");
        tabLabel[2].text = Locale.Text("보상 정보");
        buttonLabels[(int)eDungeonStateType.Ready].text = Locale.Text("전투 시작");
        buttonLabels[(int)eDungeonStateType.Progress].text = Locale.Text("던전 리셋");
        autoSelectButtonLabel.text = Locale.Text("자동선택");
        emptyAllButtonLabel.text = Locale.Text("모두 비우기");
        // Disabled here and again in SetEmptyAllPotion; only CheckEnableEmptyAllButton turns it
        // back on, once a slot holds an item.
        emptyAllButton.isEnabled = false;

        buffInfo.text = string.Format("* {0}({1})", Locale.Text("버프 물약 선택"), Locale.Text("옵션"));
        info.text = string.Format("* {0}", Locale.Text("전투를 함께할 플레이어 3명을 선택해 주세요."));

        dungeonFriendList.Clear();
        initedTab1 = false;
        initedTab2 = false;
        initedTab3 = false;

        buttons[(int)eDungeonStateType.Ready].isEnabled = true;
        closeButton.isEnabled = true;

        // Makes this object each slot's parent and re-enables the slot, since UsePortion disables
        // every slot when a battle starts.
        for (int i = 0; i < SelectPotionItems.Length; ++i)
        {
            SelectPotionItems[i].SetParent(this);
            SelectPotionItems[i].SetEnable();
        }

        SetEmptyAllPotion();
        ShowTab(0);
        UpdateInfo();
    }

    /// <summary>
    /// Runs only after GameManager is initialised and while the popup is active. The loading
    /// animation is checked on every frame. The dungeon state refresh runs only on every 60th frame
    /// and stops once enterDungeon is set.
    /// </summary>
    void Update()
    {
        if (GameManager.inited == false)
            return;

        if (gameObject.activeSelf == false)
            return;

        UpdateBattleStart();

        if (Time.frameCount % 60 != 0)
            return;

        if(enterDungeon)
            return;

        UpdateInfo();
    }

    /// <summary>
    /// Animates the start button label while the server reply is awaited. Every 30th frame it
    /// writes the loading text followed by waitCnt dots, then advances waitCnt. Waiting through
    /// four updates shows 0, 1, 2 and then 0 dots again, because waitCnt wraps to 0 when it reaches
    /// 3.
    /// </summary>
    void UpdateBattleStart()
    {
        if (startBattle == false)
            return;

        if (Time.frameCount % 30 != 0)
            return;

        var waitingText = string.Empty;
        for (int i = 0; i < waitCnt; ++i)
        {
            waitingText += ".";
        }
        ++waitCnt;

        if (waitCnt >= 3)
            waitCnt = 0;

        buttonLabels[0].text = string.Format("{0}{1}", Locale.Text("로딩중"), waitingText);
    }

    /// <summary>
    /// Shows one state only: the Ready container when the dungeon can be entered, otherwise the
    /// Progress and Timeout containers together. All three are hidden first, so switching state
    /// leaves no stale container visible.
    /// </summary>
    void UpdateInfo()
    {
        buttonsContainer[(int)eDungeonStateType.Ready].SetActive(false);
        buttonsContainer[(int)eDungeonStateType.Progress].SetActive(false);
        buttonsContainer[(int)eDungeonStateType.Timeout].SetActive(false);
        if (dungeon.GetDungeonInfo().CanEnter())
        {
            buttonsContainer[(int)eDungeonStateType.Ready].SetActive(true);
            buttons[(int)eDungeonStateType.Ready].isEnabled = true;
        }
        else
        {
            buttonsContainer[(int)eDungeonStateType.Progress].SetActive(true);
            buttonsContainer[(int)eDungeonStateType.Timeout].SetActive(true);
            buttons[(int)eDungeonStateType.Timeout].isEnabled = true;

            // In the locked state the labels show the reset ticket cost and the remaining time.
            // The fill is 1 minus the remaining progress, so a remaining progress of 0.25 gives a
            // fill of 0.75.
            resetTicketCount.text = string.Format("x{0}", dungeon.GetDungeonInfo().GetNeedTicketAmountForReset());
            buttonLabels[(int)eDungeonStateType.Timeout].text = string.Format("{0}: {1}", Locale.Text("남은 시간"), dungeon.GetDungeonInfo().GetRemainTime());
            timeProgress.fillAmount = 1f - dungeon.GetDungeonInfo().GetRemainProgress();
        }
    }

    /// <summary>
    /// Switches the visible tab and schedules its content. The tab's scroll panel is drawn one
    /// depth above this popup's own panel, and only the chosen content object stays active. The
    /// chosen tab's label and border take the highlight colour; all the others take the normal
    /// colour.
    /// </summary>
    void ShowTab(int tabIndex)
    {
        currentTabIndex = tabIndex;
        
        panel[currentTabIndex].depth = GetComponent<UIPanel>().depth + 1;
        for (int i = 0; i < 3; i++)
        {
            tabContent[i].SetActive(false);
        }
        tabContent[currentTabIndex].SetActive(true);

        for (int i = 0; i < tabLabel.Length; i++)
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

        // A grid that has not been built is emptied now, and its AddItem runs 0.1 s later. A built
        // grid keeps its children, and its AddItem only resets the view.
        if (tabIndex == 0)
        {
            if (initedTab1 == false)
                Util.DestroyChild(grid[currentTabIndex].gameObject, true);

            // Invoke looks the method up by its name, so renaming AddItem1, AddItem2 or AddItem3
            // means updating these strings too.
            Invoke("AddItem1", 0.1f);
        }
        else if (tabIndex == 1)
        {
            if (initedTab2 == false)
                Util.DestroyChild(grid[currentTabIndex].gameObject, true);

            Invoke("AddItem2", 0.1f);
        }
        else
        {
            if (initedTab3 == false)
                Util.DestroyChild(grid[currentTabIndex].gameObject, true);

            Invoke("AddItem3", 0.1f);
        }
    }

    /// <summary>
    /// Builds the friend rows from WorldMap's battle friends. With no friends it returns before
    /// setting initedTab1 or calling ResetView, so the next ShowTab(0) tries again. Otherwise it
    /// picks up to five friends whose realMaxStage is within a widening bound around the player's
    /// cleared stage. It shows them highest stage first and pre-checks the top three.
    /// </summary>
    void AddItem1()
    {
        if (initedTab1 == false)
        {
            List<ArmyUserInfoClass> totalList = new List<ArmyUserInfoClass>();
            totalList.AddRange(SingletonMono_Destroyable<WorldMap>.Instance.GetBattleFriendList());
            if (totalList.Count == 0)
            {
                return;
            }
            // Sorted ascending by realMaxStage, so the backward scan below meets the highest
            // stages first and takes the strongest friends under each bound.
            totalList.Sort((a, b) => { return a.realMaxStage.CompareTo(b.realMaxStage); });


            initedTab1 = true;
            List<ArmyUserInfoClass> items = new List<ArmyUserInfoClass>();

            int innerCnt = 1; // 루프 반복시 음수, 양수, 음수, 양수....... 식으로 randRange에 대입해주기위함.
            int limitStage = Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel(); //해금 스테이지
            int randRange = 1;
            // At most five friends are shown, or fewer if fewer exist.
            int length = Mathf.Clamp(totalList.Count, 0, 5);

            // Each pass uses one bound, endPoint, which does not depend on i. With limitStage 250
            // the passes use 260, 230, 280, 210, 300 and then 190. That last value is under 200,
            // so its whole pass is skipped. Each positive pass raises the upper bound by 20 over
            // the previous positive one.
            while (items.Count < length)
            {                
                for (int i = totalList.Count - 1; i >= 0; i--)
                {
                    int endPoint = limitStage + (randRange * innerCnt * 10); //음수, 양수 조건문
                    if(endPoint < 200)
                    {
                        continue;
                    }
                    int realMaxStage = totalList[i].realMaxStage;
                    if (realMaxStage <= endPoint && items.Count < length)
                    {
                        items.Add(totalList[i]);
                        // Removing at index i is allowed because the scan runs downward, so the
                        // indices still to visit are unchanged. A friend that has been taken
                        // cannot be picked twice.
                        totalList.Remove(totalList[i]);                     
                    }
                    
                }
                ++randRange; //반복마다 1씩 증가시켜주고
                if (innerCnt == 1)
                {
                    innerCnt = -1;
                }
                else
                {
                    innerCnt = 1;
                }
            }

            // Sorted descending, so the first three rows, which are the pre-checked ones, hold the
            // three highest stages that were picked.
            items.Sort((a, b) => { return b.realMaxStage.CompareTo(a.realMaxStage); });

            for (int i = 0; i < items.Count; ++i)
            {
                // Each row is parented to the tab grid with unit scale and zero position, so that
                // grid.Reposition in ResetView can lay it out.
                var item = Util.CreateGameObject(eGamePrefabType.UI, "DungeonFriendItem");
                item.transform.SetParent(grid[currentTabIndex].transform);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = Vector3.zero;
                DungeonFriendItem friend = item.GetComponent<DungeonFriendItem>();
                bool inSelectFriendRange = i < 3; //초기 3명만 체크
                friend.Init(items[i], inSelectFriendRange);
                dungeonFriendList.Add(friend);
            }

        }
        ResetView();
    }

    /// <summary>
    /// Creates one monster row per entry of the dungeon's unitList, once per Show, then resets the
    /// view. Repeated entries in the list give repeated rows.
    /// </summary>
    void AddItem2()
    {
        if (initedTab2 == false)
        {
            initedTab2 = true;
            List<eUnitID> monsters = dungeon.GetDungeonInfo().unitList;

            for (int i = 0; i < monsters.Count; ++i)
            {
                var item = Util.CreateGameObject(eGamePrefabType.UI, "DungeonMonsterInfoItem");
                item.transform.SetParent(grid[currentTabIndex].transform);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = Vector3.zero;
                DungeonMonsterInfoItem monster = item.GetComponent<DungeonMonsterInfoItem>();
                monster.Init(monsters[i]);
            }
        }
        ResetView();
    }

    /// <summary>
    /// Creates one reward row per reward entry of the dungeon, once per Show, then resets the view.
    /// </summary>
    void AddItem3()
    {
        if (initedTab3 == false)
        {
            initedTab3 = true;
            List<WorldMapDungeonRewardInfo> rewards = dungeon.GetDungeonInfo().worldMapDungeonRewardList;

            for (int i = 0; i < rewards.Count; ++i)
            {
                var item = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapDungeonRewardItem");
                item.transform.SetParent(grid[currentTabIndex].transform);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = Vector3.zero;
                WorldMapDungeonRewardItem reward = item.GetComponent<WorldMapDungeonRewardItem>();
                reward.Init(rewards[i]);
            }
        }
        ResetView();
    }

    /// <summary>
    /// Lays out the current grid and puts its scroll panel back at the tab's start position. Tab 0
    /// uses its own position and clip offset; tabs 1 and 2 share the same pair.
    /// </summary>
    void ResetView()
    {
        grid[currentTabIndex].Reposition();

        if (currentTabIndex == 0)
        {
            panel[currentTabIndex].transform.localPosition = new Vector3(0f, -52.83981f, 0f);
            panel[currentTabIndex].clipOffset = new Vector2(0, 32.8f);
        }
        else if (currentTabIndex == 1)
        {
            panel[currentTabIndex].transform.localPosition = new Vector3(0f, -56.2f, 0f);
            panel[currentTabIndex].clipOffset = new Vector2(0, 29f);
        }
        else
        {
            panel[currentTabIndex].transform.localPosition = new Vector3(0f, -56.2f, 0f);
            panel[currentTabIndex].clipOffset = new Vector2(0, 29f);
        }

        if (springPanel == null)
            springPanel = panel[currentTabIndex].transform.GetComponent<SpringPanel>();

        // Stops any running spring and points its target at the reset position, so the spring does
        // not carry the panel back to where it was scrolled.
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel[currentTabIndex].transform.localPosition;
        }
    }

    #region OnClick
    /// <summary>
    /// Tab clicks depend on the start button. Once OnClick_BattleStart disables that button, tab
    /// switching is locked as well.
    /// </summary>
    public void OnClick_Tab1()
    {
        if (buttons[0].isEnabled == false)
            return;

        SoundManager.PlayButtonClick();
        ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        if (buttons[0].isEnabled == false)
            return;

        SoundManager.PlayButtonClick();
        ShowTab(1);
    }

    public void OnClick_Tab3()
    {
        if (buttons[0].isEnabled == false)
            return;

        SoundManager.PlayButtonClick();
        ShowTab(2);
    }

    public void OnClick_TicketInfo()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(ticketFrame, Util.GetAssetString(eAssetType.DungeonTicket));
    }
        
    /// <summary>
    /// When the player has enough reset tickets, it spends the amount the dungeon asks for and
    /// resets the dungeon at once. Otherwise it opens the not-enough-asset box with the needed
    /// amount. UpdateInfo runs straight away, so the buttons show the new state without waiting for
    /// the 60-frame refresh.
    /// </summary>
    public void OnClick_DungeonReset()
    {
        SoundManager.PlayButtonClick();
        if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.ResetTicket, dungeon.GetDungeonInfo().GetNeedTicketAmountForReset()) == true)
        {
            Singleton<DataManager>.Instance.UpdateAsset(eAssetType.ResetTicket, -dungeon.GetDungeonInfo().GetNeedTicketAmountForReset());
            dungeon.GetDungeonInfo().DoReset();
            UpdateInfo();
        }
        else
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.ResetTicket, dungeon.GetDungeonInfo().GetNeedTicketAmountForReset());
        }
    }

    /// <summary>
    /// Validates and sends the battle request. It needs at least one dungeon ticket, which is
    /// checked but not spent here, and exactly TEAM_MEMBER_COUNT toggled friends. If both hold, it
    /// copies the chosen friends' army data onto the dungeon and disables every toggle and the
    /// close, start, auto-select and empty buttons. It then starts the loading animation and asks
    /// the server for the three friends' data; OnResult continues from there.
    /// </summary>
    public void OnClick_BattleStart()
    {
        SoundManager.PlayButtonClick();
        if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.DungeonTicket, 1) == false)
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.DungeonTicket, 1);
            return;
        }

        enterDungeon = true;

        int selectedTeamMemberCount = 0;
        for (int i = 0; i < dungeonFriendList.Count; ++i)
        {
            DungeonFriendItem item = dungeonFriendList[i];
            if (item.toggle.value == true)
            {
                ++selectedTeamMemberCount;
            }
        }

        if (selectedTeamMemberCount < TEAM_MEMBER_COUNT)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("전투를 함께할 플레이어 3명을 선택해 주세요."));
            return;
        }

        if(selectedTeamMemberCount > TEAM_MEMBER_COUNT)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("3명만 선택 가능합니다."));
            return;
        }

        // The list is cleared first so that a repeated call keeps no friends from an earlier
        // attempt. The toggles of friends that were not chosen are disabled as well.
        dungeon.startBattleFriendList.Clear();
        for (int i = 0; i < dungeonFriendList.Count; ++i)
        {
            DungeonFriendItem item = dungeonFriendList[i];
            if (item.toggle.value == true)
            {
                dungeon.startBattleFriendList.Add(item.GetArmyData());
            }
            item.SetToggleDisable();
        }

        buttons[0].isEnabled = false;
        closeButton.isEnabled = false;

        autoSelectButton.isEnabled = false;
        allEmptyButton.isEnabled = false;

        startBattle = true;

        var list = new List<int>();

        // Only the first three entries are sent; the count checks above ensure there are exactly
        // three.
        for (int i = 0; i < 3; ++i)
        {
            list.Add(dungeon.startBattleFriendList[i].userNo);
        }

        RequestWorldMapBattleFriendListClass req = new RequestWorldMapBattleFriendListClass();
        req.userNoList = list.ToArray();

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestWorldMapBattleFriendList, req.ToJson());
    }

    /// <summary>
    /// Disables every potion slot. For each filled slot it records a copy of the item in
    /// usedPotionList before the storage item is consumed. It then caches the bonus for stat
    /// indices 0 to 13 in statValue, so that GetCalcPotionStatPlusRate reads fixed values
    /// afterwards.
    /// </summary>
    void UsePortion()
    {
        usedPotionList.Clear();

        for (int i = 0; i < SelectPotionItems.Length; ++i)
        {
            var item = SelectPotionItems[i];
            item.SetDisable();

            if (item.IsEmpty() == true)
                continue;

            usedPotionList.Add(item.GetItem().ShallowCopy(false));
            SingletonMono_Destroyable<StorageManager>.Instance.ConsumeItem(item.GetItem());
        }

        for (int i = 0; i < 14; ++i)
        {
            var st = (eStatType)i;
            statValue[i] = GetPotionStatPlusRate(st);
        }
    }

    /// <summary>
    /// Handles the friend-data reply. On success it stores the reply on the dungeon, spends the
    /// slotted potions and rebuilds startBattleFriendUserDataList with one UserData per returned
    /// save, in reply order. It then closes the open message box with Confirm. Other results and
    /// other API types are ignored here.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        switch (apiType)
        {
            case eServerAPIType.RequestWorldMapBattleFriendList:
                if (result == eServerResult.Success)
                {
                    dungeon.worldMapBattleFriend = (WorldMapBattleFriendListClass)data;
                    dungeon.startBattleFriendUserDataList.Clear();
                                        
                    UsePortion();

                    for (int i = 0; i < dungeon.worldMapBattleFriend.userSaveDataList.Length; ++i)
                    {
                        SaveDataClass friend = dungeon.worldMapBattleFriend.userSaveDataList[i];
                        UserData friendUserData = new UserData(friend);
                        dungeon.startBattleFriendUserDataList.Add(friendUserData);
                    }

                    SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
                    
                }
                break;
        }
    }

    /// <summary>
    /// Sums GetPortionEffectRate over the used potions that affect the given stat. Each potion
    /// family raises two stats: attack and stamina, defence and magic defence, critical and tough,
    /// haste and critical damage, or cooltime and hit. Normal and rare versions count alike. For
    /// example, a PortionDefence at 0.1 and a RarePortionDefence at 0.2 give 0.3 for both Defence
    /// and MagicDefence. Stats outside these pairs get 0.
    /// </summary>
    float GetPotionStatPlusRate(eStatType stat)
    {
        float val = 0f;
        foreach (var item in usedPotionList)
        {
            switch (stat)
            {
                case eStatType.Attack:
                    {
                        if (item.itemID == eItemID.PortionAttackStamina || item.itemID == eItemID.RarePortionAttackStamina)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Stamina:
                    {
                        if (item.itemID == eItemID.PortionAttackStamina || item.itemID == eItemID.RarePortionAttackStamina)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Defence:
                    {
                        if (item.itemID == eItemID.PortionDefence || item.itemID == eItemID.RarePortionDefence)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.MagicDefence:
                    {
                        if (item.itemID == eItemID.PortionDefence || item.itemID == eItemID.RarePortionDefence)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Critical:
                    {
                        if (item.itemID == eItemID.PortionCriticalTough || item.itemID == eItemID.RarePortionCriticalTough)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Tough:
                    {
                        if (item.itemID == eItemID.PortionCriticalTough || item.itemID == eItemID.RarePortionCriticalTough)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Haste:
                    {
                        if (item.itemID == eItemID.PortionHasteCriticalDamage || item.itemID == eItemID.RarePortionHasteCriticalDamage)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.CriticalDamage:
                    {
                        if (item.itemID == eItemID.PortionHasteCriticalDamage || item.itemID == eItemID.RarePortionHasteCriticalDamage)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Cooltime:
                    {
                        if (item.itemID == eItemID.PortionCooltimeHit || item.itemID == eItemID.RarePortionCooltimeHit)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }

                case eStatType.Hit:
                    {
                        if (item.itemID == eItemID.PortionCooltimeHit || item.itemID == eItemID.RarePortionCooltimeHit)
                        {
                            val += item.GetPortionEffectRate();
                        }
                        break;
                    }
            }
        }

        return val;
    }

    /// <summary>
    /// Returns the value cached by the last UsePortion, which is 0 for every stat before any battle
    /// start. The stat's index must be below 14.
    /// </summary>
    public float GetCalcPotionStatPlusRate(eStatType stat)
    {
        return statValue[(int)stat];
    }

    

    public void OnClick_AutoSelectPotion()
    {
        SoundManager.PlayButtonClick();
        SetAutoSelectPotion();
    }

    public void OnClick_SetEmptyAllPotion()
    {
        SoundManager.PlayButtonClick();
        SetEmptyAllPotion();
    }

    /// <summary>
    /// Refills the slots from storage. The first call, with an empty list, only counts the potions;
    /// if there are none, it shows a toast and leaves the slots as they are. Otherwise it clears
    /// the slots and repeatedly asks StorageManager for potions, given the picks so far. Each time
    /// it takes the first entry, stopping when an empty list comes back. It then fills the slots in
    /// pick order and drops picks beyond the slot count.
    /// </summary>
    void SetAutoSelectPotion()
    {
        List<ItemInfo> selectedItemList = new List<ItemInfo>();
        int totalCount = SingletonMono_Destroyable<StorageManager>.Instance.GetPotionItemList(selectedItemList).Count;
        if (totalCount == 0)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("왕국 창고에 포션이 없습니다."));
            return;
        }

        SetEmptyAllPotion();

        while (true)
        {
            List<ItemInfo> list = SingletonMono_Destroyable<StorageManager>.Instance.GetPotionItemList(selectedItemList, true);
            if(list.Count == 0)
            {
                break;
            }

            selectedItemList.Add(list[0]);
            
        }

        int totalLength = Mathf.Clamp(selectedItemList.Count, 0, SelectPotionItems.Length);
        for (int i = 0; i < totalLength; ++i)
        {
            SelectPotionItems[i].Init(selectedItemList[i]);
        }

        CheckEnableEmptyAllButton();
    }

    /// <summary>
    /// Enables the empty-all button when any slot holds an item. It never disables the button;
    /// SetEmptyAllPotion does that.
    /// </summary>
    public void CheckEnableEmptyAllButton()
    {
        for (int i = 0; i < SelectPotionItems.Length; ++i)
        {
            if (SelectPotionItems[i].IsEmpty() == false)
            {
                emptyAllButton.isEnabled = true;
                break;
            }
        }
    }

    void SetEmptyAllPotion()
    {
        for (int i = 0; i < SelectPotionItems.Length; ++i)
        {
            SelectPotionItems[i].SetEmpty();
        }
        emptyAllButton.isEnabled = false;
    }
    #endregion //OnClick


    #region Potion Select MessageBox
    /// <summary>
    /// Returns the items of the filled slots in slot order; SetSelected passes them to the potion
    /// picker.
    /// </summary>
    List<ItemInfo> GetSelectedItemList()
    {
        List<ItemInfo> selectedItemList = new List<ItemInfo>();

        for (int i = 0; i < SelectPotionItems.Length; ++i)
        {
            SelectPotionItem item = SelectPotionItems[i];

            if (item.IsEmpty() == true)
                continue;

            selectedItemList.Add(item.GetItem());
        }

        return selectedItemList;
    }

    /// <summary>
    /// Called by a slot. It remembers the slot so that the confirm branch of OnResult knows which
    /// slot to fill.
    /// </summary>
    public void SetSelected(SelectPotionItem item)
    {
        selectedPotionItem = item;
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SelectPotionUI, GetSelectedItemList());
    }

    /// <summary>
    /// On Confirm from the potion picker, fills the remembered slot with the chosen item. Any other
    /// result or box type leaves the slots unchanged.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.SelectPotionUI && result == eMessageBoxResult.Confirm)
        {
            selectedPotionItem.Init(SingletonMono_Destroyable<SelectPotionUI>.Instance.GetSelectedItem().GetItem());
            CheckEnableEmptyAllButton();
        }
    }


    #endregion //Potion Select MessageBox
}
