/*
 * Result of a guild research level-up request and the guild points remaining.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildResearchLevelUpResultClass {
		public eResultLevelUpResult result;
		public int remainGuildPoint;
	}
}
