/*
 * Holds arrays of guild battle season counts and season finish date strings.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleInfoClass {
		public int[] seasonCount;
		public string[] seasonFinishDate;
	}
}
