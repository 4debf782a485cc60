/*
 * Shows a system message box whose title, text and buttons follow eSystemPopupType. Show fills
 * empty arguments with per-type defaults, and Update rewrites the text every frame for the
 * waiting-queue and maintenance types. OnClick_OK acts by type: it opens the store page, retries
 * the connection, quits the app, or closes through SystemPopupManager.
 */
using System;
using UnityEngine;
using Sysanex;

public class SystemPopup : MonoBehaviour
{
    public UILabel title;
    public UILabel content;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public GameObject cancelButton;

    private eSystemPopupType popup;
    /// <summary>
    /// An empty finishTime means the maintenance popup shows no countdown.
    /// </summary>
    private string finishTime = string.Empty;

    public void Show(eSystemPopupType popup, string title, string content, string button, string finishTime)
    {
        this.popup = popup;
        this.finishTime = finishTime;

        // Only an empty string selects the default. Any other value is shown as given.
        this.title.text = title != string.Empty ? title : GetDefaultTitle(popup);
        this.content.text = content != string.Empty ? content : GetDefaultContent(popup);
        okLabel.text = button != string.Empty ? button : Locale.Text("확인");
        cancelLabel.text = Locale.Text("취소");

        // Only ShallUpdate and GameQuit offer Cancel, and Cancel only closes the popup.
        cancelButton.SetActive(popup == eSystemPopupType.ShallUpdate || popup == eSystemPopupType.GameQuit);

        // Called at once so the first frame already shows the live text.
        UpdateContent();
    }

    void Update()
    {
        UpdateContent();
    }

    void UpdateContent()
    {
        switch (popup)
        {
            case eSystemPopupType.StandbyConnect:
                // The queue count is read again on every frame.
                content.text = string.Format(Locale.Text("접속 대기 중입니다.\r\n내 앞의 대기 인원: {0}명"), SingletonMono_Destroyable<SystemPopupManager>.Instance.GetRemainMyConnectTurnCount());
                break;
            case eSystemPopupType.ServerMaintance:
                if (finishTime != string.Empty)
                {
                    // Seconds until finishTime, floored at 0 so a past time shows 00:00:00. Days
                    // are folded into hours: 1 day 2 h 5 min 9 s shows as 26:05:09.
                    RemainTimeInfo remain = Util.GetRemainTimeInfo(Math.Max(0L, Util.GetDiffSec(finishTime, Util.Now())));
                    content.text = string.Format("{0}\r\n{1}: {2:00}:{3:00}:{4:00}", GetDefaultContent(popup), Locale.Text("남은 시간"), remain.day * 24 + remain.hour, remain.min, remain.sec);
                }
                break;
        }
    }

    string GetDefaultTitle(eSystemPopupType popup)
    {
        switch (popup)
        {
            case eSystemPopupType.Notice:
            case eSystemPopupType.NoticeServerError:
                return Locale.Text("공지");
            case eSystemPopupType.MustUpdate:
            case eSystemPopupType.ShallUpdate:
            case eSystemPopupType.ABDownload:
            case eSystemPopupType.NewDownload:
                return Locale.Text("업데이트");
            case eSystemPopupType.ServerMaintance:
                return Locale.Text("서버 점검");
            case eSystemPopupType.StandbyConnect:
                return Locale.Text("접속 대기");
            case eSystemPopupType.GameQuit:
                return Locale.Text("게임 종료");
        }

        // Types not listed get the generic notice title.
        return Locale.Text("알림");
    }

    string GetDefaultContent(eSystemPopupType popup)
    {
        switch (popup)
        {
            case eSystemPopupType.MustUpdate:
                return Locale.Text("새로운 버전이 있습니다.\r\n업데이트 후 이용해 주세요.");
            case eSystemPopupType.ShallUpdate:
                return Locale.Text("새로운 버전이 있습니다.\r\n업데이트 하시겠습니까?");
            case eSystemPopupType.ErrorConnectToServer:
                return Locale.Text("서버에 연결하지 못했습니다.\r\n인터넷 연결을 확인하세요.");
            case eSystemPopupType.NeedToReLogin:
                return Locale.Text("다시 접속해 주세요.");
            case eSystemPopupType.Block:
                return Locale.Text("이용이 제한된 계정입니다.");
            case eSystemPopupType.Lock:
                return Locale.Text("잠긴 계정입니다.");
            case eSystemPopupType.ServerMaintance:
                return Locale.Text("서버 점검 중입니다.");
            case eSystemPopupType.GameQuit:
                return Locale.Text("게임을 종료할까요?");
        }

        // Types not listed get no default content.
        return string.Empty;
    }

    public void OnClick_OK()
    {
        SoundManager.PlayButtonClick();

        switch (popup)
        {
            case eSystemPopupType.MustUpdate:
                // MustUpdate opens the store page but does not close the popup.
                Application.OpenURL(Global.APP_STORE_URL);
                break;
            case eSystemPopupType.ShallUpdate:
                Application.OpenURL(Global.APP_STORE_URL);
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
                break;
            case eSystemPopupType.ErrorConnectToServer:
                // Closes before retrying, so the retry can show a new popup.
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
                SingletonMono_Destroyable<SystemPopupManager>.Instance.RetryToConnect();
                break;
            case eSystemPopupType.NeedToReLogin:
            case eSystemPopupType.Block:
            case eSystemPopupType.Lock:
            case eSystemPopupType.ServerMaintance:
                // These types end the application from OK.
                DeviceManager.Quit();
                break;
            case eSystemPopupType.GameQuit:
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
                // Goes through GameManager.Quit once GameManager is initialized, and quits the
                // application directly before that.
                if (GameManager.inited)
                    SingletonMono_Destroyable<GameManager>.Instance.Quit();
                else
                    DeviceManager.Quit();
                break;
            default:
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
                break;
        }
    }

    public void OnClick_Cancel()
    {
        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
    }
}
