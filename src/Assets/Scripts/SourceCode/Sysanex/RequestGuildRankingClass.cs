/*
 * Guild ranking request: guild, battle type, season count and page number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildRankingClass {
		public int guildNo;
		public eGuildBattleType battleType;
		public int seasonCount;
		public int page;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
