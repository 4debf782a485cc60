/*
 * Popup for the daily attendance reward: it shows the reward title and jewel amount, counts down
 * 30 seconds, and claims automatically if the player has not pressed the button. Claiming takes
 * two server calls, both handled in OnResult, starting with RequestGetAttendanceReward. On success
 * DoGetReward mails the jewels, plus guild gold when the guild grants any, unpauses the game,
 * reports the claim with SetGetAttendanceReward and closes the message box. The get flag blocks a
 * second request while one is in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;
using CodeStage;
using LitJson;
using System;

public class AttendanceReward : MonoBehaviour, iWWWResult
{
    public UILabel info;
    public UILabel rewardLabel;
    public UILabel amount;
    public UILabel button;
    public UIButton buttonFrame;

    /// <summary>
    /// True from the moment a claim request is sent until OnResult answers it; Update stops the
    /// countdown meanwhile.
    /// </summary>
    bool get = false;
    float sumTime = 0;
    const int DELAY_FOR_AUTO_CLOSE = 30;
    const int ATTENDANCE_REWARD_MAX_COUNT = 10;

    public void Show()
    {
        // The flag is cleared before GetRewardTitle runs, so the title here uses the stored
        // attendance count without the +1.
        SystemPopupManager.Instance.canAttandanceReward = false;
        string strInfo = string.Format(Locale.Text("연속 출석 시 보상을 더 많이 받을 수 있습니다.(최대 {0}회차 적용)"), ATTENDANCE_REWARD_MAX_COUNT);
        this.info.text = strInfo + "\r\n" + Locale.Text("연속 출석을 하지 않은 경우 1회차로 리셋됩니다.");
        this.rewardLabel.text = GetRewardTitle();

        this.amount.text = Singleton<DataManager>.Instance.userData.GetAmountForAttendanceReward().ToString();
        this.button.text = string.Format("{0}({1}{2})", Locale.Text("메일로 받기"), DELAY_FOR_AUTO_CLOSE, Locale.Text("초"));
        sumTime = 0;

        this.buttonFrame.isEnabled = true;
    }

    void Update()
    {
        if (get == false)
        {
            if (sumTime < DELAY_FOR_AUTO_CLOSE)
            {
                sumTime += Time.deltaTime;
                // Remaining whole seconds are rounded up, so a sumTime of 12.3 shows 18.
                this.button.text = string.Format("{0}({1}{2})", Locale.Text("메일로 받기"), Mathf.CeilToInt(DELAY_FOR_AUTO_CLOSE - sumTime), Locale.Text("초"));
            }
            else
            {
                sumTime = 0;
                this.button.text = Locale.Text("메일로 받기");
                OnClick_Get();
            }
        }
        else
        {
            this.button.text = Locale.Text("메일로 받기");
        }
    }

    private string GetRewardTitle()
    {
        int nextAttendanceCount = Singleton<DataManager>.Instance.userData.GetAttendanceCount();
        if (SystemPopupManager.Instance.canAttandanceReward == true)
            nextAttendanceCount = Mathf.Clamp(nextAttendanceCount + 1, 1, ATTENDANCE_REWARD_MAX_COUNT);
        if (nextAttendanceCount == 1)
            return Locale.Text("출석 1회 보상");
        else
            return string.Format(Locale.Text("연속 출석 {0}회 보상"), nextAttendanceCount);
    }

    public void OnClick_Get()
    {
        if (get) return;
        get = true;

        buttonFrame.isEnabled = false;

        SoundManager.PlayButtonClick();

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestGetAttendanceReward);
    }

    #region iWWWResult

    public void OnResult(eServerAPIType apiType, eServerResult result, System.Object data)
    {
        if (apiType == eServerAPIType.RequestGetAttendanceReward)
        {
            if (result == eServerResult.Success)
            {
                DoGetReward();
            }
            else
            {
                Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("인터넷 연결을 확인하세요."), 0, 2.3f);
            }

            // Also reset on failure, so the button works again and, after a failed auto-claim, the
            // countdown restarts from zero.
            get = false;
            buttonFrame.isEnabled = true;
        }
        else if (apiType == eServerAPIType.SetGetAttendanceReward)
        {
            if (result == eServerResult.ERROR)
            {
                SystemPopupManager.Instance.Show(eSystemPopupType.CriticalError, string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }
    }

    #endregion

    private void DoGetReward()
    {
        MailInfo mailInfo = new MailInfo();
        mailInfo.title = GetRewardTitle();

        mailInfo.assetList = new List<AssetInfoClass>();
        mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Jewel, amount = Singleton<DataManager>.Instance.userData.GetAmountForAttendanceReward() });

        // 출석 길드 골드 지급
        float goldGainPerAttendance = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.GetAttendanceGoldGain();
        if (goldGainPerAttendance > 0f)
        {
            // Gold equals the guild's per-attendance gain times the attendance count, converted
            // with Util.ToLong; for example, 50 × 4 = 200.
            mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Gold, amount = Util.ToLong(goldGainPerAttendance * Singleton<DataManager>.Instance.userData.GetAttendanceCount()) });
        }

        Singleton<DataManager>.Instance.userData.AddMail(mailInfo);

        GameManager.Instance.SetPause(false);

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.SetGetAttendanceReward);

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
