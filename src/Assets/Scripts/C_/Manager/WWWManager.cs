/*
 * Sends each client request to the game servers as a POST of form fields and hands the outcome
 * back through iWWWResult.OnResult. A caller picks an eServerAPIType and calls one of the
 * CallServerAPI overloads. The switch starts a private wrapper, which launches a coroutine on this
 * MonoBehaviour. That coroutine builds a WWWForm, with most values passed through ToZip, posts it,
 * waits for the WWW to finish and runs IsError. It then reports ERROR with the raw text, or
 * Success with either the raw text or an object deserialized with JsonFx after ToUnZip. Two
 * running counters record sent and received sizes, and a small array caches prebuilt forms for two
 * endpoints. Requests run side by side, except saves and the two ranking lists: for those, a new
 * call stops the coroutine still waiting from the previous one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Sysanex;

/// <summary>
/// Implements iWWWResult itself so it can act as the caller for the SetBlock report it sends after
/// a save. Its OnResult at the bottom is empty, so the outcomes of those reports are dropped.
/// </summary>
public class WWWManager :  SingletonMono<WWWManager>, iWWWResult
{
    /// <summary>
    /// Running total of request body lengths in bytes, added by both GetWWW overloads when a
    /// request starts. Coroutines that construct their WWW with new WWW(...) directly do not add to
    /// it, so the total covers only GetWWW traffic.
    /// </summary>
    public long totalSentByte;    
    public long totalReceivedByte;        

    /// <summary>
    /// Per-endpoint cache of finished forms, indexed by the integer value of eServerAPIType; all
    /// entries start null. In the code shown only CheckConnect and GetServerTime store entries. Any
    /// apiType whose integer value is 77 or more would index past the end of the array.
    /// </summary>
    WWWForm[] wwwForm = new WWWForm[77];
    public string IAPKey = string.Empty;

    // API실행
    #region 
    public void CallServerAPI(iWWWResult caller, eServerAPIType apiType)
    {
        // Dispatches the endpoints that take no payload. Each case only starts a coroutine and
        // returns, so the result arrives later through caller.OnResult, not as a return value. A
        // type not listed here, including the ones handled by the other overloads and SetBlock,
        // matches no case: no request is sent and the caller is never called back.
        switch(apiType)
        {
            case eServerAPIType.GetDownloadURL:
                GetDownloadURL(caller);
                break;

            case eServerAPIType.GetNewAppURL:
                GetNewAppURL(caller);
                break;

            case eServerAPIType.GetVersion:
                GetVersion(caller);
                break;

            case eServerAPIType.GetServerTime:
                GetServerTime(caller);
                break;

            case eServerAPIType.GetPvPInfo:
                GetPvPInfo(caller);
                break;

            case eServerAPIType.GetMyPvPInfo:
                GetMyPvPInfo(caller);
                break;

            case eServerAPIType.GetRefreshMyPvPInfo:
                GetRefreshMyPvPInfo(caller);
                break;

            case eServerAPIType.GetPvPRewardInfo:
                GetPvPRewardInfo(caller);
                break;

            case eServerAPIType.GetGuildBattleInfo:
                GetGuildBattleInfo(caller);
                break;

            case eServerAPIType.GetGuildBattleRewardInfo:
                GetGuildBattleRewardInfo(caller);
                break;

            case eServerAPIType.DeleteMail:
                DeleteMail(caller);
                break;

            case eServerAPIType.GetEventList:
                GetEventList(caller);
                break;

            case eServerAPIType.GetRespectLog:
                GetRespectLog(caller);
                break;

            case eServerAPIType.AdLog:
                AdLog(caller);
                break;

            case eServerAPIType.RequestOtherStageUser:
                RequestOtherStageUser(caller);
                break;

            case eServerAPIType.RequestResetOtherStageUser:
                RequestResetOtherStageUser(caller);
                break;

            case eServerAPIType.RequestOtherStageUserUpdate:
                RequestOtherStageUserUpdate(caller);
                break;

            case eServerAPIType.RequestSeasonBestUser:
                RequestSeasonBestUser(caller);
                break;

            case eServerAPIType.RequestStageProgress:
                RequestStageProgress(caller);
                break;

            case eServerAPIType.GetServerAccountList:
                GetServerAccountList(caller);
                break;

            case eServerAPIType.GetMainServerURL:
                GetMainServerURL(caller);
                break;

            case eServerAPIType.GetServerInfo:
                GetServerInfo(caller);
                break;

            case eServerAPIType.GetEventServerInfo:
                GetEventServerInfo(caller);
                break;

            case eServerAPIType.SetGetAttendanceReward:
                SetGetAttendanceReward(caller);
                break;
            case eServerAPIType.ConsumeGuildBattleTicket:
                ConsumeGuildBattleTicket(caller);
                break;

            case eServerAPIType.CheckDoGuildBattle:
                CheckDoGuildBattle(caller);
                break;

            case eServerAPIType.RequestGuildAttendanceInfo:
                RequestGuildAttendanceInfo(caller);
                break;
            case eServerAPIType.RequestGetAttendanceReward:
                RequestGetAttendanceReward(caller);
                break;
        }
    }

    /// <summary>
    /// Dispatches the endpoints that carry a caller-supplied string. Most coroutines send that
    /// string as the Data field after ToZip, but RequestGuildList first wraps it in a
    /// RequestGuildListClass, and SendQuickMessage sends it as Message. As in the first overload,
    /// an unlisted type sends nothing and never calls back.
    /// </summary>
    public void CallServerAPI(iWWWResult caller, eServerAPIType apiType, string jsonData)
    {
        switch (apiType)
        {
            case eServerAPIType.CheckConnect:
                CheckConnect(caller, jsonData);
                break;

            case eServerAPIType.LoadUserData:
                LoadUserData(caller, jsonData);
                break;

            case eServerAPIType.SaveUserData:
                SaveUserData(caller, jsonData);
                break;

            case eServerAPIType.SearchPvP:
                SearchPvP(caller, jsonData);
                break;

            case eServerAPIType.SearchGuildBattle:
                SearchGuildBattle(caller, jsonData);
                break;

            case eServerAPIType.SendPvPWin:
                SendPvPWin(caller, jsonData);
                break;

            case eServerAPIType.SendGuildBattleWin:
                SendGuildBattleWin(caller, jsonData);
                break;

            case eServerAPIType.RankingList:
                RankingList(caller, jsonData);
                break;

            case eServerAPIType.GuildRankingList:
                GuildRankingList(caller, jsonData);
                break;

            case eServerAPIType.GetUserInfo:
                GetUserInfo(caller, jsonData);
                break;

            case eServerAPIType.VertifyBilling:
                VertifyBilling(caller, jsonData);
                break;

            case eServerAPIType.SendEventInfo:
                SendEventInfo(caller, jsonData);
                break;

            case eServerAPIType.SendContact:
                SendContact(caller, jsonData);
                break;

            case eServerAPIType.GetAccountList:
                GetAccountList(caller, jsonData);
                break;

            case eServerAPIType.ChangeDevice:
                ChangeDevice(caller, jsonData);
                break;

            case eServerAPIType.SetSendDailyPackage:
                SetSendDailyPackage(caller, jsonData);
                break;

            case eServerAPIType.DoRespect:
                DoRespect(caller, jsonData);
                break;

            case eServerAPIType.BattleLogList:
                BattleLogList(caller, jsonData);
                break;

            case eServerAPIType.GuildBattleLogList:
                GuildBattleLogList(caller, jsonData);
                break;

            case eServerAPIType.RequestOtherStageUserClearStageUpdate:
                RequestOtherStageUserClearStageUpdate(caller, jsonData);
                break;

            case eServerAPIType.RequestWorldMapBattleFriendList:
                RequestWorldMapBattleFriendList(caller, jsonData);
                break;

            case eServerAPIType.RequestCoupon:
                RequestCoupon(caller, jsonData);
                break;

            case eServerAPIType.SendQuickMessage:
                SendQuickMessage(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildList:
                RequestGuildList(caller, jsonData);
                break;

            case eServerAPIType.CreateGuild:
                this.CreateGuild(caller, jsonData);
                break;

            case eServerAPIType.ChangeGuild:
                ChangeGuild(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildJoin:
                RequestGuildJoin(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildArmy:
                RequestGuildArmy(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildRequestJoinDecision:
                RequestGuildRequestJoinDecision(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildChatList:
                RequestGuildChatList(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildChatSend:
                RequestGuildChatSend(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildInfo:
                RequestGuildInfo(caller, jsonData);
                break;

            case eServerAPIType.RequestLeaveGuild:
                RequestLeaveGuild(caller, jsonData);
                break;

            case eServerAPIType.RequestSetGuildMaster:
                RequestSetGuildMaster(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildRequestJoinList:
                RequestGuildRequestJoinList(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildExperienceLog:
                RequestGuildExperienceLog(caller, jsonData);
                break;

            case eServerAPIType.RequestChangeRepresentationHero:
                RequestChangeRepresentationHero(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildResearchInfo:
                RequestGuildResearchInfo(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildResearchLevelUp:
                RequestGuildResearchLevelUp(caller, jsonData);
                break;
            case eServerAPIType.RequestGuildResearchAbort:
                RequestGuildResearchAbort(caller, jsonData);
                break;
            case eServerAPIType.RequestGuildDetailInfo:
                RequestGuildDetailInfo(caller, jsonData);
                break;

            case eServerAPIType.SaveGuildDefaultBattlePosition:
                SaveGuildDefaultBattlePosition(caller, jsonData);
                break;

            case eServerAPIType.SaveGuildBattlePosition:
                SaveGuildBattlePosition(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildMemberFormation:
                RequestGuildMemberFormation(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildBattleActivityLog:
                RequestGuildBattleActivityLog(caller, jsonData);
                break;

            case eServerAPIType.RequestSetGuildBattleEliteSquad:
                RequestSetGuildBattleEliteSquad(caller, jsonData);
                break;

            case eServerAPIType.RequestGuildCurrentBattleInfo:
                RequestGuildCurrentBattleInfo(caller, jsonData);
                break;
        }
    }

    /// <summary>
    /// Every call ends in SetBlock, carrying a RequestSetBlockClass with the user ID (GetUserID,
    /// not the numeric user number), the hack type and res as its where field. The serialized JSON
    /// becomes the Data field of that request.
    /// </summary>
    public void CallServerAPI(iWWWResult caller, eServerAPIType apiType, eHackType hackType, string res)
    {
        RequestSetBlockClass request = new RequestSetBlockClass();
        request.userID = Singleton<DataManager>.Instance.GetUserID();
        request.hackType = hackType;
        request.where = res;
        // Only for MemoryHack are ntb and res stored on DataManager. coSaveUserData reads ntb
        // after each finished save and, while it is set, calls this overload again with the stored
        // res. So one MemoryHack report is repeated after every later save, while other hack types
        // are sent once.
        if(hackType == eHackType.MemoryHack)
        {
            Singleton<DataManager>.Instance.ntb = true;
            Singleton<DataManager>.Instance.res = res;
        }
        this.SetBlock(caller, request.ToJson());
    }
    #endregion


    /// <summary>
    /// Adds the value exactly as given. Only the three load-server coroutines (GetMainServerURL,
    /// GetServerInfo, GetEventServerInfo) build their forms this way.
    /// </summary>
    void AddNormalField(WWWForm form, string str1, string str2)
    {
        form.AddField(str1, str2);
    }

    /// <summary>
    /// Adds the value after ToZip; every request to DataManager.URL and the community request build
    /// all their fields this way. Replies from those endpoints are read back with ToUnZip, either
    /// on the whole text or, for GetServerTime, on one field through ToData.
    /// </summary>
    void AddField(WWWForm form, string str1, string str2)
    {
        form.AddField(str1, str2.ToZip());
    }

    /// <summary>
    /// Thin wrapper over ToUnZip, used only by coGetServerTime on the ServerTime member after the
    /// outer reply has been parsed as plain JSON.
    /// </summary>
    string ToData(string data)
    {
        return data.ToUnZip();
    }

    /// <summary>
    /// Decides failure by checking, in order, for a non-empty error string, a null text, and (only
    /// when checkReturnData is true) an empty text. Endpoints that deserialize mostly pass true, so
    /// an empty body is reported as ERROR before ToUnZip or JsonReader see it. Endpoints that
    /// forward the raw text mostly pass false, so an empty reply is reported as Success with an
    /// empty string. Example: error empty and a 120-character text returns false and adds 120 to
    /// totalReceivedByte.
    /// </summary>
    bool IsError(WWW www, bool checkReturnData = false)
    {
        if(www.error != null && www.error != string.Empty)
            return true;

        if(www.text == null)
            return true;

        if(checkReturnData == true && www.text == string.Empty)
            return true;

        if (www.text != null)
        {
            totalReceivedByte += www.text.Length;
        }

        return false;
    }

    /// <summary>
    /// Adds CheckMode and Hash, the latter from DeviceManager.signaturesHash via ToString, both
    /// through ToZip. Only coLoadUserData calls this, and it does so before adding Mode.
    /// </summary>
    void AddHashField(WWWForm form)
    {
        AddField(form, "CheckMode" ,string.Empty);
        AddField(form, "Hash", DeviceManager.signaturesHash.ToString());
    }
    #region ByteCount
    /// <summary>
    /// Formats the counter with GetByteUnit. Sent bytes are added as soon as a request starts,
    /// while received characters are added only after a reply passes IsError, so the two totals can
    /// differ for failed requests.
    /// </summary>
    public string GetTotalSentByte()
    {
        return totalSentByte.GetByteUnit();
    }

    public string GetTotalReceivedByte()
    {
        return totalReceivedByte.GetByteUnit();
    }

    /// <summary>
    /// Formats the sum of both counters; with 1000 sent and 500 received, GetByteUnit is called on
    /// 1500.
    /// </summary>
    public string GetTotalByte()
    {
        return (totalSentByte + totalReceivedByte).GetByteUnit();
    }
    #endregion
    #region WWW

    /// <summary>
    /// Returns the cached form for apiType, or null when nothing has been stored for that slot yet.
    /// </summary>
    WWWForm GetPoolingWWWForm(eServerAPIType apiType)
    {
        return wwwForm[(int)(apiType)];
    }

    // POST 방식 WWW객체
    WWW GetWWW(byte[] rawData, string url = "")
    {
        // Counts the body before the request starts, so a request that later fails still adds to
        // totalSentByte. Passing a body makes Unity's WWW send a POST.
        totalSentByte += rawData.Length;
        // Callers pass string.Empty to mean DataManager.URL. The load-server coroutines instead
        // pass DataManager.GetLoadServerURL() here, since the byte[]-first order selects this
        // overload.
        if(url == string.Empty)
            url = DataManager.URL;

        return new WWW(url, rawData);
    } 

    /// <summary>
    /// Same counting, with the URL first; only coSendQuickMessage uses this argument order, for its
    /// community URL.
    /// </summary>
    WWW GetWWW(string URL, byte[] rawData)
    {
        totalSentByte += rawData.Length;
        return new WWW(URL, rawData);
    }
    #endregion

    /// <summary>
    /// Starts the coroutine and returns immediately; like every wrapper below, it keeps no handle,
    /// so the request cannot be stopped or replaced.
    /// </summary>
    void GetNewAppURL (iWWWResult caller)
    {
        StartCoroutine(coGetNewAppURL (caller));
    }

    IEnumerator coGetNewAppURL (iWWWResult caller)
    {
        // The request names only the package and the OS from Util.GetOS. No Server, Slot or UserNo
        // field is added, so nothing here depends on a chosen server slot.
        RequestNewAppURLClass request = new RequestNewAppURLClass ();
        request.package = Global.PACKAGE;
        request.clientOS = Util.GetOS ();

        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetNewAppURL");
        AddField(form, "Data", request.ToJson ());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        // Resumes in a later frame, once the WWW has finished with either a reply or an error.
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetNewAppURL, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.GetNewAppURL, eServerResult.Success, www.text);
        }

        // Only the local reference is cleared. Dispose then releases the finished WWW, after the
        // callback has already received its text string.
        form = null;
        www.Dispose();
        www = null;
    }

    void GetDownloadURL(iWWWResult caller)
    {
        StartCoroutine(coGetDownloadURL(caller));
    }

    /// <summary>
    /// The form holds only Mode. Note that the enum value GetDownloadURL sends the Mode string
    /// GetNewDownloadURL.
    /// </summary>
    IEnumerator coGetDownloadURL(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetNewDownloadURL");

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        // Called without checkReturnData, so an empty reply is reported as Success, and the caller
        // receives the unconverted text either way.
        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetDownloadURL, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.GetDownloadURL, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void CheckConnect(iWWWResult caller, string data)
    {
        StartCoroutine(coCheckConnect(caller, data));
    }

    /// <summary>
    /// Reuses its form from the wwwForm cache instead of building one on every call, subject to the
    /// count check below.
    /// </summary>
    IEnumerator coCheckConnect(iWWWResult caller, string data)
    {
        WWWForm form = GetPoolingWWWForm(eServerAPIType.CheckConnect);
        
        // Rebuilds the form when none is cached or while GetCheckConnectCount() is below 2, and
        // reuses the cached one otherwise. With count 0 or 1, the Data field carries this call's
        // data. Once the count is 2 or more and a form exists, the stored form is posted again,
        // and the current data argument is not sent.
        if(form == null || SingletonMono_Destroyable<SystemPopupManager>.Instance.GetCheckConnectCount() < 2)
        {
            form = new WWWForm();
            AddField(form, "Mode", "CheckConnect");
            AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
            AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
            AddField(form, "Data", data);
            // Storing the fresh form replaces any earlier one, so the cache always holds the most
            // recently built CheckConnect body.
            wwwForm[(int)(eServerAPIType.CheckConnect)] = form;
        }

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        // An empty reply counts as ERROR here, because the success path must have text to decode.
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.CheckConnect, eServerResult.ERROR, www.text);
        }
        else
        {
            // The whole reply text goes through ToUnZip and is deserialized into a
            // CheckConnectClass. If ToUnZip or Deserialize throws, the coroutine ends at this
            // point and the caller receives no OnResult for the request.
            CheckConnectClass ret  = JsonReader.Deserialize<CheckConnectClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.CheckConnect, eServerResult.Success, ret);
        }
        
        // form is not cleared here; the cache entry stays in place for the next CheckConnect.
        www.Dispose();
        www = null;
    }

    void GetServerTime(iWWWResult caller)
    {
        StartCoroutine(coGetServerTime(caller));
    }

    /// <summary>
    /// Caches its form permanently, since the body holds nothing but Mode and never changes.
    /// </summary>
    IEnumerator coGetServerTime(iWWWResult caller)
    {
        WWWForm form = GetPoolingWWWForm(eServerAPIType.GetServerTime);
        
        // Built on the first call only; every later call posts the same stored form and still
        // counts its length in totalSentByte.
        if(form == null)
        {
            form = new WWWForm();
            AddField(form, "Mode", "GetServerTime");
            wwwForm[(int)(eServerAPIType.GetServerTime)] = form;
        }
        
        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetServerTime, eServerResult.ERROR, www.text);
        }
        else
        {
            // The outer reply is parsed with LitJson as plain JSON, without ToUnZip on the whole
            // text. Only its ServerTime member goes through ToData.
            LitJson.JsonData tempData = LitJson.JsonMapper.ToObject(www.text);
            if(tempData.Count > 0)
            {
                // If the parsed object has no members, this branch is skipped and the caller gets
                // no OnResult at all for the request. On success, the data handed back is the
                // decoded ServerTime string, not an object.
                caller.OnResult(eServerAPIType.GetServerTime, eServerResult.Success, ToData(tempData["ServerTime"].ToString()));
            }
        }

        // Clearing the local variable leaves the cached entry in wwwForm untouched, so the next
        // call still reuses it.
        form = null;
        www.Dispose();
        www = null;
    }

    void GetVersion(iWWWResult caller)
    {
        StartCoroutine(coGetVersion(caller));
    }

    IEnumerator coGetVersion(iWWWResult caller)
    {
        // Writes the OS into the global CLIENT_VERSION before any request is made; this side
        // effect stays even if the request fails.
        Global.CLIENT_VERSION.clientOS = Util.GetOS();

        RequestVersionClass request = new RequestVersionClass();
        request.package = Global.PACKAGE;
        // requestScene takes LoadSceneManager's sceneToLoad at the moment the request is built,
        // together with the package, user ID and OS.
        request.requestScene = SingletonMono<LoadSceneManager>.Instance.sceneToLoad;
        request.userID = Singleton<DataManager>.Instance.GetUserID();
        request.clientOS = Util.GetOS();

        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetVersion");
        AddField(form, "Data", request.ToJson());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetVersion, eServerResult.ERROR, www.text);
        }
        else
        {
            // An empty reply was already rejected by IsError(www, true). The decoded text becomes
            // a Sysanex.Version, named in full because the Sysanex namespace is imported.
            Sysanex.Version ret  = JsonReader.Deserialize<Sysanex.Version>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetVersion, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void LoadUserData(iWWWResult caller, string data)
    {
        StartCoroutine(coLoadUserData(caller, data));
    }

    /// <summary>
    /// Loads the saved state for the current server and slot, sending the caller's data as Data.
    /// </summary>
    IEnumerator coLoadUserData(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        // Only this request carries the hash fields, and they come before Mode in the form.
        AddHashField(form);
        AddField(form, "Mode", "LoadUserData");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "Data", data);
        

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.LoadUserData, eServerResult.ERROR, www.text);
        }
        else
        {
            // Returns a SaveDataClass, the same class that coGetUserInfo deserializes into.
            SaveDataClass ret  = JsonReader.Deserialize<SaveDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.LoadUserData, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Handle of the save coroutine that is still waiting, or null when none is. SaveUserData uses
    /// it to stop the earlier save, so at most one save coroutine is waiting at a time.
    /// </summary>
    IEnumerator ieSaveUserData;
	void SaveUserData(iWWWResult caller, string data)
	{
        // Example: saves A and B in quick succession. A's form has already been posted, but its
        // coroutine is stopped at its yield, so A's caller never receives an OnResult. Only B's
        // outcome is reported.
        if(ieSaveUserData != null)
        {
            StopCoroutine(ieSaveUserData);
        }

        // The enumerator is kept before starting it, so a later call has the exact instance to
        // pass to StopCoroutine.
        ieSaveUserData = coSaveUserData(caller, data);
		StartCoroutine(ieSaveUserData);
	}

	/// <summary>
	/// Sends UserNo alongside Server and Slot, with the caller's data as Data.
	/// </summary>
	IEnumerator coSaveUserData(iWWWResult caller, string data)
	{
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SaveUserData");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());       
        AddField(form, "Data", data);

		byte[] rawData = form.data;

		WWW www = GetWWW(rawData, string.Empty);
		yield return www;

        if(IsError(www))
        {
            // Exact string comparison: only an error text of exactly "404 Not Found" becomes
            // NotFound. Any other HTTP or network error is reported as ERROR.
            if(www.error == "404 Not Found")
            {
                caller.OnResult(eServerAPIType.SaveUserData, eServerResult.NotFound, www.text);
            }
            else
            {
                caller.OnResult(eServerAPIType.SaveUserData, eServerResult.ERROR, www.text);
            }
        }
        else
        {
            // Success carries the raw reply text, and an empty body also counts as Success here.
            caller.OnResult(eServerAPIType.SaveUserData, eServerResult.Success, www.text);
        }

        form = null;
		www.Dispose();
		www = null;
        // Cleared once this save has reported, so the next SaveUserData finds nothing to stop.
        ieSaveUserData  = null;


        // Runs after success and after failure alike. While the MemoryHack flag stays set, each
        // finished save sends another SetBlock report with this object as caller, and that
        // report's result goes to the empty OnResult below.
        if(Singleton<DataManager>.Instance.ntb)
            CallServerAPI(this, eServerAPIType.SetBlock, Sysanex.eHackType.MemoryHack, Singleton<DataManager>.Instance.res);
	}

    void SearchPvP(iWWWResult caller, string data)
    {
        StartCoroutine(coSearchPvP(caller,data));
    }

    /// <summary>
    /// Sends the caller's search data along with the identity fields, and returns a
    /// SearchPvPResultClass.
    /// </summary>
    IEnumerator coSearchPvP(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SearchPvP");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SearchPvP, eServerResult.ERROR, www.text);
        }
        else
        {
            // IsError is called without checkReturnData here, so an empty body is passed into
            // ToUnZip and Deserialize rather than being reported as ERROR.
            SearchPvPResultClass ret  = JsonReader.Deserialize<SearchPvPResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.SearchPvP, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SearchGuildBattle(iWWWResult caller, string data)
    {
        StartCoroutine(coSearchGuildBattle(caller,data));
    }

    /// <summary>
    /// Guild-battle counterpart of SearchPvP, with the same identity fields and the same Data
    /// handling.
    /// </summary>
    IEnumerator coSearchGuildBattle(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SearchGuildBattle");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SearchGuildBattle, eServerResult.ERROR, www.text);
        }
        else
        {
            // As with SearchPvP, an empty reply is not rejected before decoding; the result is a
            // Sysanex.SearchGuildBattleResultClass.
            Sysanex.SearchGuildBattleResultClass ret  = JsonReader.Deserialize<Sysanex.SearchGuildBattleResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.SearchGuildBattle, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SendPvPWin(iWWWResult caller, string data)
    {
        StartCoroutine(coSendPvPWin(caller, data));
    }

    /// <summary>
    /// Reports a PvP win described by the caller's data. The reply is never deserialized, so the
    /// caller interprets the text.
    /// </summary>
    IEnumerator coSendPvPWin(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SendPvPWin");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SendPvPWin, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SendPvPWin, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SendGuildBattleWin(iWWWResult caller, string data)
    {
        StartCoroutine(coSendGuildBattleWin(caller, data));
    }

    /// <summary>
    /// Guild-battle counterpart of SendPvPWin with the same single-pass flow and a raw-text result.
    /// </summary>
    IEnumerator coSendGuildBattleWin(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SendGuildBattleWin");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SendGuildBattleWin, eServerResult.ERROR, www.text);
        }
        else
        {
            // The raw reply text is passed on unchanged; an empty body counts as Success.
            caller.OnResult(eServerAPIType.SendGuildBattleWin, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Follows the same single-coroutine scheme as ieSaveUserData. A new RankingList call stops the
    /// previous one's wait, so only the latest query reaches its caller.
    /// </summary>
    IEnumerator ieRankingList;
	void RankingList(iWWWResult caller, string data)
	{
        // The earlier query's request has already been posted; stopping it only drops its
        // callback.
        if(ieRankingList != null)
        {
            StopCoroutine(ieRankingList);
        }

        ieRankingList = coRankingList(caller, data);
		StartCoroutine(ieRankingList);
	}

	/// <summary>
	/// Sends the caller's data (the ranking query) with the identity fields.
	/// </summary>
	IEnumerator coRankingList(iWWWResult caller, string data)
	{
		WWWForm form = new WWWForm();
		AddField(form, "Mode", "RankingList");
		AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
		AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
		AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
		AddField(form, "Data", data);

		byte[] rawData = form.data;

		WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        // An empty reply is an ERROR. Otherwise the result is a Sysanex.RankingDataClass.
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RankingList, eServerResult.ERROR, www.text);
        }
        else
        {
            Sysanex.RankingDataClass ret  = JsonReader.Deserialize<Sysanex.RankingDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RankingList, eServerResult.Success, ret);
        }

        form = null;
		www.Dispose();
		www = null;
        ieRankingList  = null;
	}

    /// <summary>
    /// Separate handle from ieRankingList, so guild and player ranking queries never stop each
    /// other.
    /// </summary>
    IEnumerator ieGuildRankingList;
    void GuildRankingList(iWWWResult caller, string data)
    {
        if(ieGuildRankingList != null)
        {
            StopCoroutine(ieGuildRankingList);
        }

        ieGuildRankingList = coGuildRankingList(caller, data);
        StartCoroutine(ieGuildRankingList);
    }

    /// <summary>
    /// Same flow as coRankingList. The result is a Sysanex.GuildRankingDataClass, and the handle is
    /// cleared once it has reported.
    /// </summary>
    IEnumerator coGuildRankingList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GuildRankingList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GuildRankingList, eServerResult.ERROR, www.text);
        }
        else
        {
            Sysanex.GuildRankingDataClass ret  = JsonReader.Deserialize<Sysanex.GuildRankingDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GuildRankingList, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
        ieGuildRankingList  = null;
    }

    void GetUserInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coGetUserInfo(caller, data));
    }

    /// <summary>
    /// Sends the caller's data with the identity fields. Unlike LoadUserData, it adds no hash
    /// fields.
    /// </summary>
    IEnumerator coGetUserInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetUserInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetUserInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into SaveDataClass, the same type that LoadUserData returns.
            SaveDataClass ret  = JsonReader.Deserialize<SaveDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetUserInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Not in either dispatch switch. It is reached only through the four-argument CallServerAPI,
    /// and data is the RequestSetBlockClass JSON built there.
    /// </summary>
    void SetBlock(iWWWResult caller, string data)
    {
        StartCoroutine(coSetBlock(caller, data));
    }
    
    IEnumerator coSetBlock(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SetBlock");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        // Built with new WWW directly rather than GetWWW, so this body is not added to
        // totalSentByte. A reply that passes IsError still adds to totalReceivedByte.
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SetBlock, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SetBlock, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetPvPInfo(iWWWResult caller)
    {
        StartCoroutine(coGetPvPInfo(caller));
    }

    /// <summary>
    /// Takes no payload; the identity fields alone select whose PvP information is returned.
    /// </summary>
    IEnumerator coGetPvPInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetPvPInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        // Posts to DataManager.URL directly, so, like SetBlock, it skips the sent-byte counter.
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetPvPInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // After an empty reply is rejected, the text is decoded into PvPInfoClass.
            PvPInfoClass ret  = JsonReader.Deserialize<PvPInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetPvPInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetGuildBattleInfo(iWWWResult caller)
    {
        StartCoroutine(coGetGuildBattleInfo(caller));
    }

    /// <summary>
    /// Guild-battle counterpart of GetPvPInfo, likewise posted without going through GetWWW.
    /// </summary>
    IEnumerator coGetGuildBattleInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetGuildBattleInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetGuildBattleInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildBattleInfoClass; an empty reply was already reported as ERROR.
            GuildBattleInfoClass ret  = JsonReader.Deserialize<GuildBattleInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetGuildBattleInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetMyPvPInfo(iWWWResult caller)
    {
        StartCoroutine(coGetMyPvPInfo(caller));
    }

    /// <summary>
    /// Identity fields only; the request is posted directly with new WWW, so it is not counted as
    /// sent.
    /// </summary>
    IEnumerator coGetMyPvPInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetMyPvPInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetMyPvPInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into MyPvPInfoClass.
            MyPvPInfoClass ret  = JsonReader.Deserialize<MyPvPInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetMyPvPInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetRefreshMyPvPInfo(iWWWResult caller)
    {
        StartCoroutine(coGetRefreshMyPvPInfo(caller));
    }

    /// <summary>
    /// Same request shape as GetMyPvPInfo under a different Mode; both return MyPvPInfoClass, so a
    /// shared caller can tell them apart only by apiType.
    /// </summary>
    IEnumerator coGetRefreshMyPvPInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetRefreshMyPvPInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetRefreshMyPvPInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // The same result class is used as for GetMyPvPInfo, but it is reported under
            // GetRefreshMyPvPInfo.
            MyPvPInfoClass ret  = JsonReader.Deserialize<MyPvPInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetRefreshMyPvPInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void BattleLogList(iWWWResult caller, string data)
    {
        StartCoroutine(coBattleLogList(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data with the identity fields. Posting with new WWW keeps the body out of
    /// totalSentByte.
    /// </summary>
    IEnumerator coBattleLogList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "BattleLogList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        // Built without GetWWW, as are every request from SetBlock through SetSendDailyPackage and
        // RequestOtherStageUserClearStageUpdate.
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.BattleLogList, eServerResult.ERROR, www.text);
        }
        else
        {
            BattleLogDataClass ret  = JsonReader.Deserialize<BattleLogDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.BattleLogList, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void GuildBattleLogList(iWWWResult caller, string data)
    {
        StartCoroutine(coGuildBattleLogList(caller, data));
    }
    
    /// <summary>
    /// Guild version of BattleLogList with the same direct posting and the same data handling.
    /// </summary>
    IEnumerator coGuildBattleLogList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GuildBattleLogList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GuildBattleLogList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into Sysanex.GuildBattleLogDataClass after rejecting an empty body.
            Sysanex.GuildBattleLogDataClass ret  = JsonReader.Deserialize<Sysanex.GuildBattleLogDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GuildBattleLogList, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void VertifyBilling(iWWWResult caller, string data)
    {
        StartCoroutine(coVertifyBilling(caller, data));
    }

    /// <summary>
    /// Sends the caller's billing data with the identity fields, through GetWWW so the body is
    /// counted.
    /// </summary>
    IEnumerator coVertifyBilling(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();        
        AddField(form, "Mode", "VertifyBilling");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);        
        yield return www;

        // Logs the reply text before the error check, so the log line appears for failed requests
        // as well as successful ones.
        Debug.Log("s:" + www.text);

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.VertifyBilling, eServerResult.ERROR, www.text);
        }
        else
        {
            // A successful reply is decoded into RequestBillingClass and handed to the caller as
            // the verification result.
            RequestBillingClass ret  = JsonReader.Deserialize<RequestBillingClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.VertifyBilling, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetPvPRewardInfo(iWWWResult caller)
    {
        StartCoroutine(coGetPvPRewardInfo(caller));
    }

    IEnumerator coGetPvPRewardInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetPvPRewardInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetPvPRewardInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into PvPRewardInfoClass; an empty body is an ERROR.
            PvPRewardInfoClass ret  = JsonReader.Deserialize<PvPRewardInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetPvPRewardInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetGuildBattleRewardInfo(iWWWResult caller)
    {
        StartCoroutine(coGetGuildBattleRewardInfo(caller));
    }

    /// <summary>
    /// Guild-battle counterpart of GetPvPRewardInfo, also posted without GetWWW.
    /// </summary>
    IEnumerator coGetGuildBattleRewardInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetGuildBattleRewardInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetGuildBattleRewardInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into Sysanex.GuildBattleRewardInfoClass.
            Sysanex.GuildBattleRewardInfoClass ret  = JsonReader.Deserialize<Sysanex.GuildBattleRewardInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetGuildBattleRewardInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }
#region Delete
    void DeleteMail(iWWWResult caller)
    {
        StartCoroutine(coDeleteMail(caller));
    }

    /// <summary>
    /// No Data field is sent, so the form holds nothing beyond Mode and the identity fields.
    /// </summary>
    IEnumerator coDeleteMail(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "DeleteMail");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        // Called without checkReturnData, so an empty reply is Success, and the text is forwarded
        // raw.
        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.DeleteMail, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.DeleteMail, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }
#endregion

    void GetEventList(iWWWResult caller)
    {
        StartCoroutine(coGetEventList(caller));
    }

    IEnumerator coGetEventList(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetEventList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetEventList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into EventDataClass after rejecting an empty body.
            EventDataClass ret  = JsonReader.Deserialize<EventDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetEventList, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SetSendDailyPackage(iWWWResult caller, string data)
    {
        StartCoroutine(coSetSendDailyPackage(caller, data));
    }

    /// <summary>
    /// Sends the caller's data, posted directly, so it is not counted in totalSentByte.
    /// </summary>
    IEnumerator coSetSendDailyPackage(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SetSendDailyPackage");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);        

        byte[] rawData = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.SetSendDailyPackage, eServerResult.ERROR, www.text);
        }
        else
        {
            // Unlike most write-style calls, this one requires a non-empty reply and decodes it
            // into SetSendDailyPackageInfo.
            SetSendDailyPackageInfo ret  = JsonReader.Deserialize<SetSendDailyPackageInfo>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.SetSendDailyPackage, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SendEventInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coSendEventInfo(caller, data));
    }

    /// <summary>
    /// Sends the caller's data through GetWWW and forwards the raw reply text; an empty reply is
    /// Success.
    /// </summary>
    IEnumerator coSendEventInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SendEventInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SendEventInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SendEventInfo, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SendContact(iWWWResult caller, string data)
    {
        StartCoroutine(coSendContact(caller, data));
    }

    /// <summary>
    /// Same shape as SendEventInfo under the SendContact Mode, with a raw-text result.
    /// </summary>
    IEnumerator coSendContact(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SendContact");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SendContact, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SendContact, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetAccountList(iWWWResult caller, string data)
    {
        StartCoroutine(coGetAccountList(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coGetAccountList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetAccountList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);        

        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetAccountList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into AccountListClass. This request posts to DataManager.URL, unlike
            // GetServerAccountList, which sends only UserID and Mode.
            AccountListClass ret  = JsonReader.Deserialize<AccountListClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetAccountList, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void ChangeDevice(iWWWResult caller, string data)
    {
        StartCoroutine(coChangeDevice(caller, data));
    }

    /// <summary>
    /// Sends the caller's data. The reply is forwarded raw, with an empty body treated as Success.
    /// </summary>
    IEnumerator coChangeDevice(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "ChangeDevice");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);        

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.ChangeDevice, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.ChangeDevice, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void DoRespect(iWWWResult caller, string data)
    {
        StartCoroutine(coDoRespect(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and forwards the raw reply; no decoding happens here.
    /// </summary>
    IEnumerator coDoRespect(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "DoRespect");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);        

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.DoRespect, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.DoRespect, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetRespectLog(iWWWResult caller)
    {
        StartCoroutine(coGetRespectLog(caller));
    }

    /// <summary>
    /// Identity fields only. An empty reply is an ERROR, since the result must be decoded.
    /// </summary>
    IEnumerator coGetRespectLog(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetRespectLog");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetRespectLog, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into RespectLogClass.
            RespectLogClass ret  = JsonReader.Deserialize<RespectLogClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetRespectLog, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void AdLog(iWWWResult caller)
    {
        StartCoroutine(coAdLog(caller));
    }

    /// <summary>
    /// Identity fields only, with no Data field. The reply is forwarded raw, and an empty body
    /// counts as Success.
    /// </summary>
    IEnumerator coAdLog(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "AdLog");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.AdLog, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.AdLog, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestResetOtherStageUser(iWWWResult caller)
    {
        StartCoroutine(coRequestResetOtherStageUser(caller));
    }

    /// <summary>
    /// Identity fields only. It returns the same ArmyUserDataClass as RequestOtherStageUser, so the
    /// caller distinguishes the two by apiType.
    /// </summary>
    IEnumerator coRequestResetOtherStageUser(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestResetOtherStageUser");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestResetOtherStageUser, eServerResult.ERROR, www.text);
        }
        else
        {
            // An empty reply was already rejected as ERROR before this decode.
            ArmyUserDataClass ret  = JsonReader.Deserialize<ArmyUserDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestResetOtherStageUser, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestOtherStageUser(iWWWResult caller)
    {
        StartCoroutine(coRequestOtherStageUser(caller));
    }

    /// <summary>
    /// Identity fields only; the reply must be non-empty.
    /// </summary>
    IEnumerator coRequestOtherStageUser(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestOtherStageUser");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestOtherStageUser, eServerResult.ERROR, www.text);
        }
        else
        {
            ArmyUserDataClass ret  = JsonReader.Deserialize<ArmyUserDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestOtherStageUser, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    
    void RequestOtherStageUserUpdate(iWWWResult caller)
    {
        StartCoroutine(coRequestOtherStageUserUpdate(caller));
    }
    
    /// <summary>
    /// Identity fields only. It returns ArmyUserUpdateDataClass rather than the ArmyUserDataClass
    /// of the two calls above.
    /// </summary>
    IEnumerator coRequestOtherStageUserUpdate(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestOtherStageUserUpdate");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestOtherStageUserUpdate, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes after IsError(www, true) has rejected an empty body.
            ArmyUserUpdateDataClass ret  = JsonReader.Deserialize<ArmyUserUpdateDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestOtherStageUserUpdate, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    #region 시즌베스트
    void RequestSeasonBestUser(iWWWResult caller)
    {
        StartCoroutine(coRequestSeasonBestUser(caller));
    }
    
    /// <summary>
    /// Identity fields only; the reply is decoded into SeasonBestUserClass.
    /// </summary>
    IEnumerator coRequestSeasonBestUser(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestSeasonBestUser");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestSeasonBestUser, eServerResult.ERROR, www.text);
        }
        else
        {
            SeasonBestUserClass ret  = JsonReader.Deserialize<SeasonBestUserClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestSeasonBestUser, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestOtherStageUserClearStageUpdate(iWWWResult caller , string data)
    {
        StartCoroutine(coRequestOtherStageUserClearStageUpdate(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and forwards the raw reply.
    /// </summary>
    IEnumerator coRequestOtherStageUserClearStageUpdate(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestOtherStageUserClearStageUpdate");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);        
        
        byte[] rawData = form.data;
        
        // Posted directly with new WWW, so the body is not counted as sent; an empty reply is
        // Success.
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        
        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.RequestOtherStageUserClearStageUpdate, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestOtherStageUserClearStageUpdate, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestStageProgress(iWWWResult caller)
    {
        StartCoroutine(coRequestStageProgress(caller));
    }

    /// <summary>
    /// Builds its own payload instead of taking one from the caller.
    /// </summary>
    IEnumerator coRequestStageProgress(iWWWResult caller)
    {
        RequestStageProgressClass request = new RequestStageProgressClass();
        request.userID = Singleton<DataManager>.Instance.GetUserID();
        // The stage comes from userData.GetCurrentStageLevel() at the moment the request is built,
        // paired with the user ID.
        request.stage = Singleton<DataManager>.Instance.userData.GetCurrentStageLevel();
        
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestStageProgress");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", request.ToJson());

        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestStageProgress, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into SeasonBestUserClass, the same type as RequestSeasonBestUser, and
            // reports it under RequestStageProgress.
            SeasonBestUserClass ret  = JsonReader.Deserialize<SeasonBestUserClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestStageProgress, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }
    #endregion

    void RequestWorldMapBattleFriendList(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestWorldMapBattleFriendList(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestWorldMapBattleFriendList(iWWWResult caller , string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestWorldMapBattleFriendList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestWorldMapBattleFriendList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into WorldMapBattleFriendListClass.
            WorldMapBattleFriendListClass ret  = JsonReader.Deserialize<WorldMapBattleFriendListClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestWorldMapBattleFriendList, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    
    void RequestCoupon(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestCoupon(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data (the coupon request) and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestCoupon(iWWWResult caller , string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestCoupon");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestCoupon, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into CouponResultClass, so the caller gets a parsed result rather than text.
            CouponResultClass ret  = JsonReader.Deserialize<CouponResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestCoupon, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }
    #region 

    void GetServerAccountList(iWWWResult caller)
    {
        StartCoroutine(coGetServerAccountList(caller));
    }

    /// <summary>
    /// Carries no Server, Slot or UserNo; the account list is keyed only by the UserID string,
    /// which still goes through ToZip.
    /// </summary>
    IEnumerator coGetServerAccountList(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetServerAccountList");
        // Uses GetUserID, the string ID, rather than the numeric GetUserNo used by most other
        // requests.
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.GetServerAccountList, eServerResult.ERROR, www.text);
        }
        else
        {
            ServerAccountListClass ret  = JsonReader.Deserialize<ServerAccountListClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.GetServerAccountList, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void GetMainServerURL(iWWWResult caller)
    {
        StartCoroutine(coGetMainServerURL(caller));
    }

    /// <summary>
    /// Posts to the load server and is the only request here without a Mode field.
    /// </summary>
    IEnumerator coGetMainServerURL(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        // PlayerPrefs.GetInt returns 0 when the MainServer key was never saved, so a fresh install
        // sends 0. Both fields skip ToZip.
        AddNormalField(form, "MainServer", PlayerPrefs.GetInt("MainServer").ToString());
        // With TEST_MODE on, the literal user ID test is sent; otherwise an empty value is sent.
        if(DataManager.TEST_MODE)
        {
            AddNormalField(form, "UserID", "test");
        }
        else
        {
            AddNormalField(form, "UserID", string.Empty);
        }

        byte[] rawData = form.data;

        // The byte[]-first GetWWW overload is used with an explicit URL, so the body is counted
        // even though it does not go to DataManager.URL.
        WWW www = GetWWW(rawData, DataManager.GetLoadServerURL());
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetMainServerURL, eServerResult.ERROR, www.text);
        }
        else
        {
            // The raw reply text goes to the caller, which does any parsing itself.
            caller.OnResult(eServerAPIType.GetMainServerURL, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    #endregion

    void GetServerInfo(iWWWResult caller)
    {
        StartCoroutine(coGetServerInfo(caller));
    }

    /// <summary>
    /// Sends only the Mode field, unencoded, to the load server.
    /// </summary>
    IEnumerator coGetServerInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        // AddNormalField is used because this endpoint is on the load server; the fields bound for
        // DataManager.URL go through ToZip instead.
        AddNormalField(form, "Mode", "GetServerInfo");

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, DataManager.GetLoadServerURL());
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetServerInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.GetServerInfo, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    void GetEventServerInfo(iWWWResult caller)
    {
        StartCoroutine(coGetEventServerInfo(caller));
    }

    /// <summary>
    /// Same shape as GetServerInfo with a different Mode, and also sent to the load server.
    /// </summary>
    IEnumerator coGetEventServerInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        // Only the unencoded Mode field is sent; the raw reply is forwarded, and an empty body
        // counts as Success.
        AddNormalField(form, "Mode", "GetEventServerInfo");

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, DataManager.GetLoadServerURL());
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.GetEventServerInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.GetEventServerInfo, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SetGetAttendanceReward(iWWWResult caller)
    {
        StartCoroutine(coSetGetAttendanceReward(caller));
    }

    /// <summary>
    /// Identity fields plus Mode, with no Data. The reply is forwarded raw, and an empty body is
    /// Success.
    /// </summary>
    IEnumerator coSetGetAttendanceReward(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        // Mode is appended after the identity fields here, whereas the other endpoints add it
        // first.
        AddField(form, "Mode", "SetGetAttendanceReward");

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SetGetAttendanceReward, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SetGetAttendanceReward, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SendQuickMessage(iWWWResult caller, string data)
    {
        StartCoroutine(coSendQuickMessage(caller, data));
    }

    /// <summary>
    /// Sends a free-text message to a community endpoint rather than the game API.
    /// </summary>
    IEnumerator coSendQuickMessage(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Mode", "QuickMessage");
        // Language comes from Community.GetSavedActiveLanguage(), and the message text is sent as
        // Message instead of Data. No Server or Slot field is included.
        AddField(form, "Language", Community.GetSavedActiveLanguage());
        AddField(form, "Message", data);

        byte[] rawData = form.data;

        // Builds the URL from DataManager.DEFAULT_SERVER_URL plus a fixed page path, so this
        // request goes to a different URL than every other API call.
        string url = string.Format("{0}/Community3/Write.aspx", DataManager.DEFAULT_SERVER_URL);

        WWW www = GetWWW(url, rawData);
        yield return www;

        if(IsError(www))
        {
            caller.OnResult(eServerAPIType.SendQuickMessage, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SendQuickMessage, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildList(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildList(caller, data));
    }

    /// <summary>
    /// Turns the caller's string into a structured query before sending.
    /// </summary>
    IEnumerator coRequestGuildList(iWWWResult caller, string data)
    {
        RequestGuildListClass request = new RequestGuildListClass();
        // The caller's string becomes the search field of a RequestGuildListClass, paired with the
        // current Locale support language. The JSON of that object, not the raw string, is what is
        // sent as Data.
        request.search = data;
        request.language = Singleton<Locale>.Instance.GetCurrentSupportLanguage();

        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        // This request carries UserID as well as UserNo.
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "Data", request.ToJson());


        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildList, eServerResult.ERROR, www.text);
        }
        else
        {
            GuildListDataClass ret  = JsonReader.Deserialize<GuildListDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildList, eServerResult.Success, ret);
        }
        form = null;
        www.Dispose();
        www = null;
    }

    void CreateGuild(iWWWResult caller, string data)
    {
        StartCoroutine(coCreateGuild(caller, data));
    }

    /// <summary>
    /// Sends the caller's data with the identity fields and forwards the raw reply.
    /// </summary>
    IEnumerator coCreateGuild(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "CreateGuild");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        // Spelling out false is the same as the default: an empty reply is Success and is
        // delivered as an empty string.
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.CreateGuild, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.CreateGuild, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    
    void ChangeGuild(iWWWResult caller, string data)
    {
        StartCoroutine(coChangeGuild(caller, data));
    }
    
    /// <summary>
    /// Same flow as CreateGuild under the ChangeGuild Mode, with a raw-text result and no
    /// empty-reply check.
    /// </summary>
    IEnumerator coChangeGuild(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "ChangeGuild");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.ChangeGuild, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.ChangeGuild, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildJoin(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildJoin(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildJoin(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildJoin");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;


        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildJoin, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into RequestGuildJoinResultClass, so the caller gets a parsed outcome rather
            // than text.
            RequestGuildJoinResultClass ret  = JsonReader.Deserialize<RequestGuildJoinResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildJoin, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    
    void RequestGuildArmy(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildArmy(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildArmy(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildArmy");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);       

        byte[] rawData = form.data;

        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildArmy, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildArmyInfoClass.
            GuildArmyInfoClass ret  = JsonReader.Deserialize<GuildArmyInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildArmy, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildRequestJoinDecision(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildRequestJoinDecision(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildRequestJoinDecision(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildRequestJoinDecision");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildRequestJoinDecision, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into RequestGuildRequestJoinDecisionResultClass.
            RequestGuildRequestJoinDecisionResultClass ret  = JsonReader.Deserialize<RequestGuildRequestJoinDecisionResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildRequestJoinDecision, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildChatList(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildChatList(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildChatList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildChatList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildChatList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildChatListClass.
            GuildChatListClass ret  = JsonReader.Deserialize<GuildChatListClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildChatList, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildChatSend(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildChatSend(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data; the reply is not decoded.
    /// </summary>
    IEnumerator coRequestGuildChatSend(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildChatSend");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        // An empty reply is accepted as Success, and the caller receives the raw text.
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestGuildChatSend, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestGuildChatSend, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildInfo(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);       
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into UserGuildInfo.
            UserGuildInfo ret  = JsonReader.Deserialize<UserGuildInfo>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildInfo, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void ConsumeGuildBattleTicket(iWWWResult caller)
    {
        StartCoroutine(coConsumeGuildBattleTicket(caller));
    }
    
    /// <summary>
    /// Identity fields only, with no Data field.
    /// </summary>
    IEnumerator coConsumeGuildBattleTicket(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "ConsumeGuildBattleTicket");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        // An empty reply counts as Success, and the raw text is forwarded.
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.ConsumeGuildBattleTicket, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.ConsumeGuildBattleTicket, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildBattleActivityLog (iWWWResult caller, string data)
    {
        StartCoroutine (coRequestGuildBattleActivityLog (caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildBattleActivityLog(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildBattleActivityLog");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;     
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildBattleActivityLog, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildBattleActivityLogDataClass.
            GuildBattleActivityLogDataClass ret  = JsonReader.Deserialize<GuildBattleActivityLogDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildBattleActivityLog, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestSetGuildBattleEliteSquad (iWWWResult caller, string data)
    {
        StartCoroutine (coRequestSetGuildBattleEliteSquad (caller, data));
    }
        
    /// <summary>
    /// Sends the caller's data and forwards the raw reply.
    /// </summary>
    IEnumerator coRequestSetGuildBattleEliteSquad(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestSetGuildBattleEliteSquad");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;       
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        // No empty-reply check; an empty body reaches the caller as Success.
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestSetGuildBattleEliteSquad, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestSetGuildBattleEliteSquad, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildMemberFormation(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildMemberFormation(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildMemberFormation(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildMemberFormation");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;


        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildMemberFormation, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildMemberFormationInfoClass.
            GuildMemberFormationInfoClass ret  = JsonReader.Deserialize<GuildMemberFormationInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildMemberFormation, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestLeaveGuild(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestLeaveGuild(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data. The raw reply is forwarded, and an empty body is Success.
    /// </summary>
    IEnumerator coRequestLeaveGuild(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestLeaveGuild");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);       
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestLeaveGuild, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestLeaveGuild, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestSetGuildMaster(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestSetGuildMaster(caller, data));
    }
    
    /// <summary>
    /// Same raw-text flow as RequestLeaveGuild under the RequestSetGuildMaster Mode.
    /// </summary>
    IEnumerator coRequestSetGuildMaster(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestSetGuildMaster");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);       
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestSetGuildMaster, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestSetGuildMaster, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildRequestJoinList(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildRequestJoinList(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildRequestJoinList(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildRequestJoinList");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);       
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildRequestJoinList, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildRequestJoinListClass.
            GuildRequestJoinListClass ret  = JsonReader.Deserialize<GuildRequestJoinListClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildRequestJoinList, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildExperienceLog(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildExperienceLog(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildExperienceLog(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildExperienceLog");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildExperienceLog, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildExperienceLogDataClass.
            GuildExperienceLogDataClass ret  = JsonReader.Deserialize<GuildExperienceLogDataClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildExperienceLog, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestChangeRepresentationHero(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestChangeRepresentationHero(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and forwards the raw reply without an empty-reply check.
    /// </summary>
    IEnumerator coRequestChangeRepresentationHero(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestChangeRepresentationHero");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestChangeRepresentationHero, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestChangeRepresentationHero, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildResearchInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildResearchInfo(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildResearchInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildResearchInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildResearchInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into UserGuildResearchInfoClass.
            UserGuildResearchInfoClass ret  = JsonReader.Deserialize<UserGuildResearchInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildResearchInfo, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildResearchLevelUp(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildResearchLevelUp(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildResearchLevelUp(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildResearchLevelUp");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildResearchLevelUp, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildResearchLevelUpResultClass.
            GuildResearchLevelUpResultClass ret  = JsonReader.Deserialize<GuildResearchLevelUpResultClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildResearchLevelUp, eServerResult.Success, ret);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildResearchAbort(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildResearchAbort(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and forwards the raw reply; an empty body counts as Success.
    /// </summary>
    IEnumerator coRequestGuildResearchAbort(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildResearchAbort");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestGuildResearchAbort, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestGuildResearchAbort, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGuildDetailInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildDetailInfo(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildDetailInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildDetailInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildDetailInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildDetailInfoClass.
            GuildDetailInfoClass ret  = JsonReader.Deserialize<GuildDetailInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildDetailInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void SaveGuildDefaultBattlePosition(iWWWResult caller, string data)
    {
        StartCoroutine(coSaveGuildDefaultBattlePosition(caller, data));
    }
    
    /// <summary>
    /// Sends the caller's data and forwards the raw reply.
    /// </summary>
    IEnumerator coSaveGuildDefaultBattlePosition(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SaveGuildDefaultBattlePosition");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        // The UserNo field carries the guild number read through userData.userGuildData.guildInfo.
        // If any link in that chain is null, a NullReferenceException is thrown while the form is
        // built, so no request is sent and no OnResult follows.
        AddField(form, "UserNo", Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo.ToString());
        AddField(form, "Data", data);
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.SaveGuildDefaultBattlePosition, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SaveGuildDefaultBattlePosition, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void SaveGuildBattlePosition (iWWWResult caller, string data)
    {
        StartCoroutine (coSaveGuildBattlePosition (caller, data));
    }

    /// <summary>
    /// Unlike SaveGuildDefaultBattlePosition, this request sends the player's own UserNo. The raw
    /// reply is forwarded.
    /// </summary>
    IEnumerator coSaveGuildBattlePosition(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SaveGuildBattlePosition");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;

        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.SaveGuildBattlePosition, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.SaveGuildBattlePosition, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    void CheckDoGuildBattle(iWWWResult caller)
    {
        StartCoroutine(coCheckDoGuildBattle(caller));
    }

    /// <summary>
    /// Identity fields only. The raw reply is forwarded, and an empty body counts as Success.
    /// </summary>
    IEnumerator coCheckDoGuildBattle(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "CheckDoGuildBattle");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.CheckDoGuildBattle, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.CheckDoGuildBattle, eServerResult.Success, www.text);
        }

        form = null;
        www.Dispose();
        www = null;
    }
    
    void RequestGuildCurrentBattleInfo(iWWWResult caller, string data)
    {
        StartCoroutine(coRequestGuildCurrentBattleInfo(caller, data));
    }

    /// <summary>
    /// Sends the caller's data and requires a non-empty reply.
    /// </summary>
    IEnumerator coRequestGuildCurrentBattleInfo(iWWWResult caller, string data)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildCurrentBattleInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        AddField(form, "UserNo", Singleton<DataManager>.Instance.GetUserNo().ToString());
        AddField(form, "Data", data);

        byte[] rawData = form.data;
            
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildCurrentBattleInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            // Decodes into GuildCurrentBattleInfoClass.
            GuildCurrentBattleInfoClass ret  = JsonReader.Deserialize<GuildCurrentBattleInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildCurrentBattleInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;

    }


    void RequestGuildAttendanceInfo(iWWWResult caller)
    {
        StartCoroutine(coRequestGuildAttendanceInfo(caller));
    }

    /// <summary>
    /// Takes no payload; the guild number alone selects the attendance data.
    /// </summary>
    IEnumerator coRequestGuildAttendanceInfo(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGuildAttendanceInfo");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        // As in SaveGuildDefaultBattlePosition, UserNo is filled with the guild number from
        // userData.userGuildData.guildInfo, so a missing guild chain stops the request before it
        // is sent.
        AddField(form, "UserNo", Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo.ToString());

        byte[] rawData = form.data;

        WWW www = GetWWW(rawData, string.Empty);
        yield return www;

        if(IsError(www, true))
        {
            caller.OnResult(eServerAPIType.RequestGuildAttendanceInfo, eServerResult.ERROR, www.text);
        }
        else
        {
            GuildAttendanceInfoClass ret  = JsonReader.Deserialize<GuildAttendanceInfoClass>(www.text.ToUnZip());
            caller.OnResult(eServerAPIType.RequestGuildAttendanceInfo, eServerResult.Success, ret);
        }

        form = null;
        www.Dispose();
        www = null;
    }

    void RequestGetAttendanceReward(iWWWResult caller)
    {
        StartCoroutine(coRequestGetAttendanceReward(caller));
    }
    
    /// <summary>
    /// Identity fields only. The raw reply is forwarded, and an empty body is Success.
    /// </summary>
    IEnumerator coRequestGetAttendanceReward(iWWWResult caller)
    {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGetAttendanceReward");
        AddField(form, "Server", Singleton<DataManager>.Instance.GetServer().ToString());
        AddField(form, "Slot", Singleton<DataManager>.Instance.GetSlot().ToString());
        // UserNo comes from userData.GetUserNo() instead of the DataManager.GetUserNo() used by
        // the other requests.
        AddField(form, "UserNo", Singleton<DataManager>.Instance.userData.GetUserNo().ToString());
        
        byte[] rawData = form.data;
        
        WWW www = GetWWW(rawData, string.Empty);
        yield return www;
        
        if(IsError(www, false))
        {
            caller.OnResult(eServerAPIType.RequestGetAttendanceReward, eServerResult.ERROR, www.text);
        }
        else
        {
            caller.OnResult(eServerAPIType.RequestGetAttendanceReward, eServerResult.Success, www.text);
        }
        
        form = null;
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Receives only the SetBlock reports this manager sends as its own caller after a save. The
    /// body is empty, so those results are discarded.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
    }
}
