/*
 * Guild research level-up request: user, guild, research type and index, and the guild point
 * amount needed.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildResearchLevelUpClass {
		public string userID;
		public int guildNo;
		public eResearchType researchType;
		public int researchIndex;
		public int needGuildPointAmount;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
