/*
 * Wraps an array of ArmyUserUpdateInfoClass entries as armyUserList.
 */
using UnityEngine;

namespace Sysanex {
	public class ArmyUserUpdateDataClass {
		public ArmyUserUpdateInfoClass[] armyUserList;
	}
}
