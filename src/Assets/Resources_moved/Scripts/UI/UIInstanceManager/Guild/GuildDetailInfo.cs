/*
 * Drives a four-tab guild information window that shows either the player's own guild, read from
 * DataManager's user guild data, or another guild fetched from the server by guild number. Show()
 * fills the header from local data. Show(int) hands the player's own guild to Show(), and for any
 * other guild sends RequestGuildDetailInfo; OnResult then stores the reply in guildDetailData and
 * fills the header from it. ShowTab highlights one tab and, the first time a tab opens, schedules
 * AddItem, which builds that tab's rows from guildDetailData when it is set and from local data
 * otherwise. Building the home tab also puts guild members onto world-map hero spots.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildDetailInfo : MonoBehaviour, iWWWResult
{
	/// <summary>
	/// Scroll panel per tab, indexed like grid, tabLabel, tabBorder, tabMenu, springPanel and
	/// inited. Show loops over panel.Length and ShowTab over tabLabel.Length, so the other arrays
	/// need at least that many entries.
	/// </summary>
	public UIPanel[] panel = new UIPanel[4];
	public UIGrid[] grid;
	public UILabel title;
	public UILabel[] tabLabel;
	public UISprite[] tabBorder;
	public GameObject[] tabMenu;

	public UISprite guildIcon;
	public UILabel guildLevel;
	public UILabel guildName;
	public UISprite guildExpProgress;

	/// <summary>
	/// Index of the visible tab, 0 to 3. AddItem and ResetView read it when they run, so a delayed
	/// build targets the tab selected when Invoke fires.
	/// </summary>
	private int currentTabIndex = 0;
	private UserGuildData guildData = null;
	/// <summary>
	/// Server reply for another guild. While it is null, every tab reads the player's own guild
	/// from DataManager. Both Show overloads reset it to null so data from an earlier guild is not
	/// reused.
	/// </summary>
	private GuildDetailInfoClass guildDetailData = null;
	/// <summary>
	/// SpringPanel per tab, looked up lazily by ResetView the first time that tab is reset.
	/// </summary>
	private SpringPanel[] springPanel = new SpringPanel[4];
	/// <summary>
	/// Per-tab flag that AddItem sets once that tab's rows are built. ShowTab does not rebuild a
	/// tab that is already flagged, and both Show overloads clear all four flags.
	/// </summary>
	private bool[] inited = new bool[4];

	/// <summary>
	/// Shows the player's own guild: clears the cached reply and the built flags, sets the title
	/// and tab labels, fills the header from local guild data, then opens the home tab with
	/// loading.
	/// </summary>
	public void Show()
	{
		this.guildDetailData = null;

		for ( int i = 0; i < panel.Length; i++ )
		{
			// Each tab panel is drawn one depth above this window's own UIPanel, so its list
			// renders on top of the window.
			panel[i].depth = GetComponent<UIPanel>().depth + 1;
			this.inited[i] = false;
		}

		Util.SetTitleFont( title );
		title.text = Locale.Text( "길드 정보" );

		tabLabel[0].text = Locale.Text( "길드 홈" );
		tabLabel[1].text = Locale.Text( "길드원 목록" );
		tabLabel[2].text = Locale.Text( "길드 마스터 연구" );
		tabLabel[3].text = Locale.Text( "길드원 연구" );

		guildData = Singleton<DataManager>.Instance.userData.userGuildData;

		guildIcon.spriteName = Util.GetGuildIcon( guildData.guildInfo.guildMark );
		guildIcon.GetComponent<UIButton>().normalSprite = guildIcon.spriteName;

		guildName.text = guildData.guildInfo.guildName;

		guildLevel.text = string.Format( "Lv {0}", guildData.GetGuildLevel() );
		guildExpProgress.fillAmount = guildData.GetGuildExpProgress();

		this.ShowTab( 0 );
	}

	/// <summary>
	/// Opens the window for the guild numbered guildNo. First it clears the home tab's rows and
	/// hides every member spot so nothing stale shows while waiting. The player's own guild goes to
	/// Show(). For any other guild it resets the flags and labels and requests the details;
	/// OnResult completes the window.
	/// </summary>
	public void Show( int guildNo )
	{
		Util.DestroyChild( grid[0].gameObject, true );

		List<WorldMapHero> spotList = SingletonMono<WorldMapGuild>.Instance.GetMemberSpotList2();
		for ( int i = 0; i < spotList.Count; i++ )
		{
			spotList[i].SetShow( false );
		}

		// With loadData false this only selects and highlights tab 0. Its rows are built later, by
		// Show() or by OnResult.
		this.ShowTab( 0, false );

		if ( guildNo == Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo )
		{
			this.Show();
			return;
		}

		this.guildDetailData = null;

		for ( int i = 0; i < panel.Length; i++ )
		{
			panel[i].depth = GetComponent<UIPanel>().depth + 1;
			this.inited[i] = false;
		}

		Util.SetTitleFont( title );
		title.text = Locale.Text( "길드 정보" );

		tabLabel[0].text = Locale.Text( "길드 홈" );
		tabLabel[1].text = Locale.Text( "길드원 목록" );
		tabLabel[2].text = Locale.Text( "길드 마스터 연구" );
		tabLabel[3].text = Locale.Text( "길드원 연구" );

		RequestGuildDetailInfoClass req = new RequestGuildDetailInfoClass();
		req.guildNo = guildNo;

		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildDetailInfo, req.ToJson() );
	}

	/// <summary>
	/// While the home tab is showing, hides its tab menu whenever a ShowUserInfo message box is
	/// open and shows it again once that box is gone. Other tabs are left as they are.
	/// </summary>
	void Update()
	{
		if ( this.currentTabIndex != 0 )
		{
			return;
		}

		if ( SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox( eMessageBoxType.ShowUserInfo ) )
		{
			if ( this.tabMenu[this.currentTabIndex].activeSelf )
			{
				this.tabMenu[this.currentTabIndex].SetActive( false );
			}
		}
		else
		{
			this.tabMenu[this.currentTabIndex].SetActive( true );
		}
	}

	/// <summary>
	/// Colours the chosen tab gold, dims the others and activates only the chosen tab's menu. When
	/// loadData is true and the tab has not been built, it clears that tab's grid and schedules
	/// AddItem after 0.1 seconds. CancelInvoke drops any AddItem still pending from a quick earlier
	/// switch, so the build runs once, for the latest tab.
	/// </summary>
	private void ShowTab( int tabIndex, bool loadData = true )
	{
		this.currentTabIndex = tabIndex;

		for ( int j = 0; j < this.tabLabel.Length; j++ )
		{
			if ( tabIndex == j )
			{
				this.tabMenu[j].SetActive( true );
				this.tabLabel[j].color = Util.ToColor( 240, 175, 60 );
				this.tabBorder[j].color = Util.ToColor( 240, 175, 60 );
			}
			else
			{
				this.tabMenu[j].SetActive( false );
				this.tabLabel[j].color = Util.ToColor( 255, 235, 171 );
				this.tabBorder[j].color = Util.ToColor( 255, 235, 171 );
			}
		}

		if ( !this.inited[this.currentTabIndex] && loadData )
		{
			Util.DestroyChild( grid[this.currentTabIndex].gameObject, true );

			this.CancelInvoke();
			this.Invoke( "AddItem", 0.1f );
		}
	}

	/// <summary>
	/// Builds the rows for whichever tab is current when the delayed call fires, marks that tab
	/// built and resets its scroll position.
	/// </summary>
	private void AddItem()
	{
		switch ( this.currentTabIndex )
		{
		case 0:
			this.AddGuildLevelInfoItem();
			break;
		case 1:
			this.AddGuildMemberItem();
			break;
		case 2:
			this.AddGuildMasterResearch();
			break;
		case 3:
			this.AddGuildUserResearch();
			break;
		}

		this.inited[this.currentTabIndex] = true;

		this.ResetView();
	}

	/// <summary>
	/// Creates ten level rows, for levels 1 to 10. For another guild, each row gets a new
	/// UserGuildInfo whose only set field is the level derived from the reply's guildExp. For the
	/// player's own guild, the stored guildInfo is passed instead. Afterwards the members are
	/// placed on the map spots.
	/// </summary>
	private void AddGuildLevelInfoItem()
	{
		UserGuildInfo guildInfo = null;
		if ( this.guildDetailData != null )
		{
			guildInfo = new UserGuildInfo();
			guildInfo.guildLevel = Util.GetGuildLevel( guildDetailData.guildExp );
		}

		for ( int i = 1; i <= 10; i++ )
		{
			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildLevelInfoItem" );
			go.transform.SetParent( grid[this.currentTabIndex].transform );
			go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			go.transform.localPosition = Vector3.zero;

			GuildLevelInfoItem item = go.GetComponent<GuildLevelInfoItem>();
			if ( this.guildDetailData == null )
			{
				item.Init( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo, i );
			}
			else
			{
				item.Init( guildInfo, i );
			}
		}

		UpdateGuildMember();
	}

	/// <summary>
	/// Hides every member spot, then gives member i to spot i in list order, flagging members whose
	/// userNo is in the elite squad. A null member list leaves all spots hidden.
	/// </summary>
	private void UpdateGuildMember()
	{
		GuildUserInfo[] memberList = null;
		int masterNo = 0;
		int[] eliteSquad = null;
		if ( this.guildDetailData == null )
		{
			memberList = this.guildData.GetGuildMemberList();
			masterNo = this.guildData.guildInfo.guildMasterNo;
			eliteSquad = this.guildData.guildInfo.eliteSquad;
		}
		else
		{
			memberList = this.guildDetailData.memberList;
			masterNo = this.guildDetailData.guildMasterNo;
			eliteSquad = this.guildDetailData.eliteSquad;
		}

		List<WorldMapHero> spotList = SingletonMono<WorldMapGuild>.Instance.GetMemberSpotList2();
		for ( int i = 0; i < spotList.Count; i++ )
		{
			spotList[i].SetShow( false );
		}

		if ( memberList == null )
		{
			return;
		}

		for ( int i = 0; i < memberList.Length; i++ )
		{
			GuildUserInfo member = memberList[i];

			bool isPrestigeSquad = false;
			// The master is never flagged. For example, with masterNo 7 and eliteSquad {7, 12},
			// user 7 is not flagged and user 12 is.
			if ( member.userNo != masterNo && eliteSquad != null )
			{
				for ( int j = 0; j < eliteSquad.Length; j++ )
				{
					if ( member.userNo == eliteSquad[j] )
					{
						isPrestigeSquad = true;
						break;
					}
				}
			}

			spotList[i].SetUserInfo( member, isPrestigeSquad );
			spotList[i].SetLayer( eLayerType.GuildUIUnit );
		}
	}

	/// <summary>
	/// Adds one row per member. The third Init argument is true only for the member whose userNo
	/// equals the master number.
	/// </summary>
	private void AddGuildMemberItem()
	{
		GuildUserInfo[] memberList = null;
		int masterNo = 0;
		if ( this.guildDetailData == null )
		{
			memberList = this.guildData.GetGuildMemberList();
			masterNo = this.guildData.guildInfo.guildMasterNo;
		}
		else
		{
			memberList = this.guildDetailData.memberList;
			masterNo = this.guildDetailData.guildMasterNo;
		}

		for ( int i = 0; i < memberList.Length; i++ )
		{
			GuildUserInfo member = memberList[i];

			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildMemberItemEx" );
			go.transform.SetParent( grid[this.currentTabIndex].transform );
			go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			go.transform.localPosition = Vector3.zero;

			GuildMemberItem item = go.GetComponent<GuildMemberItem>();
			if ( masterNo == member.userNo )
			{
				item.Init( null, member, true );
			}
			else
			{
				item.Init( null, member, false );
			}
		}

		this.ResetView();
	}

	/// <summary>
	/// For the player's own guild, adds one row per stored master research entry. For another
	/// guild, builds a UserGuildMasterResearchInfo for each reply entry, using the loop index as
	/// both its index and its eMasterResearchType, and copies only the level. Entry i is therefore
	/// shown as research type i.
	/// </summary>
	private void AddGuildMasterResearch()
	{
		if ( this.guildDetailData == null )
		{
			List<UserGuildMasterResearchInfo> masterResearchList = Singleton<DataManager>.Instance.userData.userGuildData.masterResearchList;

			for ( int i = 0; i < masterResearchList.Count; i++ )
			{
				GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildResearchMasterItemEx" );
				go.transform.SetParent( grid[this.currentTabIndex].transform );
				go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				go.transform.localPosition = Vector3.zero;

				GuildResearchMasterItem item = go.GetComponent<GuildResearchMasterItem>();
				item.Init( masterResearchList[i] );
			}
		}
		else
		{
			UserGuildResearchMasterInfoClass[] masterResearchList = this.guildDetailData.masterResearchList;
			UserGuildMasterResearchInfo prevInfo = null;
			for ( int i = 0; i < masterResearchList.Length; i++ )
			{
				GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildResearchMasterItemEx" );
				go.transform.SetParent( grid[this.currentTabIndex].transform );
				go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				go.transform.localPosition = Vector3.zero;

				GuildResearchMasterItem item = go.GetComponent<GuildResearchMasterItem>();
				UserGuildMasterResearchInfo info = new UserGuildMasterResearchInfo( prevInfo, (eMasterResearchType)i );
				info.index = i;
				info.level = masterResearchList[i].level;
				item.Init( info );
			}
		}
	}

	/// <summary>
	/// Works like the master research tab. For another guild, entry i becomes eUserResearchType i,
	/// and its exp and startResearchTime are copied from the reply.
	/// </summary>
	private void AddGuildUserResearch()
	{
		if ( this.guildDetailData == null )
		{
			List<UserGuildUserResearchInfo> userResearchList = Singleton<DataManager>.Instance.userData.userGuildData.userResearchList;

			for ( int i = 0; i < userResearchList.Count; i++ )
			{
				GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildResearchUserItemEx" );
				go.transform.SetParent( grid[this.currentTabIndex].transform );
				go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				go.transform.localPosition = Vector3.zero;

				GuildResearchUserItem item = go.GetComponent<GuildResearchUserItem>();
				item.Init( userResearchList[i] );
			}
		}
		else
		{
			UserGuildResearchUserInfoClass[] userResearchList = this.guildDetailData.userResearchList;
			UserGuildUserResearchInfo prevInfo = null;
			for ( int i = 0; i < userResearchList.Length; i++ )
			{
				GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildResearchUserItemEx" );
				go.transform.SetParent( grid[this.currentTabIndex].transform );
				go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				go.transform.localPosition = Vector3.zero;

				GuildResearchUserItem item = go.GetComponent<GuildResearchUserItem>();
				UserGuildUserResearchInfo info = new UserGuildUserResearchInfo( prevInfo, (eUserResearchType)i );
				info.index = i;
				info.exp = userResearchList[i].exp;
				info.startResearchTime = userResearchList[i].startResearchTime;
				item.Init( info );
			}
		}
	}

	/// <summary>
	/// Repositions the current grid and moves its panel back to a fixed start, with the home tab
	/// placed lower than the other tabs. localPosition and clipOffset are set together so the
	/// visible region stays aligned. Any running spring is stopped and pointed at the new position
	/// so it does not pull the list elsewhere.
	/// </summary>
	private void ResetView()
	{
		this.grid[currentTabIndex].Reposition();
		if ( this.currentTabIndex == 0 )
		{
			this.panel[this.currentTabIndex].transform.localPosition = new Vector3( 0, -224.1f, 0f );
			this.panel[this.currentTabIndex].clipOffset = new Vector2( 0, -93.7f );
		}
		else
		{
			this.panel[this.currentTabIndex].transform.localPosition = new Vector3( 0, 12.5f, 0f );
			this.panel[this.currentTabIndex].clipOffset = new Vector2( 0, -152.8f );
		}

		if ( this.springPanel[this.currentTabIndex] == null )
		{
			this.springPanel[this.currentTabIndex] = this.panel[this.currentTabIndex].transform.GetComponent<SpringPanel>();
		}

		if ( this.springPanel[this.currentTabIndex] != null )
		{
			this.springPanel[this.currentTabIndex].StopAllCoroutines();
			this.springPanel[this.currentTabIndex].target = this.panel[this.currentTabIndex].transform.localPosition;
		}
	}

	/// <summary>
	/// The four tab buttons each play the click sound and open tabs 0 to 3 in turn, with loading.
	/// </summary>
	public void OnClick_Tab1()
	{
		SoundManager.PlayButtonClick();
		this.ShowTab( 0 );
	}

	public void OnClick_Tab2()
	{
		SoundManager.PlayButtonClick();
		this.ShowTab( 1 );
	}

	public void OnClick_Tab3()
	{
		SoundManager.PlayButtonClick();
		this.ShowTab( 2 );
	}

	public void OnClick_Tab4()
	{
		SoundManager.PlayButtonClick();
		this.ShowTab( 3 );
	}

	/// <summary>
	/// Handles only a successful RequestGuildDetailInfo reply. The reply becomes guildDetailData,
	/// and the header level and progress bar are derived from guildExp through Util. Tab 0 is then
	/// opened with loading, so its rows are built from the reply. Any other result leaves the
	/// window as Show(int) left it.
	/// </summary>
	public void OnResult( eServerAPIType apiType, eServerResult result, object data )
	{
		if ( apiType == eServerAPIType.RequestGuildDetailInfo && result == eServerResult.Success )
		{
			this.guildDetailData = (GuildDetailInfoClass)data;

			this.guildIcon.spriteName = Util.GetGuildIcon( guildDetailData.guildMark );
			this.guildIcon.GetComponent<UIButton>().normalSprite = guildIcon.spriteName;

			this.guildName.text = this.guildDetailData.guildName;

			this.guildLevel.text = string.Format( "Lv {0}", Util.GetGuildLevel( guildDetailData.guildExp ) );
			this.guildExpProgress.fillAmount = Util.GetGuildExpProgress( guildDetailData.guildExp );

			this.ShowTab( 0 );
		}
	}
}
