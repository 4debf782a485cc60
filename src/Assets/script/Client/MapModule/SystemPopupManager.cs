/*
 * Polls the game server with a connection check every 10 seconds and turns each reply into a
 * system popup, a standby-queue popup, mail, time sync or an attendance prompt. Update drives the
 * timer, CheckConnect sends the request, and OnResult handles the reply. The static isShow flag
 * and finishCheck tie these together: while a popup is open, polling stops and Show refuses to
 * stack another. Init must run before the first timed check, because canSendCheckConnect starts
 * false. Close restores the camera event mask that Show saved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sysanex;

public class SystemPopupManager : SingletonMono_Destroyable<SystemPopupManager>, iWWWResult, iMessageBox
{
    const float CHECK_CONNECT_DELAY = 10;
    /// <summary>
    /// Static, so every instance shares it; it pauses polling in Update and blocks further Show
    /// calls until Close clears it.
    /// </summary>
    public static bool isShow = false;

    public LayerMask prevEventLayer;

    private eSystemPopupType popup;
    private GameObject systemPopup;

    private float sumTimeForCheckConnect = 0;

    private bool finishCheck = false;
    private int checkConnectCount = 0;

    /// <summary>
    /// Allows only one timed request in flight: CheckConnect clears it and the CheckConnect reply
    /// sets it again, whether the reply succeeded or failed.
    /// </summary>
    private bool canSendCheckConnect;
    private int requestCount = 0;

    /// <summary>
    /// Popup IDs already shown; a server popup whose ID is in this list is skipped.
    /// </summary>
    List<int> receivedPopupIDList = new List<int>();
    private int remainMyConnectTurnCount = 0;

    private bool standByToConnect = false;

    public void Init()
    {
        canSendCheckConnect = true;
        sumTimeForCheckConnect = 0;
    }

    public void AddPopupID(int id)
    {
        receivedPopupIDList.Add(id);
    }

    private void Update()
    {
        // No polling in the scene with build index 2, while a popup is open, or before GameManager
        // is initialised.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2) {
            return;
        }

		if (isShow){
            return;
        }

        if (!GameManager.IsInited())
        {
            return;
        }

        // Time accumulates until it reaches 10 seconds; the next frame resets it and sends a
        // check, so a check goes out roughly every 10 seconds of unpaused frames.
        if (sumTimeForCheckConnect < CHECK_CONNECT_DELAY)
        {
            sumTimeForCheckConnect += Time.deltaTime;
        }
        else
        {
            sumTimeForCheckConnect = 0;
            CheckConnect();
        }
    }
    
    public void CheckConnect(bool forceCheck = false)
    {
        // Every call restarts the 10 second countdown, including a call that returns early because
        // a request is still pending.
        sumTimeForCheckConnect = 0;

        // A forced check skips the one-in-flight guard and leaves the flag as it is.
        if (!forceCheck)
        {
            if (!canSendCheckConnect)
                return;
            canSendCheckConnect = false;
        }

        RequestCheckConnectClass request = new RequestCheckConnectClass();
        request.package = Global.PACKAGE;
        request.userID = DataManager.Instance.GetUserID();
        request.clientOS = Util.GetOS();
        request.lang = Locale.Instance.GetCurrentSupportLanguage();
        // Mail is requested only once the first check has finished, and the server is asked about
        // connect permission only on forced checks.
        request.requestMailList = finishCheck;
        request.checkCanConnect = forceCheck;

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.CheckConnect, request.ToJson());

        // Only checks sent after the first check has finished are counted.
        if (finishCheck)
        {
            checkConnectCount++;
        }
    }

    public void ResetSumTime()
    {
        sumTimeForCheckConnect = 0;
    }

    public void RetryToConnect()
    {
        CheckConnect();
    }
    
    public void Show(eSystemPopupType popup, string title = "", string content = "", string button = "", string finishTime = "" )
    {
        if (isShow)
            return;
        // These two types are never shown through this method; the call does nothing.
        if (popup == eSystemPopupType.RetryConnectToServer || popup == eSystemPopupType.CriticalError)
            return;

        if (GameManager.inited)
            GameManager.Instance.SetPause(true, false);

        isShow = true;
        this.popup = popup;

        GameObject uiRoot = GameObject.Find("/UI Root/");
        UICamera cameraui = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
        if (cameraui == null)
            return;

        // Saves the current mask for Close to restore, then lets only layer 11 receive UI events
        // while the popup is up.
        prevEventLayer = cameraui.eventReceiverMask;
        cameraui.eventReceiverMask = 1 << 11;

        systemPopup = Util.CreateGameObject( eGamePrefabType.UI, "SystemPopup" );
        systemPopup.transform.SetParent(uiRoot.transform);
        systemPopup.name = "SystemPopup";
        systemPopup.transform.localPosition = new Vector3(0.0f, 0.0f, -1592.14f);
        systemPopup.transform.localScale = Vector3.one;

        SystemPopup sp = systemPopup.GetComponent<SystemPopup>();


        sp.Show(popup, title, content, button, finishTime);

        // Community and Notice windows are closed so they do not sit alongside the system popup.
        if (Community.Instance.IsShow())
        {
            Community.Instance.Hide();
        }

        if (Notice.Instance.IsShow())
        {
            Notice.Instance.Hide();
        }
    }

    public void Close()
    {
        // Closing marks the first check as finished, so later checks request mail and are counted.
        finishCheck = true;

        isShow = false;
        if (GameManager.inited)
        {
            GameManager.Instance.SetPause(false, false);
            UIManager.Instance.SetPause(false);
        }
        
        UICamera cameraui = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
        cameraui.eventReceiverMask = prevEventLayer;

        Destroy(systemPopup);
    }
    
    /// <summary>
    /// Handles the CheckConnect reply; any other API result is ignored.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.CheckConnect)
        {
            canSendCheckConnect = true;
            if (result == eServerResult.Success)
            {
                // A popup left open from the first check is closed by the next successful reply.
                if (finishCheck && isShow) {
                    Close();
                }

                CheckConnectClass data_class = (CheckConnectClass)data;
                if (data_class == null)
                    return;

                // Before the game is initialised the reply only syncs server time; after that it
                // can switch the server URL and flag new chat.
                if ( !GameManager.inited )
                {
                    TimeManager.serverTime = DateTime.Parse(data_class.serverTime);
                    TimeManager.playTime = 0;
                }
                else
                {
                    if (data_class.serverURL != string.Empty)
                    {
                        DataManager.SetServerURL("http://" + data_class.serverURL, true);
                    }

                    // PlayerPrefs.GetInt returns 0 for a missing key, so any positive lastChatNo
                    // shows the icon on the first run.
                    int lastQuickMessageNo = PlayerPrefs.GetInt("LastQuickMessageNo");
                    if (lastQuickMessageNo < data_class.lastChatNo)
                    {
                        UIManager.Instance.SetShowNewMessageIcon(true);
                    }

                    PlayerPrefs.SetInt("LastQuickMessageNo", data_class.lastChatNo);
                }

                // 시스템메일, 편지를 받아서 처리한다
                if (data_class.mailList != null && data_class.mailList.Length > 0)
                {
                    for (int i = 0; i < data_class.mailList.Length; i++)
                    {
                        MailInfoClass mailInfoClass = data_class.mailList[i];

                        MailInfo mailInfo = new MailInfo();
                        mailInfo.title = mailInfoClass.title;
                        mailInfo.assetList = mailInfoClass.assetList;
                        mailInfo.remainTime = mailInfoClass.remainTime;

                        // Each server mail is copied into a MailInfo and stored locally; the
                        // server is then asked to delete its copies and the data is saved at once.
                        DataManager.Instance.userData.AddMail(mailInfo, 7);
                    }

                    WWWManager.Instance.CallServerAPI(this, eServerAPIType.DeleteMail);
                    DataManager.Instance.ForceSaveData();
                }

                if (requestCount > 3)
                {
                    DataManager.Instance.userData.userSaveData.respectCount = data_class.respectCount;
                }

                Global.LATEST_VERSION = data_class.serverVersion;

                // With a popup open and connection allowed, nothing more is done after the
                // optional close above.
                if (IsShow() && data_class.canConnect == true )
                    return;

                
                bool needToShowSystemPopup = true;
                // A refused connection during the first check shows no system popup; it falls
                // through to the standby branch below.
                if( !finishCheck && !data_class.canConnect )
                {
                    needToShowSystemPopup = false;
                }

                // Refused with no popup type means the user is queued. The flag stays set until a
                // reply with canConnect true clears it in the standby branch.
                if (!data_class.canConnect && data_class.systemPopup == eSystemPopupType.None)
                {
                    standByToConnect = true;
                }

                if (needToShowSystemPopup && !standByToConnect)
                {
                    if (data_class.systemPopup == eSystemPopupType.None)
                    {
                        if (!finishCheck)
                        {
                            //upgrade
                            switch (Global.CLIENT_VERSION.CompareVersion(data_class.serverVersion))
                            {
                                // A required update returns before finishCheck is set, so the
                                // first check counts as unfinished.
                                case eVersionCompareResultType.HaveToDownload:
                                    Show(eSystemPopupType.MustUpdate);
                                    return;

                                case eVersionCompareResultType.ShallYouDownload:
                                    // ID 1 is recorded here, so a later server popup with
                                    // systemPopupID 1 will be skipped.
                                    receivedPopupIDList.Add(1);
                                    Show(eSystemPopupType.ShallUpdate);
                                    break;
                            }
                            // Reached for every other compare result, so the first check is marked
                            // finished even when no popup was shown.
                            finishCheck = true;
                        }
                    }
                    else
                    {
                        // A Block popup keeps finishCheck false, so later checks do not request
                        // mail; any other popup type marks the check finished.
                        if (data_class.systemPopup == eSystemPopupType.Block)
                        {
                            finishCheck = false;
                        }
                        else
                        {
                            finishCheck = true;
                        }

                        //버젼체크
                        if (data_class.systemPopup == eSystemPopupType.MustUpdate || (data_class.systemPopup == eSystemPopupType.ShallUpdate))
                        {
                            // An update popup from the server is dropped when the local version
                            // already compares as Ok.
                            if( Global.CompareVersion() == eVersionCompareResultType.Ok )
                            {
                                return;
                            }
                        }

                        //한번 받은 경우는 다시 받지 않는다.
                        for( int i = 0 ; i < receivedPopupIDList.Count ; i++ )
                        {
                            // The list is searched linearly and stays small, because each ID is
                            // added once.
                            int id = receivedPopupIDList[i];
                            if (id == data_class.systemPopupID)
                            {
                                return;
                            }
                        }

                        receivedPopupIDList.Add(data_class.systemPopupID);

                        Show(data_class.systemPopup, data_class.systemMessageTitle, data_class.systemMessageContent, data_class.systemMessageButton, data_class.finishTime );
                        // Reset after showing, so the flag stays false until Close sets it true
                        // again.
                        finishCheck = false;
                    }

                    //attendance
                    if (!IsShow())
                    {
                        // The attendance flag is stored and the window is opened only when no
                        // system popup or message box is covering the screen.
                        canAttandanceReward = data_class.canAttendanceReward;
                        if (data_class.canAttendanceReward && !MessageBoxManager.Instance.IsActiveMessageBox())
                        {
                            AttendanceUI.Instance.Show();
                        }
                    }
                }
                else
                {
                    //standby
                    if( !data_class.canConnect )
                    {
                        // Stores the queue position so it can be read through
                        // GetRemainMyConnectTurnCount.
                        remainMyConnectTurnCount = data_class.remainMyConnectTurnCount;

                        if (!IsShow())
                        {
                            Show(eSystemPopupType.StandbyConnect);
                        }
                    }
                    else
                    {
                        // Connection is allowed again, so the standby popup is closed and normal
                        // handling resumes on the next reply.
                        if (IsShow()){
                            Close();
                        }

                        standByToConnect = false;
                    }
                }
            }
        }
    }
    
    public bool IsFinishCheck()
    {
        return finishCheck;
    }

    public int GetCheckConnectCount()
    {
        return checkConnectCount;
    }

    public bool canAttandanceReward = false;

    public bool IsShow()
    {
        return isShow;
    }

    public int GetRemainMyConnectTurnCount()
    {
        return remainMyConnectTurnCount;
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
    
}
