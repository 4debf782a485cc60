/*
 * Container holding an array of guild battle activity log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleActivityLogDataClass {
		public GuildBattleActivityLogInfoClass[] logList;
	}
}
