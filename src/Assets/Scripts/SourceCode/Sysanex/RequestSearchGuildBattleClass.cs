/*
 * Guild battle search request by guild number and battle type, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSearchGuildBattleClass {
		public int guildNo;
		public eGuildBattleType battleType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
