/*
 * Guild battle search result: pvpNo, other guild's identity, both sides' save data and the
 * opponent's position layout.
 */
using UnityEngine;

namespace Sysanex {
	public class SearchGuildBattleResultClass {
		public int pvpNo;
		public int guildNo;
		public string guildName;
		public int guildMark;
		public SaveDataClass[] ally;
		public SaveDataClass[] opponent;
		public GuildArmyPositionInfoClass opponentPosition;
	}
}
