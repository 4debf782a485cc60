/*
 * Requests one member's formation by user number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildMemberFormationInfoClass {
		public int userNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
