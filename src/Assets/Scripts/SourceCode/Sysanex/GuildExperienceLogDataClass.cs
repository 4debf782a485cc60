/*
 * Container holding an array of guild experience log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildExperienceLogDataClass {
		public GuildExperienceLogClass[] logList;
	}
}
