/*
 * One guild experience log entry: which member, the log type and its time.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildExperienceLogClass {
		public int userNo;
		public string nickname;
		public eGuildExperienceLogType guildExpLogType;
		public string logTime;
	}
}
