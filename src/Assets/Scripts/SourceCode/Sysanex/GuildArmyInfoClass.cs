/*
 * Ally save data plus current and guild default defence position layouts.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildArmyInfoClass {
		public SaveDataClass[] ally;
		public GuildArmyPositionInfoClass position;
		public GuildArmyPositionInfoClass guildDefaultDefencePosition;
	}
}
