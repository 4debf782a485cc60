/*
 * Holds one player's game state as a set of sub-data objects, loads it from and saves it to the
 * server, and answers gameplay questions such as stage progress, asset amounts, expansion costs
 * and drop rates. The parameterless constructor creates the sub-objects and sends a LoadUserData
 * request. OnResult, called back through iWWWResult, then fills the data, seeds a tripled shadow
 * copy of the asset amounts and marks loading Done, which SaveData requires before it sends
 * anything. UpdateAsset changes each asset and its shadow together, and SaveData compares the two
 * for three asset types after each save request. Several methods read the DataManager's userData
 * instance rather than this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sysanex;
using System.Collections.Generic;
using UnityEngine;

public class UserData : iWWWResult
{
	/// <summary>
	/// Outcome of the initial load. It starts at NONE and is set only by OnResult, to Done on
	/// success or Error on failure.
	/// </summary>
	public enum eLoadingDataResult
	{
		NONE,
		Done,
		Error
	}

	private const int ASSET_FACTOR = 3;

	public UserSaveData userSaveData;

	public UserCharacterData userCharacterData;

	public UserInventoryData userInventoryData;

	public UserStorageData userStorageData;

	public UserRuneInventoryData userRuneInventoryData;

	public UserArtifactData userArtifactData;

	public UserGuildData userGuildData;

	public QuestData questData;

	public DungeonData dungeonData;

	public StoreData storeData;

	public MailData mailData;

	public ArchivementData archivementData;

	public MissionData missionData;

	public WorldMapDungeonData worldMapDungeonData;

	public WorldMapNPCData worldMapNPCData;

	public SpecialMarketData specialMarketData;

	public WorldMapMinerData worldMapMinerData;

	public UserData.eLoadingDataResult initLoadUserDataResult;

	private SaveData saveData;

	private bool saved;

	/// <summary>
	/// Asset types whose stored amount SaveData checks against the shadow copy in currentAsset.
	/// </summary>
	private eAssetType[] checkAsset = new eAssetType[]
	{
		eAssetType.Jewel,
		eAssetType.Gold,
		eAssetType.HonorPoint
	};

	private long amount;

	/// <summary>
	/// Shadow amounts indexed by eAssetType, each kept at three times the stored amount. OnResult
	/// seeds all 8 slots and UpdateAsset adds three times every change, except for Silver.
	/// </summary>
	private long[] currentAsset = new long[8];

	/// <summary>
	/// Scratch value UpdateAsset uses to clamp a non-ticket asset before storing it.
	/// </summary>
	private long currentAmount;

	private bool needToShowResult;

	/// <summary>
	/// Creates empty sub-objects and starts the asynchronous server load. initLoadUserDataResult
	/// stays NONE until OnResult runs, so saving is refused until then.
	/// </summary>
	public UserData()
	{
		this.Init();
		this.LoadData();
	}

	/// <summary>
	/// Builds the state from already fetched data without a server call. initLoadUserDataResult is
	/// never set to Done here, so SaveData returns early on such an instance, and currentAsset
	/// stays all zero.
	/// </summary>
	public UserData(SaveDataClass saveDataClass)
	{
		this.Init();
		this.saveData.JsonToData(this, saveDataClass, false);
	}

	/// <summary>
	/// Creates every sub-object. The character and rune sub-objects receive this instance as a
	/// back-reference. saveData must exist before LoadData's reply or the SaveDataClass constructor
	/// uses it.
	/// </summary>
	private void Init()
	{
		this.userSaveData = new UserSaveData();
		this.userCharacterData = new UserCharacterData(this);
		this.userInventoryData = new UserInventoryData();
		this.userStorageData = new UserStorageData();
		this.userRuneInventoryData = new UserRuneInventoryData(this);
		this.userArtifactData = new UserArtifactData();
		this.dungeonData = new DungeonData();
		this.questData = new QuestData();
		this.storeData = new StoreData();
		this.mailData = new MailData();
		this.archivementData = new ArchivementData();
		this.missionData = new MissionData();
		this.worldMapDungeonData = new WorldMapDungeonData();
		this.worldMapNPCData = new WorldMapNPCData();
		this.specialMarketData = new SpecialMarketData();
		this.worldMapMinerData = new WorldMapMinerData();
		this.userGuildData = new UserGuildData();
		this.saveData = new SaveData();
	}

	/// <summary>
	/// Sends identity, package, client version and device details with the LoadUserData call. The
	/// reply arrives later in OnResult with this object as the receiver.
	/// </summary>
	public void LoadData()
	{
		RequestUserDataClass requestUserDataClass = new RequestUserDataClass();
		requestUserDataClass.userID = Singleton<DataManager>.Instance.GetUserID();
		requestUserDataClass.userGID = Singleton<GPGSManager>.Instance.GetID();
		requestUserDataClass.package = Global.PACKAGE;
		requestUserDataClass.clientVersion = Global.CLIENT_VERSION;
		requestUserDataClass.clientOS = Util.GetOS();
		requestUserDataClass.clientOSDetail = SystemInfo.operatingSystem;
		requestUserDataClass.deviceModel = SystemInfo.deviceModel.ToString();
		requestUserDataClass.deviceType = SystemInfo.deviceType.ToString();
		requestUserDataClass.graphicDeviceName = SystemInfo.graphicsDeviceName;
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.LoadUserData, requestUserDataClass.ToJson());
	}

	/// <summary>
	/// Sends the current state to the server only after a successful initial load, after
	/// GameManager is initialised, while no system popup is showing, and outside pause unless
	/// passCheckPause is true. Otherwise it returns without doing anything.
	/// </summary>
	public void SaveData(bool passCheckPause = false, bool needToShowResult = false, bool forceSaveToServer = false)
	{
		if (this.initLoadUserDataResult != UserData.eLoadingDataResult.Done)
		{
			return;
		}
		if (!GameManager.inited)
		{
			return;
		}
		if (!Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue())
		{
			return;
		}
		if (!passCheckPause && SingletonMono_Destroyable<GameManager>.Instance.IsPause())
		{
			return;
		}
		if (SingletonMono_Destroyable<SystemPopupManager>.Instance.IsShow())
		{
			return;
		}
		// Cleared here and set again by OnResult on a successful save, so IsFinishedSave reports
		// on the latest request only.
		this.saved = false;
		this.needToShowResult = needToShowResult;
		this.userSaveData.forceSaveToServer = forceSaveToServer;
		this.userSaveData.language = Singleton<Locale>.Instance.GetCurrentSupportLanguage().ToString();
		this.userSaveData.useDeviceModel = SystemInfo.deviceModel.ToString();
		this.userSaveData.communityLang = Community.GetSavedActiveLanguage();
		// Resolves the head hero from the stored index, then makes sure that hero is still in the
		// formation. If it is not, it falls back to the first allocated character and its
		// position.
		this.userSaveData.representationHeroID = (int)this.GetHeadHeroID();
		List<UserCharacterInfo> allocatedCharacterList = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		eUnitID representationHeroID = (eUnitID)(int)Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID;
		bool foundHero = false;
		for (int i = 0; i < allocatedCharacterList.Count;
			i++)
		{
			UserCharacterInfo userCharacterInfo = allocatedCharacterList[i];
			if (representationHeroID == userCharacterInfo.unitID)
			{
				foundHero = true;
				Singleton<DataManager>.Instance.userData.userSaveData.representationHeroIndex = (int)userCharacterInfo.allPosition;
				break;
			}
		}
		if (!foundHero)
		{
			Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID = (int)allocatedCharacterList[0].unitID;
			Singleton<DataManager>.Instance.userData.userSaveData.representationHeroIndex = (int)allocatedCharacterList[0].allPosition;
		}
		// Copies the chosen hero into this user's own entry of the cached guild member list,
		// matched by user number, so the guild view agrees with the save.
		if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
		{
			GuildUserInfo[] guildMemerList = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMemerList;
			if (guildMemerList != null)
			{
				for (int j = 0; j < guildMemerList.Length; j++)
				{
					if (guildMemerList[j].userNo == Singleton<DataManager>.Instance.GetUserNo())
					{
						guildMemerList[j].representationHeroID = (eUnitID)(int)Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID;
						break;
					}
				}
			}
		}
		// The save request is sent before the asset check below, so a mismatch is reported in
		// addition to the save, not in place of it.
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SaveUserData, this.saveData.ToJson(this));
		bool assetMismatch = false;
		string message = string.Empty;
		// A type is flagged only when both the stored amount exceeds 100 and the shadow divided by
		// 3 exceeds 300, and the two then differ. Example: stored Gold 500 with shadow 1500 gives
		// 500, which matches. A stored value of 9999 against the same shadow is flagged as
		// "SaveAsset|Gold|9999". Checking stops at the first mismatch.
		for (int k = 0; k < this.checkAsset.Length; k++)
		{
			if ((long)this.userSaveData.asset[(int)this.checkAsset[k]] > 100L)
			{
				if (this.currentAsset[(int)this.checkAsset[k]] / 3L > 300L)
				{
					if (this.currentAsset[(int)this.checkAsset[k]] / 3L != (long)this.userSaveData.asset[(int)this.checkAsset[k]])
					{
						assetMismatch = true;
						message = string.Format("SaveAsset|{0}|{1}", this.checkAsset[k], this.userSaveData.asset[(int)this.checkAsset[k]]);
						break;
					}
				}
			}
		}
		if (assetMismatch)
		{
			SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SetBlock, eHackType.MemoryHack, message);
		}
	}

	/// <summary>
	/// Forwards the update to the save, quest, dungeon, mail and guild data and refreshes both
	/// ticket types. The miner data is updated only through ForceUpdate.
	/// </summary>
	public void Update()
	{
		this.userSaveData.Update();
		this.questData.Update();
		this.dungeonData.Update();
		this.mailData.Update();
		this.userGuildData.Update();
		this.userSaveData.UpdateTicket(eAssetType.DungeonTicket);
		this.userSaveData.UpdateTicket(eAssetType.PvPTicket);
	}

	public void ForceUpdate()
	{
		this.worldMapMinerData.Update();
	}

	/// <summary>
	/// Reports a platform achievement only on exactly 10, 50, 100, 300 or 500. The current stage is
	/// always stored, and at 30 or above a pending StageClear mission is completed.
	/// </summary>
	public void SetClearedStageLevel(int stageLevel)
	{
		if (stageLevel == 10)
		{
			Singleton<GPGSManager>.Instance.ReportArchivement(eArchivementType.STAGE_CLEAR_10);
		}
		else if (stageLevel == 50)
		{
			Singleton<GPGSManager>.Instance.ReportArchivement(eArchivementType.STAGE_CLEAR_50);
		}
		else if (stageLevel == 100)
		{
			Singleton<GPGSManager>.Instance.ReportArchivement(eArchivementType.STAGE_CLEAR_100);
		}
		else if (stageLevel == 300)
		{
			Singleton<GPGSManager>.Instance.ReportArchivement(eArchivementType.STAGE_CLEAR_300);
		}
		else if (stageLevel == 500)
		{
			Singleton<GPGSManager>.Instance.ReportArchivement(eArchivementType.STAGE_CLEAR_500);
		}
		this.userSaveData.currentStageLevel = stageLevel;
		if (stageLevel >= 30)
		{
			if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.StageClear)
			{
				SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
				SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
			}
		}
		// maxStageLevel can be lowered by ResetMaxStageLevel or ResetRealMaxStageLevel, while
		// realMaxStageLevel only ever rises, so the block below runs once per new all-time stage.
		if (stageLevel > this.userSaveData.maxStageLevel)
		{
			this.userSaveData.maxStageLevel = stageLevel;
		}
		if (stageLevel > this.userSaveData.realMaxStageLevel)
		{
			this.userSaveData.realMaxStageLevel = stageLevel;
			// newStageClearCount is reset to 0 when a save succeeds in OnResult.
			this.userSaveData.newStageClearCount++;
			this.archivementData.IncreaseCount(eArchivementID.ClearStage, 1L);
			// Every stage divisible by 500 also counts as a boss clear, for example 500 and 1000.
			if (stageLevel % 500 == 0)
			{
				this.archivementData.IncreaseCount(eArchivementID.ClearBossStage, 1L);
			}
			Singleton<GPGSManager>.Instance.ReportScore(eLeaderBoardType.STAGE_CLEAR_RANKING, (long)stageLevel);
			// Sends an event for every multiple of 20, starting at 20, for example 20, 40 and 60.
			if (this.userSaveData.realMaxStageLevel > 9 && this.userSaveData.realMaxStageLevel % 20 == 0)
			{
				RequestSendEventInfo requestSendEventInfo = new RequestSendEventInfo();
				requestSendEventInfo.userID = Singleton<DataManager>.Instance.GetUserID();
				requestSendEventInfo.eventType = eEventType.StageClear;
				requestSendEventInfo.eventValue = (long)stageLevel;
				SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SendEventInfo, requestSendEventInfo.ToJson());
			}
		}
	}

	/// <summary>
	/// Sets both the current and the resettable max stage to stageLevel, but only raises the
	/// all-time real max, never lowers it.
	/// </summary>
	public void ResetRealMaxStageLevel(int stageLevel)
	{
		if (this.userSaveData.realMaxStageLevel < stageLevel)
		{
			this.userSaveData.realMaxStageLevel = stageLevel;
		}
		this.userSaveData.maxStageLevel = (this.userSaveData.currentStageLevel = stageLevel);
	}

	public void ResetMaxStageLevel()
	{
		this.userSaveData.maxStageLevel = 1;
	}

	public int GetClearedMaxStageLevel()
	{
		return this.userSaveData.maxStageLevel;
	}

	public int GetClearedRealMaxStageLevel()
	{
		return this.userSaveData.realMaxStageLevel;
	}

	public int GetCurrentStageLevel()
	{
		return this.userSaveData.currentStageLevel;
	}

	/// <summary>
	/// Tickets are clamped to between 0 and twice their maximum count. For example, with a maximum
	/// of 5, a value of 9 plus 3 becomes 10. Other assets only have negative results raised to 0.
	/// </summary>
	public void UpdateAsset(eAssetType assetType, long amount)
	{
		switch (assetType)
		{
		case eAssetType.DungeonTicket:
		case eAssetType.PvPTicket:
			this.userSaveData.asset[(int)assetType] = Util.ToLong(Mathf.Clamp((float)((long)this.userSaveData.asset[(int)assetType] + amount), 0f, (float)(this.userSaveData.GetMaxTicketCount(assetType) * 2)));
			break;
		default:
			this.currentAmount = (long)this.userSaveData.asset[(int)assetType] + amount;
			if (this.currentAmount < 0L)
			{
				this.currentAmount = 0L;
			}
			if (this.currentAmount >= 9223372036854775807L)
			{
				this.currentAmount = 9223372036854775807L;
			}
			this.userSaveData.asset[(int)assetType] = this.currentAmount;
			break;
		}
		// Silver has no shadow entry update. For every other type the shadow grows by amount times
		// 3 and is floored at 0, matching the floor on the stored value. Example: stored 50 with
		// shadow 150, then minus 80, gives 0 and 0.
		if (assetType != eAssetType.Silver)
		{
			this.currentAsset[(int)assetType] = this.currentAsset[(int)assetType] + amount * 3L;
			if (this.currentAsset[(int)assetType] < 0L)
			{
				this.currentAsset[(int)assetType] = 0L;
			}
			if (this.currentAsset[(int)assetType] >= 9223372036854775807L)
			{
				this.currentAsset[(int)assetType] = 9223372036854775807L;
			}
		}
	}

	public long GetAssetAmount(eAssetType assetType)
	{
		return (long)this.userSaveData.asset[(int)assetType];
	}

	public int GetExpandedArtifactRowCount()
	{
		return this.userSaveData.expandedArtifactRow;
	}

	public void IncreaseArtifactRowCount()
	{
		this.userSaveData.expandedArtifactRow++;
	}

	public int GetExpandedRuneInventoryColCount()
	{
		return this.userSaveData.expandedRuneInventoryCol;
	}

	public void IncreaseRuneInventoryCol()
	{
		this.userSaveData.expandedRuneInventoryCol++;
	}

	public int GetExpandedInventoryRowCount()
	{
		return this.userSaveData.expandedInventoryRow;
	}

	public void IncreaseInventoryRowCount()
	{
		this.userSaveData.expandedInventoryRow++;
	}

	public int GetExpandedStorageRowCount()
	{
		return this.userSaveData.expandedStorageRow;
	}

	public void IncreaseStorageRowCount()
	{
		this.userSaveData.expandedStorageRow++;
	}

	public List<MailInfo> GetMailList()
	{
		return this.mailData.GetSortedMailList();
	}

	public void DeleteMail(MailInfo mail)
	{
		this.mailData.mailList.Remove(mail);
	}

	/// <summary>
	/// Expiry is day times 86400 seconds from now, so the default of 7 days adds 604800 seconds.
	/// The mail alarm badge is also raised.
	/// </summary>
	public void AddMail(MailInfo mail, int day = 7)
	{
		mail.remainTime = Util.GetAddTime((long)(86400 * day));
		this.mailData.mailList.Add(mail);
		SingletonMono_Destroyable<AlramManager>.Instance.SetShowNew(eAlramType.Mail);
	}

	public int GetUserNo()
	{
		return this.userSaveData.no;
	}

	public string GetNickName()
	{
		return this.userSaveData.nickName;
	}

	public void SetLastSaveTime()
	{
		this.userSaveData.lastSaveTime = Util.Now();
	}

	public string GetLastSaveTime()
	{
		return this.userSaveData.lastSaveTime;
	}

	/// <summary>
	/// Rebirth and the rebirth-point formulas below use the resettable maxStageLevel, not
	/// realMaxStageLevel.
	/// </summary>
	public bool CanRebirth()
	{
		return Singleton<DataManager>.Instance.userData.GetClearedMaxStageLevel() >= 30;
	}

	/// <summary>
	/// Example: a max stage of 100 gives round(100^1.3), which is 398, plus 1, for 399 points.
	/// </summary>
	public int GetAmountRebirthPoint()
	{
		return Mathf.RoundToInt(Mathf.Pow((float)this.GetClearedMaxStageLevel(), 1.3f)) + 1;
	}

	/// <summary>
	/// The cost is a flat 5 below stage 100. Above that, stage 200 gives 5 + round(10^1.1), which
	/// is 5 + 13 = 18.
	/// </summary>
	public int GetAmountJewelForDoubleRebirthPoint()
	{
		if (this.GetClearedMaxStageLevel() < 100)
		{
			return 5;
		}
		return 5 + Mathf.RoundToInt(Mathf.Pow((float)this.GetClearedMaxStageLevel() / 20f, 1.1f));
	}

	/// <summary>
	/// Handles replies for both server calls this class makes with itself as receiver. Other API
	/// types, including SendEventInfo and SetBlock, are ignored.
	/// </summary>
	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType != eServerAPIType.LoadUserData)
		{
			if (apiType == eServerAPIType.SaveUserData)
			{
				if (result == eServerResult.Success)
				{
					this.userSaveData.newStageClearCount = 0;
					this.saved = true;
					if (this.needToShowResult)
					{
						SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("게임을 저장 했습니다."), 0, 2.3f);
					}
				}
				else
				{
					SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("게임을 저장하지 못했습니다.\r\n인터넷 연결을 확인하세요."), 0, 2.3f);
				}
			}
		}
		else if (result == eServerResult.Success)
		{
			// Seeds each shadow slot at three times the loaded amount before marking loading Done,
			// so the first save's check compares consistent values.
			this.saveData.JsonToData(this, data, true);
			for (int i = 0; i < 8; i++)
			{
				this.currentAsset[i] = (long)this.userSaveData.asset[i] * 3L;
			}
			this.userGuildData.Init();
			this.initLoadUserDataResult = UserData.eLoadingDataResult.Done;
		}
		else
		{
			this.initLoadUserDataResult = UserData.eLoadingDataResult.Error;
			SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.ErrorConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	public string GetPortrait()
	{
		return Util.GetPortrait((int)this.userSaveData.portraitIndex);
	}

	/// <summary>
	/// Multibyte languages get no space between the numbers and the win/loss words. Other languages
	/// get spaces.
	/// </summary>
	public string GetTotalBattleRecord()
	{
		if (DataManager.IsMultibyteLanguage())
		{
			return string.Format("{0}: {1}{2} {3}{4}   {5}: {6}%", new object[]
			{
				Locale.Text("총 전적"),
				this.userSaveData.myPvPInfo.totalBattleWin,
				Locale.Text("승"),
				this.userSaveData.myPvPInfo.totalBattleLose,
				Locale.Text("패"),
				Locale.Text("승률"),
				this.userSaveData.GetWinRate()
			});
		}
		return string.Format("{0}: {1} {2} {3} {4}   {5}: {6}%", new object[]
		{
			Locale.Text("총 전적"),
			this.userSaveData.myPvPInfo.totalBattleWin,
			Locale.Text("승"),
			this.userSaveData.myPvPInfo.totalBattleLose,
			Locale.Text("패"),
			Locale.Text("승률"),
			this.userSaveData.GetWinRate()
		});
	}

	public long GetTotalBattlePower()
	{
		long totalBattlePower = 0L;
		List<UserCharacterInfo> allocatedCharacterList = this.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		for (int i = 0; i < allocatedCharacterList.Count; i++)
		{
			UserCharacterInfo userCharacterInfo = allocatedCharacterList[i];
			totalBattlePower += userCharacterInfo.GetTotalBattlePower();
		}
		return totalBattlePower;
	}

	public string GetBadgeIcon()
	{
		return Util.GetRankIcon(this.userSaveData.badgeLevel);
	}

	public string GetBadgeName()
	{
		return Util.GetRankName(this.userSaveData.badgeLevel);
	}

	public bool IsSettingNickname()
	{
		return this.userSaveData.settingNickname;
	}

	/// <summary>
	/// The cost depends on how many columns have already been bought. Example: 2 bought costs 600,
	/// and 4 or more costs 1000.
	/// </summary>
	public int GetAmountForExpandRuneSlot()
	{
		if (this.userSaveData.expandedRuneInventoryCol == 0)
		{
			return 200;
		}
		if (this.userSaveData.expandedRuneInventoryCol == 1)
		{
			return 400;
		}
		if (this.userSaveData.expandedRuneInventoryCol == 2)
		{
			return 600;
		}
		if (this.userSaveData.expandedRuneInventoryCol == 3)
		{
			return 800;
		}
		return 1000;
	}

	public int GetAmountForExpandInventorySlot()
	{
		if (this.userSaveData.expandedInventoryRow == 0)
		{
			return 100;
		}
		if (this.userSaveData.expandedInventoryRow == 1)
		{
			return 200;
		}
		if (this.userSaveData.expandedInventoryRow == 2)
		{
			return 400;
		}
		if (this.userSaveData.expandedInventoryRow == 3)
		{
			return 600;
		}
		if (this.userSaveData.expandedInventoryRow == 4)
		{
			return 800;
		}
		return 1000;
	}

	public int GetAmountForExpandStorageSlot()
	{
		if (this.userSaveData.expandedStorageRow == 0)
		{
			return 400;
		}
		if (this.userSaveData.expandedStorageRow == 1)
		{
			return 600;
		}
		if (this.userSaveData.expandedStorageRow == 2)
		{
			return 800;
		}
		return 1000;
	}

	public int GetAmountForExpandArtifactSlot()
	{
		if (this.userSaveData.expandedArtifactRow == 0)
		{
			return 100;
		}
		if (this.userSaveData.expandedArtifactRow == 1)
		{
			return 200;
		}
		if (this.userSaveData.expandedArtifactRow == 2)
		{
			return 400;
		}
		if (this.userSaveData.expandedArtifactRow == 3)
		{
			return 600;
		}
		if (this.userSaveData.expandedArtifactRow == 4)
		{
			return 800;
		}
		return 1000;
	}

	public bool IsFinishedSave()
	{
		return this.saved;
	}

	/// <summary>
	/// Based on the all-time real max, so lowering maxStageLevel does not change it.
	/// </summary>
	public float GetItemDropRate()
	{
		if (this.GetClearedRealMaxStageLevel() < 100)
		{
			return 0.25f;
		}
		return 0.05f;
	}

	/// <summary>
	/// Example: stage 50 gives 0.4 + 0.1 = 0.5. Stage 100 and above is capped at 0.6.
	/// </summary>
	public float GetMaterialDropRate()
	{
		int currentStageLevel = this.GetCurrentStageLevel();
		return Mathf.Clamp(0.4f + (float)currentStageLevel / 500f, 0.4f, 0.6f);
	}

	/// <summary>
	/// B and A grow with log2 of the current stage plus a guild research bonus, and S grows without
	/// a bonus. Example at stage 256: B = 8*0.01 - 0.03 = 0.05 and A = 0.0008, before bonuses. Any
	/// other quality returns 1.
	/// </summary>
	public float GetItemDropQualityRate(eItemQuality quality)
	{
		int currentStageLevel = this.GetCurrentStageLevel();
		float result;
		if (quality == eItemQuality.B)
		{
			result = Mathf.Clamp(Mathf.Log((float)currentStageLevel, 2f) * 0.01f - 0.03f + Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.MagicItemChangeA), 0f, 0.3f);
		}
		else if (quality == eItemQuality.A)
		{
			result = Mathf.Clamp(Mathf.Log((float)currentStageLevel, 2f) * 0.01f * 0.01f + Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.MagicItemChangeB), 0f, 0.1f);
		}
		else if (quality == eItemQuality.S)
		{
			result = Mathf.Clamp(Mathf.Log((float)currentStageLevel, 2f) * 0.001f * 0.01f, 0f, 0.01f);
		}
		else
		{
			result = 1f;
		}
		return result;
	}

	public float GetItemDropQualityPercentage(eItemQuality quality)
	{
		return this.GetItemDropQualityRate(quality) * 100f;
	}

	/// <summary>
	/// An empty last save time gives 0. Otherwise the minutes since the last save are capped at
	/// 1440, which is one day.
	/// </summary>
	public int GetDiffMinRelogin()
	{
		if (this.userSaveData.lastSaveTime == string.Empty)
		{
			return 0;
		}
		long diffSec = Util.GetDiffSec(Util.Now(), this.userSaveData.lastSaveTime);
		RemainTimeInfo remainTimeMinInfo = Util.GetRemainTimeMinInfo(diffSec);
		return Mathf.Clamp(remainTimeMinInfo.min, 0, 1440);
	}

	public int GetJewelAmountForAutoLevelUp(int increaseHour)
	{
		return 20 * increaseHour;
	}

	public int GetGoldAmountForAutoExtract(int increaseHour)
	{
		return 15000 * increaseHour;
	}

	/// <summary>
	/// The total is always kept between 1 and 4 hours, whatever the increment.
	/// </summary>
	public void IncreaseAutoLevelUpHour(int increaseHour)
	{
		this.userSaveData.autoLevelUpTotalHour = Mathf.Clamp(this.userSaveData.autoLevelUpTotalHour + increaseHour, 1, 4);
	}

	public void IncreaseAutoExtractHour(int increaseHour)
	{
		this.userSaveData.autoExtractTotalHour = Mathf.Clamp(this.userSaveData.autoExtractTotalHour + increaseHour, 1, 4);
	}

	public int GetLevelUpPower()
	{
		return this.userSaveData.levelUpPower;
	}

	public void IncreaseLevelUpPower()
	{
		this.userSaveData.levelUpPower++;
	}

	public bool IsFinishedShowPrologue()
	{
		return true;
	}

	public void SetFinishedShowPrologue()
	{
		this.userSaveData.showPrologue = true;
	}

	public int GetRespectCount()
	{
		return this.userSaveData.respectCount;
	}

	/// <summary>
	/// Example: a respect count of 1500 gives 0.5. The value is capped at 3 from 9000 upward.
	/// </summary>
	public float GetAddWorldDungeonDropRate()
	{
		return Mathf.Clamp((float)this.userSaveData.respectCount / 3000f, 0f, 3f);
	}

	public int GetActiveRuneSlot()
	{
		return this.userSaveData.activeRuneSlot;
	}

	public void SetActiveRuneSlot(int slot)
	{
		this.userSaveData.activeRuneSlot = slot;
	}

	public bool CanGetAttendanceReward()
	{
		return this.userSaveData.canGetTodayAttendanceReward;
	}

	public int GetAttendanceCount()
	{
		return Mathf.Clamp(this.userSaveData.attendanceCount, 1, 10);
	}

	/// <summary>
	/// Because GetAttendanceCount is clamped to between 1 and 10, counts above 10 pay the 10th-day
	/// amount of 300.
	/// </summary>
	public int GetAmountForAttendanceReward()
	{
		switch (this.GetAttendanceCount())
		{
		case 1:
			return 30;
		case 2:
			return 50;
		case 3:
			return 70;
		case 4:
			return 90;
		case 5:
			return 120;
		case 6:
			return 150;
		case 7:
			return 180;
		case 8:
			return 210;
		case 9:
			return 250;
		case 10:
			return 300;
		default:
			return 1;
		}
	}

	/// <summary>
	/// Matches the stored representation index against formation positions. If there is no match,
	/// it returns the first allocated unit, or GrandKnight when none are allocated.
	/// </summary>
	public eUnitID GetHeadHeroID()
	{
		List<UserCharacterInfo> allocatedCharacterList = this.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		for (int i = 0; i < allocatedCharacterList.Count; i++)
		{
			UserCharacterInfo userCharacterInfo = allocatedCharacterList[i];
			if (this.userSaveData.representationHeroIndex == (int)userCharacterInfo.allPosition)
			{
				return userCharacterInfo.unitID;
			}
		}
		if (allocatedCharacterList.Count == 0)
		{
			return eUnitID.GrandKnight;
		}
		return allocatedCharacterList[0].unitID;
	}

	/// <summary>
	/// Only the DataManager's own instance looks up the stored index. Other instances, such as ones
	/// built from SaveDataClass, return the first allocated character or the GrandKnight hero.
	/// </summary>
	public UserCharacterInfo GetHeadHero()
	{
		if (Singleton<DataManager>.Instance.userData == this)
		{
			List<UserCharacterInfo> allocatedCharacterList = this.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
			for (int i = 0; i < allocatedCharacterList.Count; i++)
			{
				UserCharacterInfo result = allocatedCharacterList[i];
				if (this.userSaveData.representationHeroIndex == (int)result.allPosition)
				{
					return result;
				}
			}
			return allocatedCharacterList[0];
		}
		List<UserCharacterInfo> allocatedCharacterList2 = this.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		if (allocatedCharacterList2.Count == 0)
		{
			return this.userCharacterData.GetHero(eUnitID.GrandKnight);
		}
		return allocatedCharacterList2[0];
	}

	/// <summary>
	/// An empty dailyInfinityDungeonDate means entry is open. CheckResetInfinityDungeon clears the
	/// date again.
	/// </summary>
	public bool CanEnterInfinityDungeon()
	{
		return Singleton<DataManager>.Instance.userData.userSaveData.dailyInfinityDungeonDate == string.Empty;
	}

	/// <summary>
	/// Clears the stored date once GetDiffSec from that date to now is zero or below, which reopens
	/// entry.
	/// </summary>
	public void CheckResetInfinityDungeon()
	{
		if (this.userSaveData.dailyInfinityDungeonDate == string.Empty)
		{
			return;
		}
		long diffSec = Util.GetDiffSec(this.userSaveData.dailyInfinityDungeonDate, Util.Now());
		if (diffSec <= 0L)
		{
			this.userSaveData.dailyInfinityDungeonDate = string.Empty;
		}
	}

	/// <summary>
	/// The difference is measured against one day. Example: 21600 seconds gives 1 - 0.25 = 0.75.
	/// </summary>
	public float GetRemainProgressForResetInfinityDungeon()
	{
		long diffSec = Util.GetDiffSec(this.userSaveData.dailyInfinityDungeonDate, Util.Now());
		return 1f - Mathf.Clamp((float)diffSec / 86400f, 0f, 1f);
	}

	/// <summary>
	/// Shows the two largest units when the second is nonzero, such as days and hours or hours and
	/// minutes. Otherwise it shows one unit, falling back to seconds.
	/// </summary>
	public string GetRemainTimeForResetInfinityDungeon()
	{
		long diffSec = Util.GetDiffSec(this.userSaveData.dailyInfinityDungeonDate, Util.Now());
		RemainTimeInfo remainTimeInfo = Util.GetRemainTimeInfo(diffSec);
		if (remainTimeInfo.day > 0)
		{
			if (remainTimeInfo.hour > 0)
			{
				return string.Format("{0}{1} {2}{3}", new object[]
				{
					remainTimeInfo.day,
					Locale.Text("일"),
					remainTimeInfo.hour,
					Locale.Text("시")
				});
			}
			return string.Format("{0}{1}", remainTimeInfo.day, Locale.Text("일"));
		}
		else
		{
			if (remainTimeInfo.hour > 0)
			{
				if (remainTimeInfo.min > 0)
				{
					return string.Format("{0}{1} {2}{3}", new object[]
					{
						remainTimeInfo.hour,
						Locale.Text("시"),
						remainTimeInfo.min,
						Locale.Text("분")
					});
				}
				return string.Format("{0}{1}", remainTimeInfo.hour, Locale.Text("시"));
			}
			else
			{
				if (remainTimeInfo.min > 0)
				{
					return string.Format("{0}{1}", remainTimeInfo.min, Locale.Text("분"));
				}
				return string.Format("{0}{1}", remainTimeInfo.sec, Locale.Text("초"));
			}
		}
	}

	/// <summary>
	/// Shows only the largest nonzero unit among days, hours and minutes, falling back to seconds.
	/// </summary>
	public string GetShortRemainTimeForResetInfinityDungeon()
	{
		long diffSec = Util.GetDiffSec(this.userSaveData.dailyInfinityDungeonDate, Util.Now());
		RemainTimeInfo remainTimeInfo = Util.GetRemainTimeInfo(diffSec);
		if (remainTimeInfo.day > 0)
		{
			return string.Format("{0}{1}", remainTimeInfo.day, Locale.Text("일"));
		}
		if (remainTimeInfo.hour > 0)
		{
			return string.Format("{0}{1}", remainTimeInfo.hour, Locale.Text("시"));
		}
		if (remainTimeInfo.min > 0)
		{
			return string.Format("{0}{1}", remainTimeInfo.min, Locale.Text("분"));
		}
		return string.Format("{0}{1}", remainTimeInfo.sec, Locale.Text("초"));
	}
}
