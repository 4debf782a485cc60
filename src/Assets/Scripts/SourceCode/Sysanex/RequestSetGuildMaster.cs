/*
 * Assigns a user number as master of a guild number.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSetGuildMaster {
		public int guildNo;
		public int userNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
