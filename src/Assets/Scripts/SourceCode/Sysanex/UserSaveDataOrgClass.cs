/*
 * Plain-typed mirror of UserSaveDataClass, with the same field names and starting values, using
 * int, long and string where the other class uses obscured types. UserSaveDataClass.ToJson fills
 * one of these through SetData and hands it to JsonWriter. UserSaveDataClass.SetData reads one
 * back field by field. A field added to either class needs a matching field and copy lines in both
 * SetData methods, or its value is lost on the way to or from JSON.
 */
namespace Sysanex {
	public class UserSaveDataOrgClass {
		public int no;
		public string userID = string.Empty;
		public string nickName = string.Empty;
		public bool settingNickname;
		public eRankGrade badgeLevel;
		public int portraitIndex;
		public int currentStageLevel = 1;
		public int maxStageLevel = 1;
		public int realMaxStageLevel = 1;
		public int newStageClearCount;
		public int activeRuneSlot;
		/// <summary>
		/// Fixed at 8 entries. SetData copies by this array's length, reading the same indices from
		/// the obscured array.
		/// </summary>
		public long[] asset = new long[8];
		public int expandedInventoryRow;
		public int expandedStorageRow;
		public int expandedRuneInventoryCol;
		public int expandedArtifactRow;
		public string dungeonTicketCrateTime = string.Empty;
		public int maxDungeonTicketCount = 2;
		public string pvpTicketCrateTime = string.Empty;
		public int maxPvPTicketCount = 2;
		public string lastSaveTime = string.Empty;
		public string finishSpeedTime = string.Empty;
		public string finish3xSpeedTime = string.Empty;
		public string dailyJewelPackageFinishTime = string.Empty;
		public string liteDailyJewelPackageFinishTime = string.Empty;
		public string respectTime = string.Empty;
		public string finishAutoLevelUpTime = string.Empty;
		public string finishAutoExtractTime = string.Empty;
		public string finishGoldBuffTime = string.Empty;
		public int levelUpPower = 1;
		public int heroLevelGrade = 1;
		public int autoLevelUpTotalHour;
		public int autoExtractTotalHour;
		public int respectCount;
		public bool showPrologue;
		public string language = string.Empty;
		public string useDeviceModel = string.Empty;
		public int storeResetDay;
		public string saveToken = string.Empty;
		public int attendanceCount = 1;
		public bool canGetTodayAttendanceReward;
		public string location = string.Empty;
		public string communityLang = string.Empty;
		public int representationHeroIndex = -1;
		public int representationHeroID = -1;
		public string guildName = string.Empty;
		public int guildNo;
		public int guildMark;
		public bool forceSaveToServer;
		public string dailyInfinityDungeonDate = string.Empty;
		public int server;
		/// <summary>
		/// Starts as a new instance. SetData replaces it with whatever the source record holds in
		/// myPvPInfo.
		/// </summary>
		public MyPvPInfoClass myPvPInfo = new MyPvPInfoClass();

		/// <summary>
		/// Copies each field from the obscured record, with implicit conversions unwrapping the
		/// obscured values into plain ones. The assignment order differs from the other SetData,
		/// but each field is still set exactly once.
		/// </summary>
		public void SetData(UserSaveDataClass data) {
			no = data.no;
			userID = data.userID;
			nickName = data.nickName;
			settingNickname = data.settingNickname;
			portraitIndex = data.portraitIndex;
			badgeLevel = data.badgeLevel;
			currentStageLevel = data.currentStageLevel;
			maxStageLevel = data.maxStageLevel;
			realMaxStageLevel = data.realMaxStageLevel;
			newStageClearCount = data.newStageClearCount;
			activeRuneSlot = data.activeRuneSlot;
			// Bounded by this array's length (8), so the source's asset array needs at least 8
			// entries. A longer source array has its tail left out of the JSON.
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

			guildName = data.guildName;
			guildMark = data.guildMark;
			forceSaveToServer = data.forceSaveToServer;
			guildNo = data.guildNo;
			dailyInfinityDungeonDate = data.dailyInfinityDungeonDate;
			server = data.server;
			myPvPInfo = data.myPvPInfo;
		}
	}
}
