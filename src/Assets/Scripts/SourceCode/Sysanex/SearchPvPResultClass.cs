/*
 * PvP search result: a pvpNo plus the opponent's full save data.
 */
using UnityEngine;

namespace Sysanex {
	public class SearchPvPResultClass {
		public int pvpNo;
		public SaveDataClass opponent;
	}
}
