/*
 * Keeps a growing local copy of the guild's chat. Init sends the first request, and each reply
 * through OnResult appends its messages and records the last chatNo. After the first reply, Update
 * polls every 10 seconds and passes that chatNo in each request. A player with guild number 0
 * never sends a request, so polling never starts.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GuildChatManager : SingletonMono<GuildChatManager>, iWWWResult
{
    private float sumTime = 0f;
    private bool inited = false;
    private int lastChatNo = 0;
    /// <summary>
    /// Messages accumulate here in arrival order and are never removed.
    /// </summary>
    private List<GuildChatInfo> guildChatList = new List<GuildChatInfo>();

    public void Init()
    {
        var guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;

        if (guildNo == 0)
        {
            return;
        }
        
        RequestGuildChatListClass request = new RequestGuildChatListClass();
        request.guildNo = guildNo;
        // The first request starts from chat number 0 and uses an empty user ID. Later polls send
        // the real user ID.
        request.lastChatNo = 0;
        request.userID = string.Empty;

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildChatList, request.ToJson());
    }

    private void Update()
    {
        if (!inited)
        {
            return;
        }
        
        // With roughly 60 frames a second, the timer passes 10 s about every 600 frames and then
        // requests again.
        if (sumTime < 10.0f)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0.0f;
            UpdateGuildChatList();
        }
    }

    public void UpdateGuildChatList()
    {
        // Resetting the timer here means a manual refresh also pushes back the next automatic
        // poll.
        sumTime = 0.0f;
        RequestGuildChatListClass request = new RequestGuildChatListClass();
        request.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
        request.lastChatNo = lastChatNo;
        request.userID = Singleton<DataManager>.Instance.GetUserID();

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildChatList, request.ToJson());
    }

    public List<GuildChatInfo> GetGuildChatList()
    {
        // Returns the live list itself, so callers see later additions.
        return guildChatList;
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildChatList)
        {
            if (result == eServerResult.Success)
            {
                GuildChatListClass res = (GuildChatListClass)data;

                if (res.chatList != null)
                {
                    guildChatList.AddRange(res.chatList);

                    // The cursor for the next poll is the chatNo of the last appended item. If the
                    // list ends with chatNo 57, the next request sends lastChatNo 57.
                    if (guildChatList.Count > 0)
                        lastChatNo = guildChatList[guildChatList.Count - 1].chatNo;
                }
            }

            // Polling starts after the first reply, whether it succeeded or failed.
            inited = true;
        }
    }
}
