/*
 * Plain data record of a purchased flag and two levels, both starting at 1.
 */
using UnityEngine;

namespace Sysanex {
	public class WorldMapMinerInfoClass {
		public bool purchased = false;
		public int mineLevel = 1;
		public int level = 1;
	}
}
