/*
 * Runs the guild management window, which has three tabs: guild settings, member list and join
 * requests. Show localizes the labels, enables the settings button only for the master, and forces
 * tab 0 to rebuild. ShowTab swaps the visible menu, clears that tab's grid and refills it. Tabs 0
 * and 1 fill after a 0.1 second Invoke from cached guild data; tab 2 fills after a server reply.
 * Child rows and icons receive this object so they can report selection and reach the grids.
 * Setting changes are posted to the server and copied into the cached guild info only on success.
 */
using JsonFx.Json;
using System.Collections.Generic;
using UnityEngine;



public class GuildManage : MonoBehaviour, iMessageBox, iWWWResult {

	public UIPanel[] panel;
	public UIGrid[] grid;
	public UILabel title;
	public UILabel[] tabLabel;
	public UISprite[] tabBorder;
	public GameObject[] menu;
	public UILabel guildWelcome;
	public UIInput guildWelcomeInput;
	public UILabel guildWelcomeLabel;
	public UILabel guildMessage;
	public UIInput guildMessageInput;
	public UILabel guildMessageLabel;
	public UILabel guildMark;
	public UILabel guildJoinType;
	public UIToggle toggleAuto;
	public UILabel guildJoinType1Label;
	public UIToggle toggleManual;
	public UILabel guildJoinType2Label;
	public UILabel guildChangeLabel;
	public UIButton guildChangeFrame;
	public UILabel infoNoRequestJoinList;
	/// <summary>
	/// Mark icons built for tab 0, kept in creation order; SetSelectIcon and GetSelectedIndex read
	/// the selection back from them.
	/// </summary>
	private List<GuildMarkItem> iconList = new List<GuildMarkItem>();
	/// <summary>
	/// Last join-request reply; AddGuildJoinMember builds its rows from userList.
	/// </summary>
	Sysanex.GuildRequestJoinListClass joinList;
	/// <summary>
	/// Looked up in ResetView only while still null, then reused.
	/// </summary>
	private SpringPanel springPanel;
	/// <summary>
	/// -1 means no tab is shown yet, so any ShowTab call passes the same-tab check.
	/// </summary>
	private int currentTabIndex = -1;
	/// <summary>
	/// Kept as a field so the ChangeGuild reply handler can copy the exact values that were sent
	/// into the cached guild info.
	/// </summary>
	Sysanex.RequestChangeGuildClass requestChangeGuild = new Sysanex.RequestChangeGuildClass();



	public void Show() {

		// Puts every sub-panel one depth above this window's own panel so they draw on top of it.
		for ( int i = 0; i < panel.Length; i++ )
			panel[ i ].depth = gameObject.GetComponent<UIPanel>().depth + 1;

		Util.SetTitleFont( title );
		title.text = Locale.Text( "길드 관리" );

		tabLabel[ 0 ].text = Locale.Text( "길드 관리" );
		tabLabel[ 1 ].text = Locale.Text( "길드원 관리" );
		tabLabel[ 2 ].text = Locale.Text( "가입 관리" );

		guildWelcome.text			= Locale.Text( "길드 소개" );
		guildMessage.text			= Locale.Text( "길드 메시지" );
		guildMark.text				= Locale.Text( "길드 마크" );
		guildJoinType.text			= Locale.Text( "가입 방식" );
		guildJoinType1Label.text	= Locale.Text( "즉시" );
		guildJoinType2Label.text	= Locale.Text( "승인" );
		guildChangeLabel.text		= Locale.Text( "변경하기" );
		infoNoRequestJoinList.text	= Locale.Text( "가입 신청한 유저가 없습니다." );



		// 길드 마스터만 접근 가능
		if ( Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() )
			guildChangeFrame.isEnabled = true;
		else
			guildChangeFrame.isEnabled = false;



		infoNoRequestJoinList.gameObject.SetActive( false );

		// Reset so that ShowTab(0) below is not skipped when the window is shown again on the tab
		// it was left on.
		currentTabIndex = -1;
		ShowTab( 0 );
	}

