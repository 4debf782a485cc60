/*
 * Shows a guild member's battle formation. Show resets each position slot to its index and asks
 * the server for that member's formation. OnResult stores the reply and calls SetFormation to
 * place the heroes.
 */
using System.Collections.Generic;
using UnityEngine;



public class GuildMemberBattleFormation : MonoBehaviour, iWWWResult {

	public UIGrid grid;
	public UILabel title;
	public GuildBattleHeroPositionItem[] positionList;
	Sysanex.GuildMemberFormationInfoClass formationData;



	public void Show(int userNo) {

		Util.SetTitleFont( title );
		title.text = Locale.Text( "길드원 전투 진형 정보" );



		for ( int i = 0; i < positionList.Length; i++ )
			positionList[ i ].Init( i );



		// 길드원 전투 진형 요청
		Sysanex.RequestGuildMemberFormationInfoClass data = new Sysanex.RequestGuildMemberFormationInfoClass();
		data.userNo = userNo;
		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildMemberFormation, data.ToJson() );
	}

	// 진형 배치
	void SetFormation() {

		// Each formation slot holds a user number, and slot i receives the first ally hero with
		// that number. Slots with no match stay as Init left them.
		List<GuildBattleHeroInfo> heroList = SingletonMono<WorldMapGuild>.Instance.guildMenuBattle.GetAllyHeroList();
		for ( int i = 0; i < formationData.position.positionList.Length; i++ ) {

			for(int j = 0; j < heroList.Count; j++) {
				if ( formationData.position.positionList[ i ] == heroList[ j ].userNo ) {
					positionList[ i ].SetHero( heroList[ j ] );
					break;
				}
			}
		}
	}



	#region EventHandler
	public void OnResult(eServerAPIType apiType, eServerResult result, object data) {

		// 길드원 전투 진형 정보
		if ( apiType == eServerAPIType.RequestGuildMemberFormation ) {
			if ( result == eServerResult.Success ) {
				formationData = (Sysanex.GuildMemberFormationInfoClass)data;
				SetFormation();
			}
		}
	}
	#endregion
}
