/*
 * Plain data record of a clear count, with the last clear time stored as a string.
 */
using UnityEngine;

namespace Sysanex {
	public class WorldMapDungeonInfoClass {

		public int clearedCount = 0;
		public string lastClearedTime = string.Empty;
	}
}
