/*
 * Respect request from one user number to a target user number.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestDoRespectClass {
		public int userNo;
		public int respectTargetUserNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
