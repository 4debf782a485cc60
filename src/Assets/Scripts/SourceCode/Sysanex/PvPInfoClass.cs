/*
 * Holds arrays of PvP season counts and season finish date strings.
 */
using UnityEngine;

namespace Sysanex {
	public class PvPInfoClass {
		public int[] seasonCount;
		public string[] seasonFinishDate;
	}
}
