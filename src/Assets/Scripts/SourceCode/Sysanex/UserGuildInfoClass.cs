/*
 * The player's guild state and member list, with a lookup that returns the member whose userNo
 * matches, or null.
 */
using UnityEngine;

namespace Sysanex {
	public class UserGuildInfoClass {
		public int guildNo;
		public string guildName;
		public int guildMark;
		public string guildWelcome;
		public string guildMessage;
		public bool guildManualJoin;
		public int guildMasterNo;
		public int guildExperience;
		public int guildPoint;
		public int battleTicketCount;
		public int[] eliteSquad;
		public GuildUserInfo[] guildMemerList;
		public string joinOrCreateTime;

		public GuildUserInfo GetMemberInfo(int userNo) {
			if ( guildMemerList == null ) {
				return null;
			}

			// Linear scan returns the first match, so later entries with the same userNo are never
			// reached; a null array or no match gives null.
			for ( int i = 0; i < guildMemerList.Length; ++i ) {
				if ( guildMemerList[i].userNo == userNo ) {
					return guildMemerList[i];
				}
			}

			return null;
		}
	}
}
