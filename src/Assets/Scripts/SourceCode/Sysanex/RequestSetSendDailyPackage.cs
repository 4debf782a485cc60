/*
 * Daily package request with a user ID and an integer package type.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSetSendDailyPackage {
		public string userID;
		public int packageType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
