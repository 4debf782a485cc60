using System;
using UnityEngine;
using Sysanex;

public class TimeManager : SingletonMono<TimeManager>, iWWWResult, iMessageBox
{
    public UILabel timeLabel;

    public eLoadingDataResult result;

    // 현재 Server Time
    public static DateTime serverTime;

    // ping을 받아왔을 때 멈추지 않고 게임하는 타입이면 true (계속했을 때 재화가 추가되는 처리가 있기 때문에 처리해줍니다.)
    private bool needToResume;

    // 서버 갱신하고 시간
    private float diff;

    // 플레이 시간
    public static float playTime;

    // 현재 Server Time
    private string tmpTime;

    // 누적 초단위 시간
    private float sumTime;

    private void Update()
    {
        // Time.deltaTime is scaled by Time.timeScale, so this clock slows or stops along with the
        // game's time scale.
        playTime += Time.deltaTime;
    }

    // serverTime 갱신필요할때 호출해주세요.
    public void DoPing(bool needToResume = false)
    {
        // OnResult reads this flag, so a second DoPing before the reply overwrites it.
        this.needToResume = needToResume;
        // Only a successful reply sets Done. On failure the result stays Loading.
        result = eLoadingDataResult.Loading;

        // 서버에 ping 요청 전송중 동기화 팝업 표시
        if (GameManager.inited && CanOpenSyncToServerWindow() && !SyncToServer.Instance.IsShow() && needToResume) {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.SyncToServer);
        }
        WWWManager.Instance.CallServerAPI(this, eServerAPIType.GetServerTime);
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if(apiType == eServerAPIType.GetServerTime)
        {
            if(result == eServerResult.Success)
            {
                // Reset so that Now() counts from this reply rather than from an older sync.
                playTime = 0;
                tmpTime = (string)data;
                serverTime = DateTime.Parse(tmpTime);
                this.result = eLoadingDataResult.Done;

                if (needToResume) {
                    // Closes the sync popup that DoPing opens on the resume path.
                    SyncToServer.Instance.Close();
                }

            } else {

                // 시스템 팝업창이 노출되어있지 않고 Sync 팝업이 켜져 있으면 SystemPopup 노출
                if (CanOpenSyncToServerWindow() && SyncToServer.Instance.IsShow() && needToResume) {
                    // The critical error appears only in the resume flow while the sync popup is
                    // open.
                    SystemPopupManager.Instance.Show(Sysanex.eSystemPopupType.CriticalError, string.Empty, string.Empty, string.Empty, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 동기화 팝업을 표시해도되는지 조건은 체크합니다.
    /// </summary>
    private bool CanOpenSyncToServerWindow() {

        // 게임 초기화 되지 않았으면 Not OK
        if (!GameManager.inited) {
            return false;
        }

        // 프롤로그 완료 전이면 Not OK
        if (!Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue()) {
            return false;
        }

        // 공지 노출되어있으면 Not OK
        if (Notice.Instance.IsShow() || Notice.isOpened || MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.Notice)) {
            return false;
        }

        // 커뮤니티 노출되어있으면 Not OK
        if (Community.Instance.IsShow() || Community.isOpened || MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.Community)) {
            return false;
        }

        // 설정 노출되어있으면 Not OK
        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.Setting) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SettingContact) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SettingNickname) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SettingNicknamePay) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SettingUserIcon) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SettingUserInfo)) {
            return false;
        }

        // 결제 팝업 노출되어있으면 Not OK
        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.PurchaseConfirm) ||
            MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.BillingProgress)) {
            return false;
        }

        // 길드생성 팝업 노출되어있으면 Not OK
        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.CreateGuild)) {
            return false;
        }

        // 길드배틀 검색 팝업 노출되어있으면 Not OK
        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SearchGuildBattleProgress)) {
            return false;
        }

        // 길드 팝업 노출되어있으면 Not OK
        if (WorldMap.Instance.worldMapGuild.guildMenuMain.IsShow()) {
            return false;
        }

        // 시스템 팝업 노출되어있으면 Not OK
        if (SystemPopupManager.isShow) {
            return false;
        }

        return true;
    }

    public string Now()
    {
        // Server time from the last successful ping plus the seconds played since then. For
        // example, a server time of 12:00:00 and a playTime of 90.5 gives "12:01:30", because the
        // format drops fractions of a second.
        return serverTime.AddSeconds(playTime).ToString("yyyy-MM-dd HH:mm:ss");
    }
    
    #region iMessageBox implementation

    /// <summary>
    /// Required by iMessageBox. No button result needs handling here.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
    }

    #endregion
}
