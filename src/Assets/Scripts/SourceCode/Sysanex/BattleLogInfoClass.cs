/*
 * One battle log row: opponent identity and server, PvP type, outcome and date string.
 */
using UnityEngine;

namespace Sysanex {
	public class BattleLogInfoClass {
		public int userNo;
		public int mainServer;
		public string nickname;
		public int portraitIndex;
		public ePvPType pvpType;
		public eBattleResult result;
		public string date;
	}
}
