/*
 * Request carrying the caller's ID and other users' cleared stages, serialized whole by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestArmyUserClearedStageDataClass {
		public string userID;
		public RequestArmyUserClearedStageInfoClass[] otherUsers;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
