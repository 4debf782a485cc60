/*
 * Container of per-member attendance flags for a guild.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildAttendanceInfoClass {
		public GuildMemberAttendanceInfoClass[] attendance;
	}
}
