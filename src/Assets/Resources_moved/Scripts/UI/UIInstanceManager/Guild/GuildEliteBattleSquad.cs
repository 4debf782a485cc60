/*
 * Shows the player's guild elite squad as read-only rows. Show clears the grid; if the local squad
 * is null or empty, it only shows a notice that the master has not set one. Otherwise AddItem runs
 * after 0.1 seconds, looks up each squad userNo among the guild members and adds one row per
 * entry, in squad order.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildEliteBattleSquad : MonoBehaviour
{
	public UIGrid grid;
	public UILabel title;
	public UILabel info;
	public UILabel info2;

	public void Show()
	{
		Util.SetTitleFont( this.title );
		this.title.text = Locale.Text( "길드 정예전 출전 멤버" );

		this.info.text = Locale.Text( "* 길드 마스터가 설정한 이번 시즌 길드 정예전에\r\n출전할 멤버입니다." );
		// The notice starts hidden and is shown only for a missing or empty squad.
		this.info2.gameObject.SetActive( false );
		this.info2.text = Locale.Text( "길드 마스터가 아직 설정하지 않았습니다." );

		Util.DestroyChild( grid.gameObject, true );

		if ( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.eliteSquad == null )
		{
			this.info2.gameObject.SetActive( true );
			return;
		}

		if ( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.eliteSquad.Length == 0 )
		{
			this.info2.gameObject.SetActive( true );
			return;
		}

		this.Invoke( "AddItem", 0.1f );
	}

	private void AddItem()
	{
		int[] eliteSquadList = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.eliteSquad;
		List<GuildUserInfo> list = new List<GuildUserInfo>();

		// Each userNo is resolved through GetGuildMember, and list keeps the squad's order.
		for ( int i = 0; i < eliteSquadList.Length; i++ )
		{
			list.Add( Singleton<DataManager>.Instance.userData.userGuildData.GetGuildMember( eliteSquadList[i] ) );
		}

		for ( int i = 0; i < list.Count; i++ )
		{
			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildEliteBattleSquadItem" );
			go.transform.SetParent( this.grid.transform );
			go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			go.transform.localPosition = Vector3.zero;

			GuildEliteBattleSquadItem item = go.GetComponent<GuildEliteBattleSquadItem>();
			item.Init( list[i] );
		}

		this.grid.Reposition();
	}
}
