/*
 * Container holding an array of respect log entries.
 */
using UnityEngine;

namespace Sysanex {
	public class RespectLogClass {
		public RespectLogInfoClass[] logList;
	}
}
