/*
 * Guild battle standing: grade, rating and ranking arrays plus total wins and losses.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildCurrentBattleInfoClass {
		public eRankGrade[] rankGrade;
		public int[] rankRating;
		public int[] rankRanking;
		public int totalWin;
		public int totalLose;
	}
}
