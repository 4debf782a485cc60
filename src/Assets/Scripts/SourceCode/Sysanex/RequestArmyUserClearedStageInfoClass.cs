/*
 * Pairs a user number with that user's cleared stage value.
 */
using UnityEngine;

namespace Sysanex {
	public class RequestArmyUserClearedStageInfoClass {
		public int userNo;
		public int clearedStage;
	}
}
