/*
 * One guild chat message with its number, sender identity and portrait.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildChatInfo {
		public int chatNo;
		public int userNo;
		public string userNickname;
		public int portraitIndex;
		public string message;
	}
}
