/*
 * Guild chat list request carrying user ID, guild number and a last chat number.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildChatListClass {
		public string userID;
		public int guildNo;
		public int lastChatNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
