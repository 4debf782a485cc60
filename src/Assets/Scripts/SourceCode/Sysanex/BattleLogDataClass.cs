/*
 * Container holding an array of battle log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class BattleLogDataClass {
		public BattleLogInfoClass[] battleLogList;
	}
}
