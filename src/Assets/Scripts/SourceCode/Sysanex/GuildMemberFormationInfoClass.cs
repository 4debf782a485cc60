/*
 * Wraps one member's army position layout as a single field.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildMemberFormationInfoClass {
		public GuildArmyPositionInfoClass position;
	}
}
