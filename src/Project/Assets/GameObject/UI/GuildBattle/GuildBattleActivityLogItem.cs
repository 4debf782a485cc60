/*
 * One row of the activity log. Init looks up the logged user among the current guild members for
 * portrait and nickname, then shows the ticket count and a role label. Clicking opens that user's
 * info or battle formation message box.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleActivityLogItem : MonoBehaviour, iMessageBox {
	public UISprite icon;
	public UILabel nickname;
	public UILabel info;
	public UILabel ticket;
	
	GuildBattleActivityLogInfoClass log;
	
	public void Init (GuildBattleActivityLogInfoClass log) {
		this.log = log;
		
		// The logged user must be among the current members, because the result is used directly.
		GuildUserInfo info = DataManager.Instance.userData.userGuildData.guildInfo.GetMemberInfo(log.userNo);
		icon.spriteName = Util.GetPortrait(info.portraitIndex);
		nickname.text = info.userNickName;
		ticket.text = log.ticket.ToString();
		// Only the guild master's number gets the master label; everyone else is shown as a
		// member.
		if (log.userNo == DataManager.Instance.userData.userGuildData.guildInfo.guildMasterNo) {
			this.info.text = Locale.Text("길드 마스터");
		} else {
			this.info.text = Locale.Text("길드원");
		}
	}
	
// Button Event
// ------------------------------------------------------------------
	public void OnClick_Item () {
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, log.userNo);
	}
	
	public void OnClick_Formation () {
		SoundManager.PlayButtonClick();
		
		MessageBoxManager.Instance.Show(this, eMessageBoxType.GuildMemberBattleFormation, log.userNo);
	}
	
// iMessageBox
// -------------------------------------------------------------------
	public void OnResult (eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
	}
}
