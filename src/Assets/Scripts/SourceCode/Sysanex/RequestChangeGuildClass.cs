/*
 * Request to update a guild's welcome text, message, mark and manual-join flag, serialized whole
 * by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestChangeGuildClass {
		public string userID;
		public int guildNo;
		public string guildWelcome;
		public string guildMessage;
		public int guildMark;
		public bool joinManual;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
