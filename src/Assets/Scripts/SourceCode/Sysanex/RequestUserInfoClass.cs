/*
 * User info request by main server and user number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestUserInfoClass {
		public int mainServer;
		public int userNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
