/*
 * One row in the guild member tab. It offers leave on the viewer's own row, banish on other rows
 * (master only), master delegation and a user info box. Leave, banish and delegation all open the
 * same SimpleConfirm box, so setGuildMaster records which one is pending when the box answers.
 * Confirmed actions go to the server. OnResult then updates the cached guild info, hides the row
 * or asks the parent GuildManage to rebuild the list.
 */
using System.Collections.Generic;
using UnityEngine;



public class GuildMemberItem : MonoBehaviour, iMessageBox, iWWWResult {

	public UISprite icon;
	public UILabel info;
	public UILabel nickname;
	public UILabel setGuildMasterLabel;
	public UIButton buttonSetGuildMasterFrame;
	public UIButton buttonFrame;
	public UILabel buttonLabel;
	public UISprite flag;
	public GameObject buttonContainer;
	/// <summary>
	/// Owning window; its grid[1] is re-laid out after this row is hidden.
	/// </summary>
	GuildManage parent;
	/// <summary>
	/// Reference to the cached guild info, which the server reply handlers change in place.
	/// </summary>
	UserGuildInfo guildInfo;
	Sysanex.GuildUserInfo userInfo;
	/// <summary>
	/// True only between a delegation click and the answer from its confirm box.
	/// </summary>
	bool setGuildMaster;



	public void Init(GuildManage parent, Sysanex.GuildUserInfo userInfo, bool IsGuildMaster) {

		this.userInfo = userInfo;
		this.parent = parent;

		// 타일
		icon.spriteName = Util.GetPortrait( userInfo.portraitIndex );
		setGuildMaster = false;



		// 국가 마크
		if( userInfo.location == string.Empty )
			flag.gameObject.SetActive( false );
		else {
			flag.gameObject.SetActive( true );
			flag.spriteName = userInfo.location;
		}



		guildInfo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo;
		
		string memberType		= string.Empty;
		if ( IsGuildMaster )
			memberType = Locale.Text( "길드 마스터" );
		else
			memberType = Locale.Text( "길드원" );



		// Delegation is offered only when the viewer is the master, and is turned off again below
		// on the viewer's own row.
		buttonSetGuildMasterFrame.isEnabled = Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster();
		setGuildMasterLabel.text			= Locale.Text( "길드마스터\r\n위임" );

		
		// 내 경우 다른 메시지 출력
		if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() ) {
			info.text = memberType;
			buttonSetGuildMasterFrame.isEnabled = false;
		}
		else
			info.text = string.Format( "{0}  |  {1}: {2}", memberType, Locale.Text( "최근 접속" ), Util.GetRecentlyConnectTime( userInfo.lastSaveTime ) );

		this.nickname.text = userInfo.userNickName;

