/*
 * Requests battle activity logs for a guild and an array of member numbers.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildBattleActivityLogClass {
		public int guildNo;
		public int[] guildMemberNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
