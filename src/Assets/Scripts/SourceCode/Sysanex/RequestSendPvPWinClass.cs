/*
 * Reports a PvP win by user ID and pvpNo, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSendPvPWinClass {
		public string userID;
		public int pvpNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
