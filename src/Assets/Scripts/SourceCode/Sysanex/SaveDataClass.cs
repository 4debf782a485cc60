/*
 * Full saved state of one player: a structured user record plus one string per subsystem, such as
 * characters, inventory, runes, quests, dungeons, store, mail and world map. The user record is
 * allocated up front and each string starts as string.Empty, so a new instance has no null fields.
 */
using UnityEngine;

namespace Sysanex {
	public class SaveDataClass {
		public UserSaveDataOrgClass userSaveData = new UserSaveDataOrgClass();
		public string characterData = string.Empty;
		public string inventoryData = string.Empty;
		public string storageData = string.Empty;
		public string runeInventoryData = string.Empty;
		public string artifactData = string.Empty;
		public string questData = string.Empty;
		public string dungeonData = string.Empty;
		public string storeData = string.Empty;
		public string mailData = string.Empty;
		public string archivementData = string.Empty;
		public string missionData = string.Empty;
		public string worldMapDungeonData = string.Empty;
		public string worldMapNPCData = string.Empty;
		public string specialMarketData = string.Empty;
		public string worldMapMinerData = string.Empty;
	}
}
