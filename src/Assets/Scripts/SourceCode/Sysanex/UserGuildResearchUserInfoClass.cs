/*
 * A user's research entry: index, experience, start time and log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class UserGuildResearchUserInfoClass {
		public int index;
		public int exp;
		public string startResearchTime;
		public UserGuildResearchUserLogInfoClass[] logList;
	}
}
