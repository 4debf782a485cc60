/*
 * A tabbed guild information popup with the tabs BattleInfo, Attendance, Log and Achievement. Show
 * sets the labels, fills the four battle-info entries with fixed starting values, clears the
 * per-tab inited flags and opens the battle tab. ShowTab highlights the chosen tab and, the first
 * time that tab opens after Show, clears its grid and sends the matching server request. OnResult
 * stores the reply and, if that tab is still current, calls AddItem to fill it, mark it inited and
 * reset its scroll view. Tabs other than BattleInfo use panel, grid and springPanel at the tab
 * value minus one. BattleInfo fills the fixed CurrentPvPInfo entries instead of a grid.
 */
using Sysanex;
using UnityEngine;

public class Guildlnfo : MonoBehaviour, iWWWResult
{
    public UIPanel[] panel;
    public UIGrid[] grid;

    public UILabel title;
    public UILabel[] tabLabel;
    public UISprite[] tabBorder;
    public GameObject[] tabMenu;
    public UILabel battleRecord;
    public CurrentPvPInfo[] currentBattleInfo;

    /// <summary>
    /// SpringPanel cache for the three grid tabs, filled lazily by ResetView.
    /// </summary>
    private SpringPanel[] springPanel = new SpringPanel[3];
    private int currentTabIndex;
    /// <summary>
    /// The user's own guild data; the attendance tab reads the member list and master number from
    /// it.
    /// </summary>
    private UserGuildData guildData;
    private GuildCurrentBattleInfoClass guildCurrentBattleInfo;
    private GuildAttendanceInfoClass guildAttendanceInfo;
    private GuildExperienceLogDataClass logList;

    /// <summary>
    /// One flag per tab, set when AddItem has filled that tab. A tab whose request failed stays
    /// false, so opening it again retries the request.
    /// </summary>
    private bool[] inited = new bool[(int)eGuildInfoTab.Count];

    public void Show()
    {
        for (int i = 0; i < panel.Length; i++)
        {
            // Every sub-panel goes one depth above this popup's panel.
            panel[i].depth = GetComponent<UIPanel>().depth + 1;
        }

        Util.SetTitleFont(title);

        title.text = Locale.Text("길드 정보");
        tabLabel[0].text = Locale.Text("전투 정보");
        tabLabel[1].text = Locale.Text("출석 정보");
        tabLabel[2].text = Locale.Text("경험치 로그");
        tabLabel[3].text = Locale.Text("보상 정보");

        this.guildData = Singleton<DataManager>.Instance.userData.userGuildData;

        // Starting values shown in the battle entries until the battle-info reply arrives and
        // AddItem overwrites them.
        this.currentBattleInfo[0].Init(eRankGrade.Bronze2, Util.GetGuildBattleName(eGuildBattleType.Normal), 0, 9999);
        this.currentBattleInfo[1].Init(eRankGrade.Bronze2, Util.GetGuildBattleName(eGuildBattleType.RepresentativeHero), 1000, 9999);
        this.currentBattleInfo[2].Init(eRankGrade.Bronze2, Util.GetGuildBattleName(eGuildBattleType.Elite), 1000, 9999);
        this.currentBattleInfo[3].Init(eRankGrade.Bronze2, Util.GetGuildBattleName(eGuildBattleType.GuildExperience), 0, 9999);

        // Clearing every flag means each Show fetches every tab again when it is opened.
        for (int i = 0; i < this.inited.Length; i++)
        {
            this.inited[i] = false;
        }

        ShowTab((int)eGuildInfoTab.BattleInfo);
    }

    private void ShowTab(int tabIndex, bool loadData = true)
    {
        this.currentTabIndex = tabIndex;

        // The loop runs over tabLabel, so tabMenu and tabBorder need at least as many entries. The
        // selected tab gets one color and the others a paler one.
        for (int i = 0; i < this.tabLabel.Length; i++)
        {
            if (tabIndex == i)
            {
                this.tabMenu[i].SetActive(true);

                this.tabLabel[i].color = Util.ToColor(240, 175, 60);
                this.tabBorder[i].color = Util.ToColor(240, 175, 60);
            }
            else
            {
                this.tabMenu[i].SetActive(false);

                this.tabLabel[i].color = Util.ToColor(255, 235, 171);
                this.tabBorder[i].color = Util.ToColor(255, 235, 171);
            }
        }

        // A tab already filled is only made visible again; no request is sent.
        if (this.inited[this.currentTabIndex] == true)
        {
            return;
        }

        // The battle tab has no grid. The other tabs clear the grid at tab value minus one before
        // refetching, so rows are not duplicated.
        if (this.currentTabIndex != (int)eGuildInfoTab.BattleInfo)
        {
            Util.DestroyChild(this.grid[this.currentTabIndex - 1].gameObject);
        }

        switch (this.currentTabIndex)
        {
            case (int)eGuildInfoTab.BattleInfo:
                RequestGuildInfoClass requestInfo = new RequestGuildInfoClass();
                // Requests battle info for the guild number in the user's guild data.
                requestInfo.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
                SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildCurrentBattleInfo, requestInfo.ToJson());
                break;

            case (int)eGuildInfoTab.Attendance:
                SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildAttendanceInfo);
                break;

