/*
 * Guild battle log request by guild number and log type.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildBattleLogClass {
		public int guildNo;
		public eBattleLogType logType;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
