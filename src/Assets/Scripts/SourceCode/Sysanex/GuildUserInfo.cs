/*
 * One guild member's profile: identity, portrait, location, last save time, highest cleared stage,
 * representative hero, total research time and index.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildUserInfo {
		public int userNo;
		public string userNickName;
		public int portraitIndex;
		public string location;
		public string lastSaveTime;
		public int realMaxClearStage;
		public eUnitID representationHeroID;
		public int totalResearchTime;
		public int index;
	}
}
