/*
 * Plain data record pairing an NPC ID with a spot index and a level, both starting at 1.
 */
using UnityEngine;

namespace Sysanex {
	public class WorldMapNPCInfoClass {
		public eNPCID allocatedNPC;
		public int spotIndex = 1;
		public int level = 1;
	}
}
