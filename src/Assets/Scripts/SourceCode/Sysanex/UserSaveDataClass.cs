/*
 * Holds one player's save record in memory, with its numbers and strings wrapped in Anti-Cheat
 * Toolkit obscured types, which keep values encoded in memory and convert implicitly to and from
 * plain int, long and string. The plain-typed UserSaveDataOrgClass is the go-between in both
 * directions. SetData pulls values out of an org object, and ToJson builds an org object from this
 * one and serializes that with JsonFx. The bool, enum, guild, server and PvP fields are not
 * wrapped and are copied as they are.
 */
using UnityEngine;
using JsonFx.Json;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Sysanex {
	public class UserSaveDataClass {
		public ObscuredInt no;
		public ObscuredString userID = string.Empty;
		public ObscuredString nickName = string.Empty;
		public bool settingNickname;
		public eRankGrade badgeLevel;
		public ObscuredInt portraitIndex;
		public ObscuredInt currentStageLevel = 1;
		public ObscuredInt maxStageLevel = 1;
		public ObscuredInt realMaxStageLevel = 1;
		public ObscuredInt newStageClearCount = 0;
		public ObscuredInt activeRuneSlot = 0;
		/// <summary>
		/// Sized at 8 to match the plain class. SetData reads as many source entries as this array
		/// holds. The org-side copy reads this array up to the org array's length, so this array
		/// needs at least 8 entries or ToJson throws IndexOutOfRangeException.
		/// </summary>
		public ObscuredLong[] asset = new ObscuredLong[8];
		public ObscuredInt expandedInventoryRow = 0;
		public ObscuredInt expandedStorageRow = 0;
		public ObscuredInt expandedRuneInventoryCol = 0;
		public ObscuredInt expandedArtifactRow = 0;
		public ObscuredString dungeonTicketCrateTime = string.Empty;
		public ObscuredInt maxDungeonTicketCount = 2;
		public ObscuredString pvpTicketCrateTime = string.Empty;
		public ObscuredInt maxPvPTicketCount = 2;
		public ObscuredString lastSaveTime = string.Empty;
		public ObscuredString finishSpeedTime = string.Empty;
		public ObscuredString finish3xSpeedTime = string.Empty;
		public ObscuredString liteDailyJewelPackageFinishTime = string.Empty;
		public ObscuredString dailyJewelPackageFinishTime = string.Empty;
		public ObscuredString respectTime = string.Empty;
		public ObscuredString finishAutoLevelUpTime = string.Empty;
		public ObscuredString finishAutoExtractTime = string.Empty;
		public ObscuredString finishGoldBuffTime = string.Empty;
		public ObscuredInt heroLevelGrade = 1;
		public ObscuredInt autoLevelUpTotalHour = 0;
		public ObscuredInt autoExtractTotalHour = 0;
		public ObscuredInt levelUpPower = 1;
		public ObscuredInt respectCount = 0;
		public bool showPrologue = false;	// 프로롤그 안봤을때
		public ObscuredString language = string.Empty;
		public ObscuredString useDeviceModel = string.Empty;
		public ObscuredString saveToken = string.Empty;
		public ObscuredInt storeResetDay = 0;
		public ObscuredInt attendanceCount = 1;	// 이벤트를 몇회차 진행중인가
		public bool canGetTodayAttendanceReward = false;	// true : 오늘 출석보상 받을 수 있음, false : 오늘 출석보상 받았음
		public ObscuredString location = string.Empty;
		public ObscuredString communityLang = string.Empty;
		public ObscuredInt representationHeroIndex = -1;
		public ObscuredInt representationHeroID = -1;
		public string guildName = string.Empty;
		public int guildNo = 0;
		public int guildMark = 0;
		public bool forceSaveToServer = false;
		public string dailyInfinityDungeonDate = string.Empty;
		public int server;
		public MyPvPInfoClass myPvPInfo = new MyPvPInfoClass();

		/// <summary>
		/// Overwrites the fields one by one with the values from a plain save record. Each int,
		/// long and string becomes its obscured form through implicit conversion, and nothing is
		/// validated or clamped on the way in.
		/// </summary>
		public void SetData(UserSaveDataOrgClass data) {
			no = data.no;
			userID = data.userID;
			nickName = data.nickName;
			settingNickname = data.settingNickname;
			badgeLevel = data.badgeLevel;
			portraitIndex = data.portraitIndex;
			currentStageLevel = data.currentStageLevel;
			maxStageLevel = data.maxStageLevel;
			realMaxStageLevel = data.realMaxStageLevel;
			newStageClearCount = data.newStageClearCount;
			activeRuneSlot = data.activeRuneSlot;
			// The loop runs to this object's asset length, so data.asset must hold at least that
			// many entries (8 by default) or indexing throws. Any extra source entries are
			// ignored.
			for ( int i = 0; i < asset.Length; ++i ) {
				asset[i] = data.asset[i];
			}
			expandedInventoryRow = data.expandedInventoryRow;
			expandedStorageRow = data.expandedStorageRow;
			expandedRuneInventoryCol = data.expandedRuneInventoryCol;
			expandedArtifactRow = data.expandedArtifactRow;

			dungeonTicketCrateTime = data.dungeonTicketCrateTime;
			maxDungeonTicketCount = data.maxDungeonTicketCount;
			pvpTicketCrateTime = data.pvpTicketCrateTime;
			maxPvPTicketCount = data.maxPvPTicketCount;

			lastSaveTime = data.lastSaveTime;
			finishSpeedTime = data.finishSpeedTime;
			finish3xSpeedTime = data.finish3xSpeedTime;
			finishGoldBuffTime = data.finishGoldBuffTime;
			liteDailyJewelPackageFinishTime = data.liteDailyJewelPackageFinishTime;
			dailyJewelPackageFinishTime = data.dailyJewelPackageFinishTime;
			respectTime = data.respectTime;
			finishAutoLevelUpTime = data.finishAutoLevelUpTime;
			finishAutoExtractTime = data.finishAutoExtractTime;
			heroLevelGrade = data.heroLevelGrade;
			autoLevelUpTotalHour = data.autoLevelUpTotalHour;
			autoExtractTotalHour = data.autoExtractTotalHour;
			levelUpPower = data.levelUpPower;
			respectCount = data.respectCount;
			showPrologue = data.showPrologue;
			language = data.language;
			useDeviceModel = data.useDeviceModel;
			saveToken = data.saveToken;

			storeResetDay = data.storeResetDay;
			attendanceCount = data.attendanceCount;
			canGetTodayAttendanceReward = data.canGetTodayAttendanceReward;

			location = data.location;
			communityLang = data.communityLang;

			representationHeroIndex = data.representationHeroIndex;
			representationHeroID = data.representationHeroID;

			forceSaveToServer = data.forceSaveToServer;
			guildName = data.guildName;
			guildMark = data.guildMark;
			guildNo = data.guildNo;
			dailyInfinityDungeonDate = data.dailyInfinityDungeonDate;
			server = data.server;
			myPvPInfo = data.myPvPInfo;
		}

		/// <summary>
		/// Copies this object into a fresh UserSaveDataOrgClass and serializes that copy instead.
		/// The JSON therefore holds plain values rather than obscured wrappers, and its field set
		/// is exactly that of the org class.
		/// </summary>
		public string ToJson() {
			UserSaveDataOrgClass org = new UserSaveDataOrgClass();
			org.SetData(this);
			string json = JsonWriter.Serialize(org);
			return json;
		}
	}
}
