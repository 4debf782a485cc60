/*
 * PvP ranking request: user, PvP type, season count and page number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestRankingClass {
		public string userID;
		public ePvPType pvpType;
		public int seasonCount;
		public int page;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
