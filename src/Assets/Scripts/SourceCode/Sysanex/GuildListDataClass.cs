/*
 * Container holding an array of guild list summaries.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildListDataClass {
		public GuildListInfoClass[] guildList;
	}
}
