/*
 * The player's PvP standing: grade, ranking and rating arrays each sized ePvPType.Max, plus total
 * wins and losses.
 */
using UnityEngine;

namespace Sysanex {
	public class MyPvPInfoClass {
		public eRankGrade[] grade = new eRankGrade[(int)ePvPType.Max];
		public int[] ranking = new int[(int)ePvPType.Max];
		public int[] rating = new int[(int)ePvPType.Max];
		public int totalBattleWin;
		public int totalBattleLose;
	}
}
