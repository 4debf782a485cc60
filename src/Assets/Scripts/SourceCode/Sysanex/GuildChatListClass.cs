/*
 * Container holding an array of guild chat messages.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildChatListClass {
		public GuildChatInfo[] chatList;
	}
}
