/*
 * Requests detailed info for one guild number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildDetailInfoClass {
		public int guildNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
