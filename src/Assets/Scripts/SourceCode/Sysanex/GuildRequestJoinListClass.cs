/*
 * Holds an array of GuildUserInfo entries for guild join requests.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildRequestJoinListClass {
		public GuildUserInfo[] userList;
	}
}
