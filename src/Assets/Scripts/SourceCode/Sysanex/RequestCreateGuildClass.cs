/*
 * Guild creation request: name, welcome text, mark, manual-join flag and language, plus the
 * creator's user ID; serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestCreateGuildClass {
		public string userID;
		public string guildName;
		public string guildWelcome;
		public int guildMark;
		public bool joinManual;
		public eSupportLanguage language;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
