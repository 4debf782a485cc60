/*
 * PvP search request by user ID and PvP type, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSearchPvPClass {
		public string userID;
		public ePvPType pvpType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
