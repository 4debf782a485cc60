/*
 * Summary of one guild for listing: number, name, mark, experience, master nickname, member count,
 * manual-join flag and welcome text.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildListInfoClass {
		public int no;
		public string guildName;
		public int guildMark;
		public int guildExp;
		public string guildMasterNickName;
		public int guildMemberCount;
		public bool guildManualJoin;
		public string welcomeText;
	}
}
