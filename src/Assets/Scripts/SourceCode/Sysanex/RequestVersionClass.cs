/*
 * Version request: app package, requesting scene, user ID and client OS, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestVersionClass {
		public string package;
		public eSCENE requestScene;
		public string userID;
		public eSystemOS clientOS;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
