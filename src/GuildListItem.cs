/*
 * One row of the guild list. Init fills the labels from a GuildListInfoClass and keeps the owning
 * GuildList, whose SetButtonEnable it calls to lock every button in the list while a join request
 * is pending. OnClick_Join sends the join request, and OnResult handles the reply. An immediate
 * join triggers a forced guild-info fetch; when that succeeds it updates the user's guild data,
 * closes the open message box, shows a toast and refreshes world map ally data. Join applications,
 * server errors and failed requests unlock the list again. The message box callback is empty, so
 * closing the detail dialog opened from this row does nothing here.
 */
using Sysanex;
using UnityEngine;

public class GuildListItem : MonoBehaviour, iWWWResult, iMessageBox
{
    public UILabel title;
    public UILabel master;
    public UILabel welcome;
    public UILabel memberCount;
    public UILabel buttonLabel;
    public UISprite icon;
    public UIButton button;

    private GuildList parent;
    private GuildListInfoClass guildInfo;

    public void Init(GuildList parent, GuildListInfoClass guildInfo)
    {
        this.parent = parent;
        this.guildInfo = guildInfo;

        // Util maps the guild mark to a sprite name and the guild experience to a level.
        icon.spriteName = Util.GetGuildIcon(guildInfo.guildMark);

        int lv = Util.GetGuildLevel(guildInfo.guildExp);

        title.text = string.Format("{0} Lv.{1}", guildInfo.guildName, lv);
        master.text = string.Format("{0}: {1}", Locale.Text("마스터"), guildInfo.guildMasterNickName);
        welcome.text = guildInfo.welcomeText;
        // Shows the member count against a fixed 20, for example 12/20; SetButtonEnable uses the
        // same 20 as its full threshold.
        memberCount.text = string.Format("{0}/{1}", guildInfo.guildMemberCount, 20);

        // Guilds with manual join get the application caption; others get the immediate-join
        // caption.
        if (guildInfo.guildManualJoin == true)
        {
            this.buttonLabel.text = Locale.Text("가입 신청");
        }
        else
        {
            this.buttonLabel.text = Locale.Text("즉시 가입");
        }

        SetButtonEnable(true);
    }

    /// <summary>
    /// The button stays disabled if the user is already in a guild or the guild has 20 or more
    /// members, whatever enable says. Otherwise it follows enable. For example, a guild with 20
    /// members stays disabled even when enable is true.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == true)
        {
            button.isEnabled = false;
            return;
        }

        if (guildInfo.guildMemberCount >= 20)
        {
            button.isEnabled = false;
            return;
        }

        if (this.guildInfo != null && this.guildInfo.guildMemberCount >= 20)
        {
            button.isEnabled = false;
        }

        button.isEnabled = enable;
    }

    #region Event

    public void OnClick_Join()
    {
        SoundManager.PlayButtonClick();

        // Same cooldown check and toast as guild creation in GuildList.
        if (Singleton<DataManager>.Instance.userData.userGuildData.CanJoinOrCreate() == false)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, string.Format(Locale.Text("{0}시간 이후에 길드 개설 및 가입이 가능합니다."), Singleton<DataManager>.Instance.userData.userGuildData.GetRemainHour()), 0, 2.3F);
            return;
        }

        // Locks every row and the list's own buttons before sending, so no second join can go out
        // while this one is pending.
        parent.SetButtonEnable(false);

        // The request body carries the user ID and this guild's number, serialized to JSON.
        var inputData = new RequestGuildJoinClass();
        inputData.userID = Singleton<DataManager>.Instance.GetUserID();
        inputData.guildNo = guildInfo.no;

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildJoin, inputData.ToJson());
    }

    public void OnClick_ShowUserInfo()
    {
        SoundManager.PlayButtonClick();

        // Opens the guild detail dialog for this guild's number, with this row as listener.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildDetailInfo, guildInfo.no);
    }

    #endregion

    #region iWWWResult, iMessageBox

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildJoin)
        {
            if (result == eServerResult.Success)
            {
                RequestGuildJoinResultClass resultData = (RequestGuildJoinResultClass)data;

                switch (resultData.result)
                {
                    case eRequestGuildJoinResult.SuccessJoinImmediately:
                        {
                            // Immediate join: fetches the guild info with needToForceUpdate set.
                            // The list's buttons are not unlocked on this path.
                            RequestGuildInfoClass requestInfo = new RequestGuildInfoClass();

                            requestInfo.userID = Singleton<DataManager>.Instance.GetUserID();
                            requestInfo.needToForceUpdate = true;

                            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildInfo, requestInfo.ToJson());
                        }
                        break;

                    // Application sent: the user is not in a guild yet, so the buttons are
                    // unlocked after the toast.
                    case eRequestGuildJoinResult.SuccessRequestJoin:
                        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 가입 신청을 완료했습니다."), 0, 2.3F);
                        parent.SetButtonEnable(true);
                        break;

                    case eRequestGuildJoinResult.Error:
                        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("에러가 발생했습니다."), 0, 2.3F);
                        parent.SetButtonEnable(true);
                        break;
                }
            }
            else
            {
                // Transport or server failure: shows the same error toast and unlocks the list.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("에러가 발생했습니다."), 0, 2.3F);
                parent.SetButtonEnable(true);
            }
        }
        else if (apiType == eServerAPIType.RequestGuildInfo)
        {
            if (result == eServerResult.Success)
            {
                // Stores the new guild info in the user's data. After this, IsJoinedGuild decides
                // create and join availability for this and other screens.
                Singleton<DataManager>.Instance.userData.userGuildData.UpdateGuildInfo((UserGuildInfo)data);

                SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 가입이 완료되었습니다."), 0, 2.3F);

                // Refreshes the world map's ally data after joining.
                SingletonMono<WorldMapGuild>.Instance.GetAllyData();
            }
            else
            {
                // Failing to load the guild just joined opens the critical error popup with empty
                // texts.
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.CriticalError, string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }

    #endregion
}
