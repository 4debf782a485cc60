/*
 * Reports a guild battle win by guild number and pvpNo.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSendGuildBattleWinClass {
		public int guildNo;
		public int pvpNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
