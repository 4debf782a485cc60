/*
 * Fetches the player's server accounts and turns them into per-server lists for account selection.
 * Init sends the request. On success, OnResult stores the list, runs GetSreverAccountList for the
 * saved server to fill createTimeForDefaultAccount, and marks result Done; on failure, it shows a
 * critical error popup.
 */
using Sysanex;
using System.Collections.Generic;
using UnityEngine;

public class ServerAccountInfo
{
    public bool isNew;
    public int server;
    public int slot;
    public string nickname;
    public string createTime;
}

public class ServerAccountManager : SingletonMono_Destroyable<ServerAccountManager>, iWWWResult
{
    //초기화 하나요?
    public eLoadingDataResult result;

    private ServerAccountListClass accountList;

    /// <summary>
    /// Creation time of the account whose server and slot match those saved in PlayerPrefs; it is
    /// set only while a list is built for that server.
    /// </summary>
    public string createTimeForDefaultAccount = string.Empty;

    public void Init()
    {
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetServerAccountList);
    }

    /// <summary>
    /// Returns an empty list before the server list arrives; otherwise copies each account on the
    /// given server, and if there are none, adds one isNew entry with slot 0 so a server without
    /// accounts offers a new-account placeholder.
    /// </summary>
    public List<ServerAccountInfo> GetSreverAccountList(int server)
    {
        List<ServerAccountInfo> infoList = new List<ServerAccountInfo>();
        if (accountList != null)
        {
            for (int i = 0; i < accountList.list.Length; i++)
            {
                if (accountList.list[i].server == server)
                {
                    infoList.Add(new ServerAccountInfo()
                    {
                        isNew = false,
                        server = server,
                        slot = accountList.list[i].slot,
                        nickname = accountList.list[i].nickname,
                        createTime = accountList.list[i].createTime,
                    });

                    if (PlayerPrefs.GetInt(Util.GetServerKey()) == server && PlayerPrefs.GetInt(Util.GetSlotKey()) == accountList.list[i].slot)
                    {
                        createTimeForDefaultAccount = accountList.list[i].createTime;
                    }
                }


            }

            if (accountList.list.Length == 0 || infoList.Count == 0)
            {
                infoList.Add(new ServerAccountInfo()
                {
                    isNew = true,
                    slot = 0,
                    server = server,
                });
            }
        }

        return infoList;
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.GetServerAccountList)
        {
            if (result == eServerResult.Success)
            {
                accountList = (ServerAccountListClass)data;

                // Called to set createTimeForDefaultAccount; the returned list is discarded.
                GetSreverAccountList(PlayerPrefs.GetInt(Util.GetServerKey()));

                this.result = eLoadingDataResult.Done;
            }
            else
            {
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(Sysanex.eSystemPopupType.CriticalError, string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }
    }

}
