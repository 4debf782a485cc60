/*
 * One research log row: who researched, which index, and start and finish times.
 */
using UnityEngine;

namespace Sysanex {
	public class UserGuildResearchUserLogInfoClass {
		public int userNo;
		public string nickname;
		public int portraitIndex;
		public int researchIndex;
		public string startResearchTime;
		public string finishResearchTime;
	}
}
