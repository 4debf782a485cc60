/*
 * One row in a server's account list. Init labels it as a new-account entry, as the bare nickname
 * on server 0, or on other servers as the nickname plus the time left until 30 days after
 * creation. OnClick_Select opens a ConfirmSelectServer message box with this as the receiver. On
 * Confirm, OnResult stores the account slot under the slot key, records a creation time in
 * ServerAccountManager and hides the server list through GameManager.
 */
using UnityEngine;

public class ServerAccountItem : MonoBehaviour, iMessageBox
{
    public UILabel label;

    private int server;
    private ServerAccountInfo account;

    public void Init(int server, ServerAccountInfo account)
    {
        this.server = server;
        this.account = account;

        if (account.isNew)
        {
            label.text = Locale.Text("새 계정 생성");
        }
        else
        {
            if (server == 0)
            {
                label.text = account.nickname;
            }
            else
            {
                // 2592000 seconds is 30 days, so the deadline is the creation time plus 30 days.
                string deleteKeyDate = Util.GetAddTime(account.createTime, 2592000L);

                // Seconds between that deadline and now, split into days, hours, minutes and
                // seconds.
                RemainTimeInfo remainTimeInfo = Util.GetRemainTimeInfo(Util.GetDiffSec(deleteKeyDate, Util.Now()));

                string strRemainTime = string.Empty;
                // Only the largest nonzero unit is shown. For example, 1 day and 5 hours shows "1"
                // with the day text, and anything under a minute shows the seconds, including 0.
                if (remainTimeInfo.day > 0)
                {
                    strRemainTime = string.Format("{0}{1}", remainTimeInfo.day, Locale.Text("일"));
                }
                else if (remainTimeInfo.hour > 0)
                {
                    strRemainTime = string.Format("{0}{1}", remainTimeInfo.hour, Locale.Text("시"));
                }
                else if (remainTimeInfo.min > 0)
                {
                    strRemainTime = string.Format("{0}{1}", remainTimeInfo.min, Locale.Text("분"));
                }
                else
                {
                    strRemainTime = string.Format("{0}{1}", remainTimeInfo.sec, Locale.Text("초"));
                }

                label.text = string.Format("{0}({1} {2})", account.nickname, strRemainTime, Locale.Text("남음"));
            }
        }
    }

    public void OnClick_Select()
    {
        SoundManager.PlayButtonClick();

        // Fallback name shown in the confirm box when the account has no nickname.
        string nickname = Locale.Text("새 계정");
        if (account != null)
        {
            if (account.nickname != null && account.nickname != string.Empty)
            {
                nickname = account.nickname;
            }
        }
        else
        {
            // TimeforDefaultAccount 계정 정보가 없으면, 현재 시간으로.
            ServerAccountManager.Instance.createTimeForDefaultAccount = Util.Now();
        }

        // Passes the server name and nickname as the box's text arguments. Because this is passed
        // as the iMessageBox, the answer comes back to OnResult.
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ConfirmSelectServer, Util.GetJustServerName(server), nickname);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.ConfirmSelectServer)
        {
            if (result == eMessageBoxResult.Confirm)
            {
		        PlayerPrefs.SetInt(Util.GetSlotKey(), account.slot);

                // A missing creation time falls back to the current time.
                if (account.createTime == null)
                {
                    ServerAccountManager.Instance.createTimeForDefaultAccount = Util.Now();
                }
                else 
                {
                    ServerAccountManager.Instance.createTimeForDefaultAccount = account.createTime;
                }

                GameManager.Instance.HideSelectServerList();
            }
        }
    }
}
