/*
 * Request carrying an array of user numbers, serialized whole by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestWorldMapBattleFriendListClass {
		public int[] userNoList;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
