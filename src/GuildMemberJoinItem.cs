/*
 * One row in the join request tab, showing an applicant's portrait, flag, cleared stage and last
 * connection. Its accept and deny buttons are enabled only for the guild master. Each button sends
 * a join decision to the server. The reply's own result code decides whether the row is removed or
 * an error toast is shown.
 */
using UnityEngine;



public class GuildMemberJoinItem : MonoBehaviour, iMessageBox, iWWWResult {

	public UISprite icon;
	public UILabel nickname;
	public UILabel stage;
	public UILabel info;
	public UILabel buttontDenialLabel;
	public UIButton buttonDenial;
	public UILabel buttonAcceptLabel;
	public UIButton buttonAccept;
	public UISprite flag;
	/// <summary>
	/// Owning window; its grid[2] is re-laid out when this row is hidden.
	/// </summary>
	GuildManage parent;
	UserGuildInfo guildInfo;
	Sysanex.GuildUserInfo userInfo;



	public void Init(GuildManage parent, Sysanex.GuildUserInfo userInfo) {

		this.userInfo = userInfo;
		this.parent = parent;



		// 타일
		icon.spriteName = Util.GetPortrait( userInfo.portraitIndex );



		// 국가 마크
		if ( userInfo.location == string.Empty )
			flag.gameObject.SetActive( false );
		else {
			flag.gameObject.SetActive( true );
			flag.spriteName = userInfo.location;
		}



		guildInfo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo;
		
		stage.text	= string.Format( "{0}: {1}", Locale.Text( "스테이지 클리어" ), userInfo.realMaxClearStage.ToNumberFormat() );
		info.text	= string.Format( "{0}: {1}", Locale.Text( "최근 접속" ), Util.GetRecentlyConnectTime( userInfo.lastSaveTime ) );

		buttontDenialLabel.text = Locale.Text( "거부" );
		buttonAcceptLabel.text	= Locale.Text( "승인" );

		nickname.text			= userInfo.userNickName;
		// Both buttons start disabled and are turned on only when the viewer is master.
		buttonDenial.isEnabled	= false;
		buttonAccept.isEnabled	= false;

		if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() ) {
			buttonDenial.isEnabled	= true;
			buttonAccept.isEnabled	= true;
		}
	}

	#region Onclick
	public void OnClick_Denial() {

		SoundManager.PlayButtonClick();

		// Denial needs no capacity check and is sent straight away.
		Sysanex.RequestGuildRequestJoinDecisionClass request = new Sysanex.RequestGuildRequestJoinDecisionClass();
		request.accept	= false;
		request.guildNo	= guildInfo.guildNo;
		request.userNo	= userInfo.userNo;
		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildRequestJoinDecision, request.ToJson() );
	}

	public void OnClick_Accept() {

		SoundManager.PlayButtonClick();

		// 길드원 정원 체크
		if ( guildInfo.guildMemerList.Length >= 20 ) {
			// Capacity is checked against the locally cached member list. With 20 members no
			// request is sent and only this toast shows, while 19 lets it through.
			SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, string.Format( Locale.Text( "길드원 정원 초과.(최대 길드원 수: {0}명)" ), 20 ), 0, 2.3f );
		}

		else {

			// 가입 승인 처리
			Sysanex.RequestGuildRequestJoinDecisionClass request = new Sysanex.RequestGuildRequestJoinDecisionClass();
			request.accept	= true;
			request.guildNo	= guildInfo.guildNo;
			request.userNo	= userInfo.userNo;
			SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildRequestJoinDecision, request.ToJson() );
		}
	}

	public void OnClick_ShowUserInfo() {

		// 유저 정보 확인
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, userInfo.userNo );
	}
	#endregion



	#region EventHandler
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
		
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data) {

		if ( apiType == eServerAPIType.RequestGuildRequestJoinDecision ) {
			if ( result == eServerResult.Success ) {

				// The call itself succeeded, but the decision carries its own result code in the
				// reply.
				Sysanex.RequestGuildRequestJoinDecisionResultClass responseData = (Sysanex.RequestGuildRequestJoinDecisionResultClass)data;
				switch ( responseData.result ) {

					case Sysanex.eRequestGuildRequestJoinDecisionResult.SuccessAccept:
					case Sysanex.eRequestGuildRequestJoinDecisionResult.SuccessDenial:
						// Accepted and denied requests are handled alike: the row is hidden and
						// the request grid is re-laid out.
						gameObject.SetActive( false );
						parent.grid[ 2 ].Reposition();
						break;

					case Sysanex.eRequestGuildRequestJoinDecisionResult.Error:
						// On an error result the row stays, so the master can try again.
						SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "에러가 발생했습니다." ), 0, 2.3f );
						break;
				}
			}
		}
	}
	#endregion
}
