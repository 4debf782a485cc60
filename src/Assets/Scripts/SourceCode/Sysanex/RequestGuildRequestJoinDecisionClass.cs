/*
 * Accepts or rejects one user's join request for a guild through the accept flag.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildRequestJoinDecisionClass {
		public int guildNo;
		public int userNo;
		public bool accept;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
