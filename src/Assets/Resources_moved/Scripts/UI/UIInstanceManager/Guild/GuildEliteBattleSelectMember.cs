/*
 * Lets the guild master pick the elite battle squad. It lists every guild member except the
 * master, sorted by highest cleared stage, each row with a toggle. OnClick_Setting builds the
 * squad from the first entry of the guild member list followed by every toggled member, requires
 * exactly four entries, then sends RequestSetGuildBattleEliteSquad. On success the squad is stored
 * in the local guild info and the message box closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildEliteBattleSelectMember : MonoBehaviour, iMessageBox, iWWWResult
{
	public UIPanel panel;
	public UIGrid grid;
	public UILabel title;
	public UILabel info;
	public UILabel buttonLabel;
	public UIButton button;

	private SpringPanel springPanel;

	/// <summary>
	/// Row components in display order; OnClick_Setting reads their toggles.
	/// </summary>
	private List<GuildEliteBattleSelectMemberItem> memberList = new List<GuildEliteBattleSelectMemberItem>();
	/// <summary>
	/// User numbers built by OnClick_Setting and reused by OnResult to update local data. The
	/// button stays disabled while the request is in flight, so a second click cannot rebuild the
	/// list before the reply.
	/// </summary>
	private List<int> squad = new List<int>();

	public void Show()
	{
		this.panel.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;

		Util.SetTitleFont( this.title );
		this.title.text = Locale.Text( "길드 정예전 출전 멤버 설정" );

		this.info.text = Locale.Text( "* 이번 시즌 길드 정예전에 출전할 멤버 3명을 선택해주세요.\r\n한 번 설정하면 시즌 중에는 변경할 수 없으며,\r\n다음 시즌에 다시 설정 할 수 있습니다." );

		this.buttonLabel.text = Locale.Text( "정예 멤버 설정" );
		this.button.isEnabled = true;

		Util.DestroyChild( this.grid.gameObject, true );

		// The rows are built by AddItem after a 0.1 second delay.
		this.Invoke( "AddItem", 0.1f );
	}

	private void AddItem()
	{
		this.memberList.Clear();
		GuildUserInfo[] guildMemerList = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMemerList;

		List<GuildUserInfo> list = new List<GuildUserInfo>();
		list.AddRange( guildMemerList );
		// Sorts descending by realMaxClearStage, so stages 120, 80 and 95 are listed as 120, 95,
		// 80.
		list.Sort( delegate(GuildUserInfo a, GuildUserInfo b) {
			return b.realMaxClearStage.CompareTo( a.realMaxClearStage );
		} );

		for ( int i = 0; i < list.Count; i++ )
		{
			// The master gets no row, so the master cannot be toggled.
			if ( list[i].userNo == Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMasterNo )
			{
				continue;
			}

			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildEliteBattleSelectMemberItem" );
			go.transform.SetParent( this.grid.transform );
			go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			go.transform.localPosition = Vector3.zero;

			GuildEliteBattleSelectMemberItem item = go.GetComponent<GuildEliteBattleSelectMemberItem>();
			item.Init( list[i] );

			this.memberList.Add( item );
		}

		this.ResetView();
	}

	public void OnClick_Setting()
	{
		SoundManager.PlayButtonClick();

		this.squad.Clear();
		// The first entry of guildMemerList is added ahead of any toggled members.
		this.squad.Add( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMemerList[0].userNo );
		for ( int i = 0; i < this.memberList.Count; i++ )
		{
			if ( this.memberList[i].toggle.value )
			{
				this.squad.Add( this.memberList[i].GetUserInfo().userNo );
			}
		}

		//길드장은 멤버 목록에 포함이 된다? 길드장을 무조건 넣어서 관리한다. 클라이언트에서도
		if ( squad.Count != 4 )
		{
			// Reached with 3 or 5 entries when two or four members are toggled. The button stays
			// enabled so the user can try again.
			SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "길드 정예전 멤버 3명을 선택해주세요." ), 0, 2.3f );
			return;
		}
		
		this.DoSetting();
	}

	private void DoSetting()
	{
		// The button stays disabled until the server answers and is re-enabled only on failure.
		this.button.isEnabled = false;

		RequestSetGuildBattleEliteSquad req = new RequestSetGuildBattleEliteSquad();
		req.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
		req.squad = this.squad.ToArray();

		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestSetGuildBattleEliteSquad, req.ToJson() );
	}

	private void ResetView()
	{
		this.grid.Reposition();
		// Fixed start position with a matching clip offset; any running spring is then stopped at
		// that position.
		this.panel.transform.localPosition = new Vector3( 0f, -47.6f, 0f );
		this.panel.clipOffset = new Vector2( 0f, 32.8f );

		if ( this.springPanel == null )
		{
			this.springPanel = this.panel.transform.GetComponent<SpringPanel>();
		}

		if ( this.springPanel != null )
		{
			this.springPanel.StopAllCoroutines();
			this.springPanel.target = this.panel.transform.localPosition;
		}
	}

	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{

	}

	// iWWWResult implementation
	public void OnResult( eServerAPIType apiType, eServerResult result, object data )
	{
		// On success, the local guild info gets the same squad that was sent. On any other result,
		// the button is re-enabled and an error toast is shown.
		if ( apiType == eServerAPIType.RequestSetGuildBattleEliteSquad )
		{
			if ( result == eServerResult.Success )
			{
				Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.eliteSquad = this.squad.ToArray();
				SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox( eMessageBoxResult.Confirm );
			}
			else
			{
				this.button.isEnabled = true;
				SingletonMono_Destroyable<Toast>.Instance.Show( eToastType.CenterMessage, Locale.Text( "에러가 발생했습니다." ), 0, 2.3f );
			}
		}
	}
}
