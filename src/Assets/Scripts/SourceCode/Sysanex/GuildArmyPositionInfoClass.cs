/*
 * Holds a position index list and serializes itself whole with JsonWriter.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class GuildArmyPositionInfoClass {
		public int[] positionList;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
