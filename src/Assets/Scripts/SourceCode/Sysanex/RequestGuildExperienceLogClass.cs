/*
 * Requests the experience log of one guild number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildExperienceLogClass {
		public int guildNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