            case (int)eGuildInfoTab.Log:
                RequestGuildExperienceLogClass requestInfo2 = new RequestGuildExperienceLogClass();
                requestInfo2.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
                SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildExperienceLog, requestInfo2.ToJson());
                break;

            // Achievement uses the same battle-info request. OnResult routes that reply to
            // AddItem, whose Achievement case adds nothing and only marks the tab inited.
            case (int)eGuildInfoTab.Achievement:
                {
                    RequestGuildInfoClass requestInfo1 = new RequestGuildInfoClass();
                    requestInfo1.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
                    SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildCurrentBattleInfo, requestInfo1.ToJson());
                }
                break;
        }
    }

    private void AddItem()
    {
        switch (currentTabIndex)
        {
            case (int)eGuildInfoTab.BattleInfo:
                {
                    this.battleRecord.text = this.GetBattleRecord();

                    // Fills one entry per battle type from parallel arrays in the reply: grade,
                    // rating and ranking at the same index i.
                    for (int i = 0; i < (int)eGuildBattleType.Count; i++)
                    {
                        this.currentBattleInfo[i].Init(this.guildCurrentBattleInfo.rankGrade[i], Util.GetGuildBattleName((eGuildBattleType)i),
                                                       this.guildCurrentBattleInfo.rankRating[i], this.guildCurrentBattleInfo.rankRanking[i]);
                    }
                }
                break;

            case (int)eGuildInfoTab.Attendance:
                {
                    // Builds one row per member of the user's cached guild member list, not per
                    // entry in the attendance reply.
                    int count = guildData.guildInfo.guildMemerList.Length;

                    for (int i = 0; i < count; i++)
                    {
                        GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "GuildMemberAttendanceItem");

                        go.transform.SetParent(grid[currentTabIndex - 1].transform);
                        go.transform.localScale = new Vector3(1F, 1F, 1F);
                        go.transform.localPosition = Vector3.zero;

                        GuildMemberAttendanceItem item = go.GetComponent<GuildMemberAttendanceItem>();

                        bool isAttendance = false;

                        // Linear search for the member's userNo in the reply, stopping at the
                        // first match. A member missing from the reply shows as not attended.
                        for (int j = 0;j < this.guildAttendanceInfo.attendance.Length;j++)
                        {
                            if (guildData.guildInfo.guildMemerList[i].userNo == this.guildAttendanceInfo.attendance[j].userNo)
                            {
                                isAttendance = this.guildAttendanceInfo.attendance[j].isAttendance;
                                break;
                            }
                        }

                        // Only the member whose userNo equals guildMasterNo is flagged as master.
                        if (guildData.guildInfo.guildMasterNo == guildData.guildInfo.guildMemerList[i].userNo)
                        {
                            item.Init(guildData.guildInfo.guildMemerList[i], true, isAttendance);
                        }
                        else
                        {
                            item.Init(guildData.guildInfo.guildMemerList[i], false, isAttendance);
                        }
                    }
                }
                break;

            case (int)eGuildInfoTab.Log:
                {
                    // This local shadows the field of the same name and holds the array inside the
                    // reply.
                    GuildExperienceLogClass[] logList = this.logList.logList;

                    for (int i = 0; i < logList.Length; i++)
                    {
                        var go = Util.CreateGameObject(eGamePrefabType.UI, "GuildExpLogItem");
                        go.transform.SetParent(this.grid[this.currentTabIndex - 1].transform);
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = Vector3.zero;

                        var item = go.GetComponent<GuildExpLogItem>();
                        item.Init(logList[i]);
                    }
                }
                break;

            case (int)eGuildInfoTab.Achievement:
                break;
        }

        // Marks the tab as filled before resetting the view, so later visits skip the request.
        this.inited[this.currentTabIndex] = true;

        ResetView();
    }

    private string GetBattleRecord()
    {
        // Multibyte languages put the win and loss words right after the numbers, and other
        // languages put a space between. Both formats end with the win rate percentage.
        if (DataManager.IsMultibyteLanguage() == true)
        {
            return string.Format("{0}: {1}{2} {3}{4}   {5}: {6}%", Locale.Text("총 전적"), this.guildCurrentBattleInfo.totalWin, Locale.Text("승"), this.guildCurrentBattleInfo.totalLose, Locale.Text("패"), Locale.Text("승률"), this.GetWinRate());
        }
        else
        {
            return string.Format("{0}: {1} {2} {3} {4}   {5}: {6}%", Locale.Text("총 전적"), this.guildCurrentBattleInfo.totalWin, Locale.Text("승"), this.guildCurrentBattleInfo.totalLose, Locale.Text("패"), Locale.Text("승률"), this.GetWinRate());
        }
    }

    private int GetWinRate()
    {
        // With no games played the rate is 0, which avoids the 0/0 division.
        if (this.guildCurrentBattleInfo.totalWin == 0 && this.guildCurrentBattleInfo.totalLose == 0)
        {
            return 0;
        }

        // Float division, then rounding: 2 wins and 1 loss gives 66.67, shown as 67.
        return Mathf.RoundToInt((this.guildCurrentBattleInfo.totalWin / (float)(this.guildCurrentBattleInfo.totalWin + this.guildCurrentBattleInfo.totalLose)) * 100F);
    }

    private void ResetView()
    {
        // The battle tab has no grid or scroll panel to reset.
        if (this.currentTabIndex == (int)eGuildInfoTab.BattleInfo)
        {
            return;
        }

        int index = this.currentTabIndex - 1;

        grid[index].Reposition();

        // The attendance sub-panel uses a slightly different clip offset; the position is the same
        // for every tab.
        if (index == (int)eSubGuildInfoTab.Attendance)
        {
            panel[index].transform.localPosition = new Vector3(0F, 12.5F, 0F);
            panel[index].clipOffset = new Vector2(0F, -152.8F);
        }
        else
        {
            panel[index].transform.localPosition = new Vector3(0F, 12.5F, 0F);
            panel[index].clipOffset = new Vector2(0F, -147.5F);
        }

        // The SpringPanel lookup is repeated until found, then cached per index; the found spring
        // is stopped and retargeted as in GuildList.
        if (springPanel[index] == null)
        {
            springPanel[index] = panel[index].transform.GetComponent<SpringPanel>();
        }

        if (springPanel[index] != null)
        {
            springPanel[index].StopAllCoroutines();
            springPanel[index].target = panel[index].transform.localPosition;
        }
    }

    #region Event

    public void OnClick_Tab1()
    {
        SoundManager.PlayButtonClick();
        ShowTab((int)eGuildInfoTab.BattleInfo);
    }

    public void OnClick_Tab2()
    {
        SoundManager.PlayButtonClick();
        ShowTab((int)eGuildInfoTab.Attendance);
    }

    public void OnClick_Tab3()
    {
        SoundManager.PlayButtonClick();
        ShowTab((int)eGuildInfoTab.Log);
    }

    public void OnClick_Tab4()
    {
        SoundManager.PlayButtonClick();
        ShowTab((int)eGuildInfoTab.Achievement);
    }

    #endregion

    #region iWWWResult

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildCurrentBattleInfo)
        {
            if (result == eServerResult.Success)
            {
                this.guildCurrentBattleInfo = (GuildCurrentBattleInfoClass)data;
                // Battle and Achievement share this request. The reply fills the view only if one
                // of them is still showing; otherwise it is stored and the tab stays uninited.
                if (this.currentTabIndex == (int)eGuildInfoTab.BattleInfo || this.currentTabIndex == (int)eGuildInfoTab.Achievement)
                {
                    this.AddItem();
                }
            }
            else
            {
                // Failed requests show the error toast and leave the tab uninited, so it is
                // requested again on its next visit.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3F);
            }
        }
        else if (apiType == eServerAPIType.RequestGuildAttendanceInfo)
        {
            if (result == eServerResult.Success)
            {
                this.guildAttendanceInfo = (GuildAttendanceInfoClass)data;
                if (this.currentTabIndex == (int)eGuildInfoTab.Attendance)
                {
                    this.AddItem();
                }
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3F);
            }
        }
        else if (apiType == eServerAPIType.RequestGuildExperienceLog)
        {
            if (result == eServerResult.Success)
            {
                this.logList = (GuildExperienceLogDataClass)data;
                if (this.currentTabIndex == (int)eGuildInfoTab.Log)
                {
                    this.AddItem();
                }
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3F);
            }
        }
    }

    #endregion
}
