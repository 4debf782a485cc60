/*
 * Pairs a guild member's user number with an integer ticket value.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleActivityLogInfoClass {
		public int userNo;
		public int ticket;
	}
}
