/*
 * One guild battle log row: other guild's identity, attacking user summary, battle type, result
 * and date.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleLogInfoClass {
		public int guildNo;
		public string guildName;
		public int guildMark;
		public SeasonBestUserClass attacker;
		public eGuildBattleType battleType;
		public eBattleResult result;
		public string date;
	}
}
