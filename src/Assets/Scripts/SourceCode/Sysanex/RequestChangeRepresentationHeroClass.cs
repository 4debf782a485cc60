/*
 * Request assigning a hero unit ID to a representative hero slot, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestChangeRepresentationHeroClass {
		public string userID;
		public int heroSlot;
		public eUnitID heroUnitID;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
