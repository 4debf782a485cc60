/*
 * Sets a guild's elite squad array, serialized whole by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSetGuildBattleEliteSquad {
		public int guildNo;
		public int[] squad;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
