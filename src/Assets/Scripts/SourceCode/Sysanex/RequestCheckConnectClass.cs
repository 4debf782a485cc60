/*
 * Connection check request: app package, user, OS and language, with flags asking for the mail
 * list and a connect check; serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestCheckConnectClass {
		public string package;
		public string userID;
		public eSystemOS clientOS;
		public eSupportLanguage lang;
		public bool requestMailList;
		public bool checkCanConnect;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
