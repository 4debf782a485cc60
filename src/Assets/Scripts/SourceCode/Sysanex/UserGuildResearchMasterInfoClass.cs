/*
 * One research index paired with its level.
 */
using UnityEngine;

namespace Sysanex {
	public class UserGuildResearchMasterInfoClass {
		public int index;
		public int level;
	}
}
