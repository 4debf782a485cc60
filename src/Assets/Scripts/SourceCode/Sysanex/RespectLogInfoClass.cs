/*
 * One respect log entry: user number, nickname, portrait and date.
 */
using UnityEngine;

namespace Sysanex {
	public class RespectLogInfoClass {
		public int userNo;
		public string userNickName;
		public int portrait;
		public string date;
	}
}