	void ShowTab(int tabIndex) {

		// Clicking the tab that is already open does nothing, so its list is not rebuilt.
		if ( currentTabIndex == tabIndex )
			return;
		else
			currentTabIndex = tabIndex;




		// The chosen tab's label and border get the highlight colour; every other tab gets the
		// plain one.
		for(int i = 0; i < tabLabel.Length; i++) {
			
			if(tabIndex == i) {
				tabLabel[i].color = Util.ToColor(240, 175, 60);
				tabBorder[i].color = Util.ToColor(240, 175, 60);
			} else {
				tabLabel[i].color = Util.ToColor(255, 235, 171);
				tabBorder[i].color = Util.ToColor(255, 235, 171);
			}
		}



		for(int i = 0; i < menu.Length; i++)
			menu[ i ].SetActive( false );
		menu[ currentTabIndex ].SetActive( true );



		// Clears the new tab's old rows before it is refilled.
		Util.DestroyChild( grid[ currentTabIndex ].gameObject, true );
		// Cancels any delayed build still pending from an earlier tab. Those builders add into
		// grid[currentTabIndex], so they would otherwise fill the newly opened tab's grid.
		CancelInvoke();



		UserGuildInfo guildInfo;
		switch ( currentTabIndex )	{

			// 길드 관리 탭
			case 0:
				guildInfo					= Singleton<DataManager>.Instance.userData.userGuildData.guildInfo;
				guildWelcomeInput.value		= guildInfo.guildWelcome;
				guildWelcomeLabel.text		= guildInfo.guildWelcome;
				guildMessageInput.value		= guildInfo.guildMessage;
				guildMessageLabel.text		= guildInfo.guildMessage;

				// Exactly one toggle is set: manual join on means approval mode, off means instant
				// join.
				if ( guildInfo.guildManualJoin ) {
					toggleAuto.value	= false;
					toggleManual.value	= true;
				}
				else {
					toggleAuto.value	= true;
					toggleManual.value	= false;
				}

			
				// The icons are built a moment later, not during this call.
				Invoke( "AddGuildMarkItem", 0.1f );
				break;

			// 길드원 관리 탭
			case 1:
				Invoke( "AddGuildMember", 0.1f );
				break;

			// 가입 관리 탭
			case 2:
				// The empty-list notice stays hidden until the reply shows there are no requests.
				infoNoRequestJoinList.gameObject.SetActive( false );

				Sysanex.RequestGuildRequestJoinListClass request = new Sysanex.RequestGuildRequestJoinListClass();
				request.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
				// The reply comes back through OnResult, which either builds the rows or shows the
				// empty notice.
				SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildRequestJoinList, request.ToJson() );
				break;
		}
	}



	/// <summary>
	/// Called by a member row after the guild master changes; rebuilds the member list only when
	/// that tab is on screen.
	/// </summary>
	public void RefreshGuildMember() {

		if ( currentTabIndex != 1 )
			return;

		Util.DestroyChild( grid[ 1 ].gameObject, true );
		Invoke( "AddGuildMember", 0.1f );
	}

	private void AddGuildMarkItem() {

		iconList.Clear();

		// Creates icons for mark indices 1 through 49, and each preselects itself if it matches
		// the guild's current mark. Index 0 is never created, which GetSelectedIndex relies on.
		for(int i = 1; i <= 49; i++) {
			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildMarkItem" );
			go.transform.SetParent( grid[ currentTabIndex ].transform );
			go.transform.localScale = new Vector3( 1f, 1f, 1f );
			go.transform.localPosition = Vector3.zero;

			GuildMarkItem item = go.GetComponent<GuildMarkItem>();
			item.Init( this, i );
			iconList.Add( item );
		}

		ResetView();
	}

	private void AddGuildMember() {

		// Builds rows from the locally cached member list, with no server call.
		Sysanex.GuildUserInfo[] memberList = Singleton<DataManager>.Instance.userData.userGuildData.GetGuildMemberList();
		foreach ( Sysanex.GuildUserInfo userInfo in memberList ) {

			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildMemberItem" );
			go.transform.SetParent( grid[ currentTabIndex ].transform );
			go.transform.localScale = new Vector3( 1f, 1f, 1f );
			go.transform.localPosition = Vector3.zero;

			GuildMemberItem item = go.GetComponent<GuildMemberItem>();
			// A row is labelled as master when its user number equals the guild's master number.
			if ( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMasterNo == userInfo.userNo )
				item.Init( this, userInfo, true );
			else
				item.Init( this, userInfo, false );
		}

		ResetView();
	}

	private void AddGuildJoinMember() {

		// Reached only after OnResult has checked that userList is non-null and non-empty.
		foreach ( Sysanex.GuildUserInfo userInfo in joinList.userList ) {
			
			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildMemberJoinItem" );
			go.transform.SetParent( grid[ currentTabIndex ].transform );
			go.transform.localScale = new Vector3( 1f, 1f, 1f );
			go.transform.localPosition = Vector3.zero;

			GuildMemberJoinItem item = go.GetComponent<GuildMemberJoinItem>();
			item.Init( this, userInfo );
		}

		ResetView();
	}

	/// <summary>
	/// Shared tail of all three builders. It lays out the grid, then moves the scroll panel to a
	/// fixed start position and clip offset: one pair for tab 0, another for tabs 1 and 2.
	/// </summary>
	private void ResetView() {

		grid[ currentTabIndex ].Reposition();

		if ( currentTabIndex == 0 ) {
			panel[ currentTabIndex ].transform.localPosition = new Vector3( 68.9502f, -41.2f, 0 );
			panel[ currentTabIndex ].clipOffset = new Vector2( 0f, -40f );
		}
		else {
			panel[ currentTabIndex ].transform.localPosition = new Vector3( 0f, -59.4f, 0 );
			panel[ currentTabIndex ].clipOffset = new Vector2( 0f, -299.29f );
		}


		// 스크롤 위치 초기화
		if( springPanel == null )
			springPanel = panel[ currentTabIndex ].transform.transform.GetComponent<SpringPanel>();
		// Stops any running spring animation and retargets it to the new position, so it does not
		// pull the panel back to the old scroll spot.
		if( springPanel != null ) {
			springPanel.StopAllCoroutines();
			springPanel.target = panel[ currentTabIndex ].transform.localPosition;
		}
	}

	/// <summary>
	/// Keeps a single selection: clears every icon, then marks the clicked one.
	/// </summary>
	public void SetSelectIcon(GuildMarkItem item) {

		for ( int i = 0; i < iconList.Count; i++ )
			iconList[ i ].SetSelect( false );

		item.SetSelect( true );
	}

	/// <summary>
	/// Returns the mark index of the first selected icon, or 0 when none is selected. Real marks
	/// start at 1, so 0 means no choice.
	/// </summary>
	private int GetSelectedIndex() {

		for ( int i = 0; i < iconList.Count; i++ ) {

			GuildMarkItem item = iconList[ i ];
			if ( item.IsSelected() )
				return item.GetIndex();
		}

		return 0;
	}

	#region Onclick
	public void OnClick_Tab1() {

		SoundManager.PlayButtonClick();
		ShowTab( 0 );
	}

	public void OnClick_Tab2() {

		SoundManager.PlayButtonClick();
		ShowTab( 1 );
	}

	public void OnClick_Tab3() {

		SoundManager.PlayButtonClick();
		ShowTab( 2 );
	}

	public void OnClick_Change() {

		SoundManager.PlayButtonClick();

		// Locale로 하면 Label의 printedSize.x 가 글자 길이를 측정할 때마다 크기가 너무 다르게 기록됨. 강제 초기화 해준후 체크.
		guildWelcomeInput.value = guildWelcomeLabel.text;
		if ( guildWelcomeLabel.printedSize.x < 20 ) {
			SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 소개가 너무 짧습니다." ), 0, 2.3f );
			return;
		}
		if ( guildWelcomeLabel.printedSize.x > 300 ) {
			SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 소개가 너무 깁니다." ), 0, 2.3f );
			return;
		}

		// Blocks the request when no mark is selected, for example before tab 0's icons have been
		// built.
		if(GetSelectedIndex() == 0) {
			SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 마크를 선택해주세요." ), 0, 2.3f );
			return;
		}

		// Stays disabled until the ChangeGuild reply arrives, so a second request cannot be sent
		// meanwhile.
		guildChangeFrame.isEnabled = false;

		requestChangeGuild.guildNo			= Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
		requestChangeGuild.guildWelcome		= guildWelcomeLabel.text;
		requestChangeGuild.guildMessage		= guildMessageLabel.text;
		requestChangeGuild.guildMark		= GetSelectedIndex();
		// Only the manual toggle decides the join type; the auto toggle is never read here.
		requestChangeGuild.joinManual		= toggleManual.value;
		requestChangeGuild.userID			= Singleton<DataManager>.Instance.GetUserID();

		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.ChangeGuild, requestChangeGuild.ToJson() );
	}
	#endregion



	#region EventHandler
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
		
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data) {

		if(apiType == eServerAPIType.ChangeGuild) {
			// Re-enabled on every reply, whether it succeeded or not.
			guildChangeFrame.isEnabled = true;

			if ( result == eServerResult.Success ) {
				// Only a successful reply updates the cached guild info from requestChangeGuild,
				// so a failure leaves local data unchanged.
				UserGuildInfo guildInfo		= Singleton<DataManager>.Instance.userData.userGuildData.guildInfo;
				guildInfo.guildMessage		= requestChangeGuild.guildMessage;
				guildInfo.guildWelcome		= requestChangeGuild.guildWelcome;
				guildInfo.guildMark			= requestChangeGuild.guildMark;
				guildInfo.guildManualJoin	= requestChangeGuild.joinManual;

				SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 설정을 변경했습니다." ), 0, 2.3f );
			}
		}
		else if ( apiType == eServerAPIType.RequestGuildRequestJoinList ) {
			if ( result == eServerResult.Success ) {

				joinList = (Sysanex.GuildRequestJoinListClass)data;
				// A null list and an empty list both show the no-requests notice; otherwise the
				// rows are built.
				if ( joinList.userList == null )
					infoNoRequestJoinList.gameObject.SetActive( true );
				else if ( joinList.userList.Length == 0 )
					infoNoRequestJoinList.gameObject.SetActive( true );
				else
					AddGuildJoinMember();
			}
		}
	}
	#endregion
}
