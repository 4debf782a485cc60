/*
 * Join request pairing a user ID with a target guild number.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildJoinClass {
		public string userID;
		public int guildNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
