/*
 * Detailed guild view: name, mark, experience, master number, elite squad array, member list, and
 * master and per-user research progress.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildDetailInfoClass {
		public string guildName;
		public int guildMark;
		public int guildExp;
		public int guildMasterNo;
		public int[] eliteSquad;
		public GuildUserInfo[] memberList;
		public UserGuildResearchMasterInfoClass[] masterResearchList;
		public UserGuildResearchUserInfoClass[] userResearchList;
	}
}
