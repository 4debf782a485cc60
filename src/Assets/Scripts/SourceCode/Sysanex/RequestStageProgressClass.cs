/*
 * Stage progress report of one stage value for a user ID.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestStageProgressClass {
		public string userID;
		public int stage;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
