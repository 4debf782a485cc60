/*
 * Leave-guild request naming the acting user, a commander ID, the guild, a target user number and
 * the leave type.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestLeaveGuild {
		public string userID;
		public string commanderUserID;
		public int guildNo;
		public int userNo;
		public eLeaveGuildType leaveGuildType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
