/*
 * Top-level PvP reward table: a list of ranking reward groups.
 */
using UnityEngine;

namespace Sysanex {
	public class PvPRewardInfoClass {
		public PvPRewardRanking[] rankingList;
	}
}
