/*
 * Plain record of one army member: IDs, nickname, portrait, badge level and stage counters.
 */
using UnityEngine;

namespace Sysanex {
	public class ArmyUserInfoClass {
		public string userID;
		public int userNo;
		public string nickname;
		public int portrait;
		public int badgeLevel;
		public int stage;
		public int realMaxStage;
		public int clearedStageCount;
	}
}
