/*
 * Top-level guild battle reward table: a list of ranking reward groups.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleRewardInfoClass {
		public GuildBattleRewardRanking[] rankingList;
	}
}
