/*
 * Drives the guild battle screen by holding the ally army data and ally user list that three
 * GuildBattleItem panels read through GetAllyList, GetEnemyList, GetBattleData and the position
 * getters. Show checks guild membership and requests the current battle info. The reply marks each
 * item inited, updates it, and turns their refresh buttons back on five seconds later. Update
 * refreshes the ticket label and daily countdown on frame intervals. Every 60 unpaused seconds it
 * re-requests the ally army, and that reply rebuilds allyUserList with the local player first. The
 * position setters change the cached army data at once and send it to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildMenuBattle : MonoBehaviour, iMessageBox, iWWWResult
{
    /// <summary>
    /// Filled only by a successful RequestGuildArmy reply. GetAllyPosition,
    /// GetDefaultDefencePosition, GetAllyList and the position setters all read it, so that reply
    /// must have arrived before any of them is used.
    /// </summary>
    public GuildArmyInfoClass allyArmyData;
    /// <summary>
    /// Rebuilt on each successful RequestGuildArmy reply: the local player's own UserData object at
    /// index 0, then one new UserData for each entry of allyArmyData.ally.
    /// </summary>
    public List<UserData> allyUserList = new List<UserData>();
    public List<UserData> opponentUserList = new List<UserData>();
    public GuildBattleItem[] battleItem = new GuildBattleItem[3];
    public UILabel ticketCount;
    public UISprite assetProgress;
    public UILabel assetRemain;
    /// <summary>
    /// Seconds accumulated by Update while the game is not paused. Reaching 60 triggers
    /// GetAllyData, which sets it back to 0.
    /// </summary>
    private float sumTime;
    /// <summary>
    /// Holds a Util.NowOnTime(0) value; UpdateTicketInfo compares it with the current value to
    /// notice a day change.
    /// </summary>
    private string today;
    /// <summary>
    /// Set once the ticket count has been reset, and never cleared here, so the reset in
    /// UpdateTicketInfo happens at most once for this object.
    /// </summary>
    private bool resetTicket = false;
    public GuildCurrentBattleInfoClass guildCurrentBattleInfo;

    public void Init()
    {
        today = Util.NowOnTime(0);

        // Slot order must match the indices used elsewhere: 0 RepresentativeHero, 1 Elite, 2
        // GuildExperience. GetAllyList, GetEnemyList and GetBattleData all rely on it.
        battleItem[0].Init(this, eGuildBattleType.RepresentativeHero);
        battleItem[1].Init(this, eGuildBattleType.Elite);
        battleItem[2].Init(this, eGuildBattleType.GuildExperience);
    }

    public void Show()
    {
        // A player who is not in a guild is sent back to the world map, and no request is made.
        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        RefreshCurrentBattleInfo();
    }

    private void Update()
    {
        // Nothing in Update runs until GameManager has finished initializing.
        if (false == GameManager.inited)
            return;

        // The ticket label is refreshed every 30th frame and the countdown every 60th frame, not
        // on every frame.
        if (Time.frameCount % 30 == 0)
        {
            ticketCount.text = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.battleTicketCount.ToString();
        }

        if (Time.frameCount % 60 == 0)
        {
            UpdateTicketInfo();
        }

        // The pause check comes after the UI refresh, so the labels keep updating while paused but
        // the 60-second ally refresh timer stops.
        if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
            return;

        // Once sumTime reaches 60 it is reset only inside GetAllyData, which also sends the army
        // request.
        if (sumTime < 60)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            GetAllyData();
        }
    }

    private void UpdateTicketInfo()
    {
        // Seconds from now until Util.NowOnTime(1). The value is clamped at 0, so a target already
        // in the past gives 0 instead of a negative count.
        long remainSec = Util.Clamp(Util.GetDiffSec(Util.NowOnTime(1), Util.Now()), 0, long.MaxValue);
        RemainTimeInfo remainTimeInfo = Util.GetRemainTimeInfo(remainSec);

        // remainRate is the used share of an 86400-second day. For example, 21600 seconds left
        // gives abs(21600 - 86400) / 86400 = 0.75, so the bar fills to 0.25, the remaining share.
        float remainRate = Math.Abs(remainSec - 86400L) / 86400.0f;
        assetProgress.fillAmount = 1 - remainRate;
        // Only the largest non-zero unit is shown. 2 h 30 m shows the hour count, 45 m shows the
        // minute count, and anything under a minute shows seconds.
        if (remainTimeInfo.hour > 0)
        {
            assetRemain.text = string.Format("{0}{1}", remainTimeInfo.hour, Locale.Text("시"));
        }
        else if (remainTimeInfo.min > 0)
        {
            assetRemain.text = string.Format("{0}{1}", remainTimeInfo.min, Locale.Text("분"));
        }
        else
        {
            assetRemain.text = string.Format("{0}{1}", remainTimeInfo.sec, Locale.Text("초"));
        }

        // When the day value changes, the locally cached ticket count is set to 5. This is the
        // same daily number the ticket info toast shows.
        if (today != Util.NowOnTime(0))
        {
            if (false == resetTicket)
            {
                resetTicket = true;
                today = Util.Now();
                Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.battleTicketCount = 5;
            }
        }
    }

    public void GetAllyData()
    {
        // Resetting the timer here restarts the 60-second cycle in Update, whether this call comes
        // from Update or from another caller.
        sumTime = 0;
        RequestGuildArmyClass sendData = new RequestGuildArmyClass();
        sendData.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;

        // The reply is handled in OnResult under RequestGuildArmy.
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildArmy, sendData.ToJson());
    }

    public void SetShow(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public List<GuildBattleHeroInfo> GetAllyHeroList()
    {
        // The local player's entry always comes first and is built from DataManager, not from
        // allyUserList.
        List<GuildBattleHeroInfo> data = new List<GuildBattleHeroInfo>();

        GuildBattleHeroInfo heroInfo = new GuildBattleHeroInfo();
        heroInfo.userNo = Singleton<DataManager>.Instance.GetUserNo();
        heroInfo.nickname = Singleton<DataManager>.Instance.userData.GetNickName();
        heroInfo.hero = Singleton<DataManager>.Instance.userData.GetHeadHero();
        data.Add(heroInfo);

        for (int i = 0; i < allyUserList.Count; i++)
        {
            UserData user = allyUserList[i];
            // allyUserList holds the local player's UserData object itself at index 0. This
            // reference check skips it, so the player is not listed twice.
            if (user == Singleton<DataManager>.Instance.userData)
            {
                continue;
            }

            heroInfo = new GuildBattleHeroInfo();
            heroInfo.userNo = (int)user.userSaveData.no;
            heroInfo.nickname = user.GetNickName();
            heroInfo.hero = user.GetHeadHero();
            data.Add(heroInfo);
        }

        return data;
    }

    public int[] GetDefaultDefencePosition()
    {
        return allyArmyData.guildDefaultDefencePosition.positionList;
    }

    public int[] GetAllyPosition()
    {
        return allyArmyData.position.positionList;
    }

    public void OnClick_Ranking()
    {
        SoundManager.PlayButtonClick();
        // Each click handler plays the click sound and opens one message box with this object as
        // the receiver; the empty OnResult ignores those results.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildRanking);
    }

    public void OnClick_Reward()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleReward);
    }

    public void OnClick_BattleLog()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleLog);
    }

    public void OnClick_BattleFormation()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleFormation);
    }

    public void OnClick_GuildBattleTicketInfo()
    {
        SoundManager.PlayButtonClick();
        // The toast text is formatted with the fixed daily count 5, the same count
        // UpdateTicketInfo restores.
        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, string.Format(Locale.Text("티켓은 매일 모든 길드원들에게 {0}장씩 생성됩니다."), 5), 0, 2.3f);
    }

    public void OnClick_GuildBattleTicketLog()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleActivityLog);
    }

    public void OnClick_Help()
    {
        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleHelp);
    }

    public void SetDefaultDefencePosition(int[] position)
    {
        GuildArmyPositionInfoClass data = new GuildArmyPositionInfoClass();
        data.positionList = position;

        // The array is stored in the cached army data before the request is sent, so
        // GetDefaultDefencePosition returns it at once. The caller's array is shared, not copied,
        // and OnResult has no branch for this reply.
        allyArmyData.guildDefaultDefencePosition.positionList = position;
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SaveGuildDefaultBattlePosition, data.ToJson());
    }

    public void SetPosition(int[] position)
    {
        GuildArmyPositionInfoClass data = new GuildArmyPositionInfoClass();
        data.positionList = position;

        // Works like SetDefaultDefencePosition, but for the battle position read by
        // GetAllyPosition and GetAllyList.
        allyArmyData.position.positionList = position;
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SaveGuildBattlePosition, data.ToJson());
    }

    public List<UserData> GetAllyList(eGuildBattleType battleType)
    {
        int index = 0;
        if (eGuildBattleType.Elite == battleType)
        {
            index = 1;
        }

        // Each position entry becomes one slot: the ally whose save-data number matches it, or
        // null, so slot indices follow the position list. For example, positions [7, 0, 12] with
        // allies 7 and 12 give [ally 7, null, ally 12].
        if (eGuildBattleType.RepresentativeHero == battleType)
        {
            List<UserData> userList = new List<UserData>();

            for (int i = 0; i < allyArmyData.position.positionList.Length; i++)
            {
                bool find = false;
                for (int heroIndex = 0; heroIndex < allyUserList.Count; heroIndex++)
                {
                    if (allyArmyData.position.positionList[i] == (int)allyUserList[heroIndex].userSaveData.no)
                    {
                        userList.Add(allyUserList[heroIndex]);
                        find = true;
                        break;
                    }
                }

                if (false == find)
                {
                    userList.Add(null);
                }
            }

            return userList;
        }
        else if (eGuildBattleType.Elite == battleType)
        {
            // The Elite list comes from the elite battle item. GuildExperience and any other type
            // fall through to null.
            return battleItem[index].GetAllyList();
        }

        return null;
    }

    public List<UserData> GetEnemyList(eGuildBattleType battleType)
    {
        int index = 0;
        if (eGuildBattleType.Elite == battleType)
        {
            index = 1;
        }

        // This local list, taken from the battle item, is what gets returned; the field with the
        // same name is not read here.
        List<UserData> opponentUserList = battleItem[index].GetOpponentList();
        if (eGuildBattleType.RepresentativeHero == battleType)
        {
            int[] positionList = battleItem[index].GetOpponentPositionList();
            if (null != positionList)
            {
                int find_count = 0;
                List<UserData> userList = new List<UserData>();
                for (int i = 0; i < positionList.Length; i++)
                {
                    bool find = false;
                    for (int heroIndex = 0; heroIndex < opponentUserList.Count; heroIndex++)
                    {
                        if (positionList[i] == (int)opponentUserList[heroIndex].userSaveData.no)
                        {
                            userList.Add(opponentUserList[heroIndex]);
                            find = true;
                            ++find_count;
                            break;
                        }
                    }

                    if (false == find)
                    {
                        userList.Add(null);
                    }
                }

                // The position-ordered list is used only when at least five entries matched. With
                // positions [1,2,3,4,5] and only 1, 2 and 3 present, find_count is 3, so the
                // item's own opponent list is returned instead.
                if (find_count < 5)
                {
                    return opponentUserList;
                }
                else
                {
                    return userList;
                }
            }
            else
            {
                // Without a position list, the opponent list is returned in the order the item
                // gives it.
                return opponentUserList;
            }
        }
        else if (eGuildBattleType.Elite == battleType)
        {
            return opponentUserList;
        }

        return null;
    }

    public void SetEnable(bool enable)
    {
        for (int i = 0; i < battleItem.Length; i++)
        {
            battleItem[i].SetEnable(enable);
        }
    }

    public void SetRefreshButtonEnable(bool enable)
    {
        for (int i = 0; i < battleItem.Length; i++)
        {
            battleItem[i].SetEnableRefreshButton(enable);
        }
    }

    /// <summary>
    /// Called by name through Invoke in OnResult, so renaming it breaks that delayed call without a
    /// compile error.
    /// </summary>
    private void SetEnableRefreshButton()
    {
        for (int i = 0; i < battleItem.Length; i++)
        {
            battleItem[i].SetEnableRefreshButton(true);
        }
    }

    private void BattleInfoUpdate()
    {
        for (int i = 0; i < battleItem.Length; i++)
        {
            battleItem[i].UpdateInfo();
        }
    }

    private void BattleInfoSetInited()
    {
        for (int i = 0; i < battleItem.Length; i++)
        {
            battleItem[i].SetInited();
        }
    }

    public SearchGuildBattleResultClass GetBattleData(eGuildBattleType battleType)
    {
        // GuildExperience and any other type give null.
        if (battleType == eGuildBattleType.RepresentativeHero)
        {
            return battleItem[0].GetBattleData();
        }
        else if (battleType == eGuildBattleType.Elite)
        {
            return battleItem[1].GetBattleData();
        }

        return null;
    }

    public void RefreshCurrentBattleInfo()
    {
        RequestGuildInfoClass sendData = new RequestGuildInfoClass();
        sendData.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
        // The reply is handled in OnResult under RequestGuildCurrentBattleInfo.
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildCurrentBattleInfo, sendData.ToJson());
    }

    #region interface iMessageBox

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }

    #endregion


    #region interface iWWWResult

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildArmy)
        {
            //현재 대전에 참여중인 길드원들 조회
            if (result == eServerResult.Success)
            {
                // data is cast directly to GuildArmyInfoClass. The list is then rebuilt from
                // scratch, so members from earlier replies are dropped.
                allyArmyData = (GuildArmyInfoClass)data;

                allyUserList.Clear();
                allyUserList.Add(Singleton<DataManager>.Instance.userData);
                for (int i = 0; i < allyArmyData.ally.Length; i++)
                {
                    UserData user = new UserData(allyArmyData.ally[i]);
                    allyUserList.Add(user);
                }

                // WorldMapGuild enables the battle menu only after the ally data and list are in
                // place.
                SingletonMono<WorldMapGuild>.Instance.SetEnableBattleMenu();
            }
            else
            {
                // On failure the previous army data and ally list are kept, and only an error
                // toast is shown.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3f);
            }
        }
        else if (apiType == eServerAPIType.RequestGuildCurrentBattleInfo)
        {
            if (result == eServerResult.Success)
            {
                // The info is stored on this object before the items are marked inited and
                // updated.
                guildCurrentBattleInfo = (GuildCurrentBattleInfoClass)data;

                BattleInfoSetInited();
                BattleInfoUpdate();

                // The refresh buttons come back on five seconds after each successful reply.
                Invoke("SetEnableRefreshButton", 5);
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3f);
            }
        }        
    }
    #endregion
}
