/*
 * Contact request with user ID, email and contact text, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestContactClass {
		public string userID;
		public string email;
		public string contact;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
