/*
 * Shows one guild member's portrait, country flag, role, nickname and attendance mark, and opens
 * that member's user info box when clicked.
 */
using UnityEngine;



public class GuildMemberAttendanceItem : MonoBehaviour, iMessageBox {

	public UISprite icon;
	public UILabel info;
	public UILabel nickname;
	public UISprite flag;
	public UILabel attendanceLabel;
	public UISprite check;
	Sysanex.GuildUserInfo userInfo;



	public void Init(Sysanex.GuildUserInfo userInfo, bool IsGuildMaster, bool attendance) {

		this.userInfo = userInfo;

		icon.spriteName = Util.GetPortrait( userInfo.portraitIndex );



		// 국가 마크
		if ( userInfo.location == string.Empty )
			flag.gameObject.SetActive( false );
		else {
			// Any non-empty location is used directly as the flag's sprite name.
			flag.gameObject.SetActive( true );
			flag.spriteName = userInfo.location;
		}



		// The role text comes from the IsGuildMaster argument, not from guild data.
		string memberType		= string.Empty;
		if ( IsGuildMaster )
			memberType = Locale.Text( "길드 마스터" );
		else
			memberType = Locale.Text( "길드원" );



		// 출석 여부 표시
		attendanceLabel.text = Locale.Text( "출석 체크" );
		// Attended members get a fully opaque check; others get the same check at alpha 0.1, so it
		// shows only faintly.
		if ( attendance )
			check.color = new Color( 1f, 1f, 1f, 1f );
		else
			check.color = new Color( 1f, 1f, 1f, 0.1f );



		// 내 경우 다른 메시지 출력
		if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() )
			info.text = memberType;
		else
			info.text = string.Format( "{0}  |  {1}: {2}", memberType, Locale.Text( "최근 접속" ), Util.GetRecentlyConnectTime( userInfo.lastSaveTime ) );

		nickname.text = userInfo.userNickName;
	}

	#region Onclick
	public void OnClick_UserInfo() {

		// 유저 정보보기
		SoundManager.PlayButtonClick();
		// Passes the member's user number to the message box that shows their info.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, userInfo.userNo );
	}
	#endregion



	#region EventHandler
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {

	}
	#endregion
}
