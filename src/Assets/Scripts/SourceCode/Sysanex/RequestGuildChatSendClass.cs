/*
 * Sends one chat message to a guild for a user, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildChatSendClass {
		public string userID;
		public int guildNo;
		public string message;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
