/*
 * One player ranking row: user number, server, nickname, portrait, PvP type, grade, ranking
 * position and rating.
 */
using UnityEngine;

namespace Sysanex {
	public class RankingInfoClass {
		public int userNo;
		public int mainServer;
		public string nickName;
		public int portraitIndex;
		public ePvPType pvpType;
		public eRankGrade rankGrade;
		public int ranking;
		public int rating;
	}
}
