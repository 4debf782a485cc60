/*
 * Container holding an array of guild battle log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleLogDataClass {
		public GuildBattleLogInfoClass[] battleLogList;
	}
}