		// Starts disabled. The viewer's own row always enables leave, while another member's row
		// enables banish only for the master.
		buttonFrame.isEnabled = false;
		if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() ) {
			buttonLabel.text		= Locale.Text( "탈퇴" );
			buttonFrame.isEnabled	= true;
		}
		else {

			buttonLabel.text = Locale.Text( "추방" );

			// 길드 마스터만 추방 가능
			if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() )
				buttonFrame.isEnabled = true;
		}
	}

	#region Onclick
	public void OnClick_Button() {

		SoundManager.PlayButtonClick();
		// Disabled at once; a cancelled box or a failed reply re-enables it.
		buttonFrame.isEnabled = false;

		// The row's user decides the action: the own row means leave, and any other row means
		// banish, for the master only.
		if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() ) {

			// 길드 탈퇴
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.SimpleConfirm, string.Format( Locale.Text( "길드를 탈퇴할까요?\r\n길드를 탈퇴하면 {0}시간 동안 길드 개설 및 가입이 불가능합니다." ), 10 ) );
		}
		else if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() ) {

			// 길드 추방
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.SimpleConfirm, Locale.Text( "해당 길드원을 추방할까요?" ) );
		}
	}

	public void OnClick_SetGuildMasterButton() {

		SoundManager.PlayButtonClick();

		if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() ) {
			//길드 마스터 권한 인계
			setGuildMaster = true;
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.SimpleConfirm, Locale.Text( "해당 길드원에게 길드 마스터 권한을 위임할까요?" ) );
		}
	}

	public void OnClick_UserInfo() {

		// 유저 정보보기
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, userInfo.userNo );
	}
	#endregion



	#region EventHandler
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {

		if(messageBoxType == eMessageBoxType.SimpleConfirm) {

			// 길드 마스터 권한 인계 확인
			if ( setGuildMaster ) {

				// Only an explicit Confirm sends the delegation request; any answer clears the
				// flag afterwards.
				if ( result == eMessageBoxResult.Confirm ) {
					Sysanex.RequestSetGuildMaster req = new Sysanex.RequestSetGuildMaster();
					req.guildNo = guildInfo.guildNo;
					req.userNo = userInfo.userNo;
					SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestSetGuildMaster, req.ToJson() );
				}

				setGuildMaster = false;
			}

			// 길드 탈퇴 확인
			else if ( result == eMessageBoxResult.Confirm ) {

				// 길드 탈퇴
				if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() ) {

					// Leaving sends the viewer's ID both as commander and as the leaving user.
					Sysanex.RequestLeaveGuild request = new Sysanex.RequestLeaveGuild();
					request.guildNo			= guildInfo.guildNo;
					request.leaveGuildType	= Sysanex.eLeaveGuildType.Self;
					request.commanderUserID	= Singleton<DataManager>.Instance.GetUserID();
					request.userID			= Singleton<DataManager>.Instance.GetUserID();
					SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestLeaveGuild, request.ToJson() );
				}
				// 추방
				else if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() ) {

					// Banishing sends the master's ID as commander and names the target by user
					// number.
					Sysanex.RequestLeaveGuild request = new Sysanex.RequestLeaveGuild();
					request.guildNo			= guildInfo.guildNo;
					request.leaveGuildType	= Sysanex.eLeaveGuildType.Banishment;
					request.commanderUserID	= Singleton<DataManager>.Instance.GetUserID();
					request.userNo			= userInfo.userNo;
					SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestLeaveGuild, request.ToJson() );
				}
			}
			else {

				// 길드 탈퇴 취소/추방 취소.
				buttonFrame.isEnabled = true;
			}
		}     
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data) {

		// 길드 탈퇴 <- 추방
		if(apiType == eServerAPIType.RequestLeaveGuild) {

			if(result == eServerResult.Success) {

				// 길드 탈퇴
				if ( userInfo.userNo == Singleton<DataManager>.Instance.GetUserNo() ) {
					
					// Clears local membership by setting guild number 0 and no member list, and
					// records now as the join-or-create time.
					guildInfo.guildNo = 0;
					guildInfo.guildMemerList = null;
					guildInfo.joinOrCreateTime = Util.Now();

					SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 탈퇴를 완료했습니다." ), 0, 2.3f );
					// Closes the message box after 0.6 seconds, once the toast has been shown.
					Invoke( "Close", 0.6f );
				}
				// 추방
				else {

					if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() ) {
						
						SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드원을 추방했습니다." ), 0, 2.3f );

						// Rebuilds the cached member array without the banished user, keeping the
						// others' order; five members with one removed becomes four.
						List<Sysanex.GuildUserInfo> memberList = new List<Sysanex.GuildUserInfo>();
						for ( int i = 0; i < guildInfo.guildMemerList.Length; i++ ) {

							Sysanex.GuildUserInfo oldInfo = guildInfo.guildMemerList[ i ];
							if ( oldInfo.userNo == userInfo.userNo )
								continue;

							memberList.Add( oldInfo );
						}
						guildInfo.guildMemerList = memberList.ToArray();
					}

					// The row is hidden rather than destroyed, and the parent grid is re-laid out
					// to close the gap.
					gameObject.SetActive( false );
					parent.grid[ 1 ].Reposition();
				}
			}
			else {
				// 길드 탈퇴 or 추방 처리 실패 했을 경우
				buttonFrame.isEnabled = true;
			}
		}
		else if ( apiType == eServerAPIType.RequestSetGuildMaster ) {
			if ( result == eServerResult.Success ) {
				// The cached master number is updated before refreshing, so the rebuilt rows and
				// later master checks see the new master.
				guildInfo.guildMasterNo = userInfo.userNo;

				// Rebuilds the member tab, which destroys this row along with the others.
				parent.RefreshGuildMember();
				SingletonMono_Destroyable<WorldMap>.Instance.worldMapGuild.RefreshHeroList();
				SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 마스터가 변경되었습니다." ), 0, 2.3f );
			}
		}
	}

	void Close() {
		// Closes the open message box with a Confirm result.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox( eMessageBoxResult.Confirm );
	}
	#endregion
}
