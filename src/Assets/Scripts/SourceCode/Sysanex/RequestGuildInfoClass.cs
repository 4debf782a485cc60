/*
 * Guild info request by user and guild, with a needToForceUpdate flag.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildInfoClass {
		public string userID;
		public int guildNo;
		public bool needToForceUpdate;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
