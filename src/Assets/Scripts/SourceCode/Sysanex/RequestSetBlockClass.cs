/*
 * Block request carrying a user ID, an eHackType value and a where string.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSetBlockClass {
		public string userID;
		public eHackType hackType;
		public string where;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
