/*
 * Pairs a member's user number with an attendance flag.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildMemberAttendanceInfoClass {
		public int userNo;
		public bool isAttendance;
	}
}
