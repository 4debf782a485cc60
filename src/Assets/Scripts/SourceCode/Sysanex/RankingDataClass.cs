/*
 * Page of PvP ranking rows with a paging value and a separate myRanking entry.
 */
using UnityEngine;

namespace Sysanex {
	public class RankingDataClass {
		public RankingInfoClass[] rankingList;
		public int paging;
		public RankingInfoClass myRanking;
	}
}
