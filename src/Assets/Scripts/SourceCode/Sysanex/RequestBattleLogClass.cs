/*
 * Battle log request by user ID and log type, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestBattleLogClass {
		public string userID;
		public eBattleLogType logType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
