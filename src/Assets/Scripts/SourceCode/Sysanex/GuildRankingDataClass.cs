/*
 * Page of guild ranking rows with a paging value and a separate myGuildRanking entry.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildRankingDataClass {
		public GuildRankingInfoClass[] rankingList;
		public int paging;
		public GuildRankingInfoClass myGuildRanking;
	}
}
