/*
 * Plain data record pairing a user number with a stage value.
 */
using UnityEngine;

namespace Sysanex {
	public class ArmyUserUpdateInfoClass {
		public int userNo;
		public int stage;
	}
}
