/*
 * Requests an app URL for a package and client OS.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestNewAppURLClass {
		public string package;
		public eSystemOS clientOS;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
