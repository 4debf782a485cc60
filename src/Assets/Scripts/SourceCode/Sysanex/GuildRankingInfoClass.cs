/*
 * One guild ranking row: guild identity, battle type, grade, ranking position and rating.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildRankingInfoClass {
		public int guildNo;
		public string guildName;
		public int guildMark;
		public eGuildBattleType battleType;
		public eRankGrade rankGrade;
		public int ranking;
		public int rating;
	}
}
