using Sysanex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 길드 정보 데이터
/// </summary>
public class UserGuildData : iWWWResult
{
	//서버와 타이밍을 맞추기 위해 실제시간을 이용한다.
	//게임시간 배속을 이용하면 3배속을 영구적으로 사용하는 부작용을 막기 위함
	private float sumTime;

	//갱신 주기 2분
	private const float RELOAD_DELAY = 120; //2분

	// 멤버 숫자가 변하면 월드맵 길드원 정보 갱신
	private int prevGuildMember;

	//길드 정보
	public UserGuildInfo guildInfo = new UserGuildInfo();

	//길드 연구소 마스터 연구
	public List<UserGuildMasterResearchInfo> masterResearchList = new List<UserGuildMasterResearchInfo>();
	//길드 연구소 유저 연구
	public List<UserGuildUserResearchInfo> userResearchList = new List<UserGuildUserResearchInfo>();

	/// <summary>
	/// Each list slot equals the enum value cast to int, and each entry's parent is the previous
	/// entry, which forms a single chain. GetMasterEffectValue and OnResult index these lists by
	/// type or server index, so this order must not change.
	/// </summary>
	public UserGuildData()
	{
		//길드 마스터 연구 목록 초기화
		for(int i = 0; i < 9; i++)
		{
			if(i == 0)
				masterResearchList.Add(new UserGuildMasterResearchInfo(null, (eMasterResearchType)i));
			else
				masterResearchList.Add(new UserGuildMasterResearchInfo(masterResearchList[i - 1], (eMasterResearchType)i));
		}

		//길드 유저 연구 목록 초기화
		for(int i = 0; i < 8; i++)
		{
			if(i == 0)
				userResearchList.Add(new UserGuildUserResearchInfo(null, (eUserResearchType)i));
			else
				userResearchList.Add(new UserGuildUserResearchInfo(userResearchList[i - 1], (eUserResearchType)i));
		}
	}

	public void Init()
	{
		// The first request forces a server-side update. Later periodic requests do not.
		RequestGuildInfo(true);
	}

	public void Update()
	{
		// The reload timer only advances while below 120 seconds. On the tick that reaches it, the
		// timer resets, guild info is requested, and research timers are checked.
		if(sumTime < RELOAD_DELAY)
		{
			sumTime += Time.deltaTime;
		}
		else
		{
			sumTime = 0;
			RequestGuildInfo(false);

			//연구시간 카운트
			for(int i = 0; i < userResearchList.Count; i++)
			{
				// Research completion is checked only on reload ticks, so the completion UI
				// appears at most once per 120 seconds.
				userResearchList[i].Update();
			}
		}
	}

	/// <summary>
	/// 길드 정보 데이터 요청
	/// </summary>
	public void RequestGuildInfo(bool needToForceUpdate)
	{
		RequestGuildInfoClass query = new RequestGuildInfoClass();
		query.userID = Singleton<DataManager>.Instance.GetUserID();
		query.needToForceUpdate = needToForceUpdate;

		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildInfo, query.ToJson());
	}

	public void RequestGuildResearchInfo()
	{
		// 길드 가입을 하지 않았다면 return
		if(!IsJoinedGuild())
			return;

		RequestGuildInfoClass query = new RequestGuildInfoClass();
		query.userID = Singleton<DataManager>.Instance.GetUserID();
		query.guildNo = guildInfo.guildNo;

		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildResearchInfo, query.ToJson());
	}

	/// <summary>
	/// 현재 적용받는 길드 연구소 보너스 값을 리턴한다.
	/// </summary>
	public float GetMasterEffectValue(eMasterResearchType researchType)
	{
		return masterResearchList[(int)researchType].GetEffectValue();
	}

	public void UpdateGuildInfo(UserGuildInfo guildInfo)
	{
		// 받은 길드 데이터를 저장한다
		this.guildInfo = guildInfo;

		// The next automatic reload is pushed a full 120 seconds away after external data arrives.
		sumTime = 0;
	}

	public bool IsJoinedGuild()
	{
		//길드 번호가 0이면 길드 미가입 상태
		if(guildInfo.guildNo == 0) return false;
		return true;
	}

	public int GetGuildLevel()
	{
		// The requirement of each level is subtracted in turn. Exp exactly equal to a requirement
		// counts as reaching the next level, and the level never exceeds 10. For example, with
		// requirements of 100 and 200, 250 exp gives level 2.
		float exp = guildInfo.guildExperience;
		int lv = 1;

		while(true)
		{
			float needExp = Util.GetNeedExpForGuildLevelUp(lv);
			exp -= needExp;

			if(exp < 0)
				break;
			else
				lv++;

			if(lv >= 10)
				break;
		}

		return lv;
	}

	public float GetGuildCurrentExp()
	{
		// This returns the exp left over inside the current level, and 0 at level 10.
		int lv = GetGuildLevel();

		if(lv == 10)
			return 0;

		float exp = guildInfo.guildExperience;

		for(int i = 1; i < lv; i++)
		{
			if(i == lv)
				break;

			float needExp = Util.GetNeedExpForGuildLevelUp(i);
			if(exp - needExp >= 0)
				exp = Mathf.Clamp(exp - needExp, 0, Util.GetNeedExpForGuildLevelUp(10));
			else
				break;

			if(i >= 10)
				break;
		}

		return exp;
	}

	public float GetNeedExpNextLevel()
	{
		return Util.GetNeedExpForGuildLevelUp(GetGuildLevel());
	}

	public float GetGuildExpProgress()
	{
		// At the cap the progress is 0, so a maxed guild shows an empty bar, not a full one.
		if(GetGuildLevel() == 10)
			return 0;
		else
			return GetGuildCurrentExp() / GetNeedExpNextLevel();
	}

	public GuildUserInfo[] GetGuildMemberList()
	{
		return guildInfo.guildMemerList;
	}

	public GuildUserInfo GetGuildMember(int userNo)
	{
		for(int i = 0; i < guildInfo.guildMemerList.Length; i++)
		{
			// The first matching member is returned. A user not in the guild gives null.
			if(guildInfo.guildMemerList[i].userNo == userNo)
				return guildInfo.guildMemerList[i];
		}

		return null;
	}

	/// <summary>
	/// 길드 가입 혹은 창설을 할 수 있는지
	/// </summary>
	public bool CanJoinOrCreate()
	{
		// 가입/창설 후 10시간이 지나지 않았다면 가입을 못함
		int diffHour = Util.GetDiffHour(Util.Now(), guildInfo.joinOrCreateTime);

		// A 10-hour cooldown applies after joining or creating a guild.
		if(diffHour < 10)
			return false;

		return true;
	}

	public bool IsImMaster()
	{
		// 마스터인가?!
		if(guildInfo.guildMasterNo == Singleton<DataManager>.Instance.GetUserNo())
		{
			return true;
		}

		return false;
	}

	public int GetRemainHour()
	{
		// 가입/창설 후 10시간이 지나지 않았다면 가입을 못함
		int diffHour = Util.GetDiffHour(Util.Now(), guildInfo.joinOrCreateTime);
		// This goes to zero or below once the cooldown has passed. For example, 12 hours since
		// joining gives -2.
		return 10 - diffHour;
	}

	public bool IsEnoughGuildPoint(int amount)
	{
		if(guildInfo.guildPoint < amount)
			return false;

		return true;
	}

	public void ConsumeGuildPoint(int amount)
	{
		// This subtracts without a check, so the balance can go negative unless IsEnoughGuildPoint
		// was checked first.
		guildInfo.guildPoint -= amount;
	}

	public void SetGuildPoint(int amount)
	{
		guildInfo.guildPoint = amount;
	}

	public bool ResearchingNow()
	{
		for(int i = 0; i < userResearchList.Count; i++)
		{
			// 연구 중인게 하나라도 있으면 true를 return
			if(userResearchList[i].IsResearchingNow())
				return true;
		}

		// 연구 중인게 하나도 없다면 false를 return
		return false;
	}

	public int GetUserResearchValue(eUserResearchType researchType)
	{
		for(int i = 0; i < userResearchList.Count; i++)
		{
			var userResearch = userResearchList[i];

			if(userResearch.researchType == researchType)
				return userResearch.GetValue();
		}

		// 못찾았다면 0을 return
		return 0;
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if(apiType == eServerAPIType.RequestGuildInfo)
		{
			if(result == eServerResult.Success)
			{
				guildInfo = (UserGuildInfo)data;

				// 길드 가입중일 때 정보 저장
				if(guildInfo.guildNo != 0)
				{
					Singleton<DataManager>.Instance.userData.userSaveData.guildName = guildInfo.guildName;
					Singleton<DataManager>.Instance.userData.userSaveData.guildMark = guildInfo.guildMark;

					// prevGuildMember starts at 0, so the first successful response from a joined
					// guild always refreshes world map ally data.
					if(guildInfo.guildMemerList.Length != prevGuildMember)
					{
						prevGuildMember = guildInfo.guildMemerList.Length;
						SingletonMono<WorldMapGuild>.Instance.GetAllyData();
					}

					// This must come after guildInfo is assigned above, because
					// RequestGuildResearchInfo reads guildNo and returns early when it is 0.
					RequestGuildResearchInfo();
				}
			}

			// The timer is reset on failure too, so a failed request waits a full 120 seconds
			// before the next automatic try.
			sumTime = 0;
		}
		else if(apiType == eServerAPIType.RequestGuildResearchInfo)
		{
			if (result == eServerResult.Success)
			{
				Sysanex.UserGuildResearchInfoClass researchInfo = (Sysanex.UserGuildResearchInfoClass)data;

				if (researchInfo.masterResearchList != null)
				{
					for (int i = 0; i < researchInfo.masterResearchList.Length; i++)
					{
						Sysanex.UserGuildResearchMasterInfoClass master = researchInfo.masterResearchList[i];

						// The server's index is used directly as the list slot, so it must lie
						// within 0 to 8. Any other value throws ArgumentOutOfRangeException and
						// skips the remaining entries.
						masterResearchList[master.index].index = master.index;
						masterResearchList[master.index].level = master.level;
					}
				}

				if (researchInfo.userResearchList != null)
				{
					for (int i = 0; i < researchInfo.userResearchList.Length; i++)
					{
						Sysanex.UserGuildResearchUserInfoClass user = researchInfo.userResearchList[i];

						// User research indexes must lie within 0 to 7. The whole log list is
						// replaced, not merged.
						userResearchList[user.index].index = user.index;
						userResearchList[user.index].exp = user.exp;
						userResearchList[user.index].logList = user.logList;
					}
				}
			}
		}
	}

	/// <summary>
	/// 배틀 티켓을 차감한다.
	/// </summary>
	public void ConsumeBattleTicket()
	{
		// The clamp keeps the count within 0 to 5, so consuming at 0 leaves it at 0.
		guildInfo.battleTicketCount = Mathf.Clamp(guildInfo.battleTicketCount - 1, 0, 5);
	}

	/// <summary>
	/// 정예부대 배틀 신청이 가능한지?
	/// </summary>
	public bool CanEliteBattle()
	{
		// 길드 마스터는 자동으로 허가
		if(guildInfo.guildMasterNo == Singleton<DataManager>.Instance.GetUserNo())
			return true;

		// With no elite squad list, only the master, handled above, may apply.
		if(guildInfo.eliteSquad == null)
			return false;

		// 정예부대 멤버인가?!
		for(int i = 0; i < guildInfo.eliteSquad.Length; i++)
		{
			int eSquadNo = guildInfo.eliteSquad[i];
			if(eSquadNo == Singleton<DataManager>.Instance.GetUserNo())
				return true;
		}

		return false;
	}
}

/// <summary>
/// 길드 정보
/// </summary>
public class UserGuildInfo : UserGuildInfoClass
{
	// 길드 레벨 (0이면 현재 길드 레벨을 사용)
	public int guildLevel;

	public string GetLevelUpInfoTitle(int level)
	{
		switch(level)
		{
			case 1:
				return string.Format(Locale.Text("스테이지 실버 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 2:
				return string.Format(Locale.Text("퀘스트 실버 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 3:
				return string.Format(Locale.Text("스테이지 골드 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 4:
				return string.Format(Locale.Text("출석 보상 시 {0}골드 * 연속 출석 일수 추가 보상 획득"), GetLevelUpInfoValue(level, false));
			case 5:
				return string.Format(Locale.Text("광산 골드 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 6:
				return string.Format(Locale.Text("환생 시 환생 포인트 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 7:
				return string.Format(Locale.Text("스테이지 골드 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 8:
				return string.Format(Locale.Text("출석 보상 시 {0}골드 * 연속 출석 일수 추가 보상 획득"), GetLevelUpInfoValue(level, false));
			case 9:
				return string.Format(Locale.Text("광산 골드 획득 {0}% 증가"), GetLevelUpInfoValue(level, false));
			case 10:
				return string.Format(Locale.Text("PvP, 던전 티켓 충전 시간 {0}% 감소"), GetLevelUpInfoValue(level, false));
			default:
				return string.Empty;
		}
	}

	public float GetStageSilverGain()
	{
		return GetLevelUpInfoProbabilityValue(1);
	}

	public float GetQuestSilverGain()
	{
		return GetLevelUpInfoProbabilityValue(2);
	}

	public float GetQuestGoldGain()
	{
		// This combines the level 3 and level 7 bonuses. With both unlocked it gives 0.05 + 0.10 =
		// 0.15.
		return GetLevelUpInfoProbabilityValue(3) + GetLevelUpInfoProbabilityValue(7);
	}

	public float GetAttendanceGoldGain()
	{
		// This is a flat gold amount, not a percentage. At level 8 or higher it gives 5000 + 10000
		// = 15000.
		return GetLevelUpInfoValue(4) + GetLevelUpInfoValue(8);
	}

	public float GetMineGoldGain()
	{
		// With both unlocked this gives 0.05 + 0.10 = 0.15.
		return GetLevelUpInfoProbabilityValue(5) + GetLevelUpInfoProbabilityValue(9);
	}

	public float GetRebirthPointGain()
	{
		return GetLevelUpInfoProbabilityValue(6);
	}

	/// <summary>
	/// PVP, 던전 충전 시간 감소
	/// </summary>
	public float GetTicketChargingDecrease()
	{
		return GetLevelUpInfoProbabilityValue(10);
	}

	private float GetLevelUpInfoProbabilityValue(int level)
	{
		// The percent value becomes a fraction here. For example, 5 becomes 0.05.
		return GetLevelUpInfoValue(level) * 0.01f;
	}

	public int GetLevelUpInfoValue(int level, bool checkCanReward = true)
	{
		// Display callers pass false so locked levels still show their value.
		if (checkCanReward && !CanRewardGuildLevel(level))
			return 0;

		switch (level)
		{
			case 1:
				return 5;
			case 2:
				return 5;
			case 3:
				return 5;
			case 4:
				return 5000;
			case 5:
				return 5;
			case 6:
				return 5;
			case 7:
				return 10;
			case 8:
				return 10000;
			case 9:
				return 10;
			case 10:
				return 5;
			default:
				return 0;
		}
	}

	/// <summary>
	/// 길드 레벨 혜택 획득이 가능한지
	/// </summary>
	public bool CanRewardGuildLevel(int level)
	{ 
		// A guildLevel of 0 falls back to the player's own guild level, computed from exp.
		if (guildLevel == 0)
			return level <= Singleton<DataManager>.Instance.userData.userGuildData.GetGuildLevel();
		else
			return level <= guildLevel;
	}

	public string GetMasterResearchItemTitle(int i)
	{
		switch(i)
		{
			case 0:
				return Locale.Text("스테이지 전투 시 팀 방어력 상승");
			case 1:
				return Locale.Text("스테이지 전투 시 팀 마법 방어력 상승");
			case 2:
				return Locale.Text("스테이지 전투 시 팀 체력 상승");
			case 3:
				return Locale.Text("스테이지 전투 시 팀 공격력 상승");
			case 4:
				return Locale.Text("월드맵 전투 시 팀 방어력 상승");
			case 5:
				return Locale.Text("월드맵 전투 시 팀 마법 방어력 상승");
			case 6:
				return Locale.Text("월드맵 전투 시 팀 체력 상승");
			case 7:
				return Locale.Text("월드맵 전투 시 팀 공격력 상승");
			case 8:
				return Locale.Text("최대 던전 티켓 보유량 증가(최대 +2)");
			case 9:
				return Locale.Text("최대 PvP 티켓 보유량 증가(최대 +2)");
			default:
				return string.Empty;
		}
	}
}

/// <summary>
/// 길드 연구소 마스터 연구 정보
/// </summary>
public class UserGuildMasterResearchInfo : UserGuildResearchMasterInfoClass
{
	//부모 연구
	public UserGuildMasterResearchInfo parent;
	public eMasterResearchType researchType;
	public int maxLevel;
	public int needAmountForOpen;
	//연구 아이콘 이미지
	public string icon;
	//연구 항목 이름
	public string title;
	//시작 기본 증가량
	public float baseValue;
	//레벨 별 추가 증가량
	public float increaseValue;
	//레벨 별 추가 증가량 필요 길드 포인트
	public int increaseNeedAmount;
	//연구 가능하기 위한 부모 연구의 레벨
	public int parentLevelForResearch;
	public eAtlasType atlas = eAtlasType.EtcIcon;

	public UserGuildMasterResearchInfo()
	{

	}

	public UserGuildMasterResearchInfo(UserGuildMasterResearchInfo parent, eMasterResearchType researchType)
	{
		this.parent = parent;
		this.researchType = researchType;

		switch(researchType)
		{
			case eMasterResearchType.StoreFreeGoldAmountIncrease:
				// 최대 레벨
				maxLevel = 100;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 200;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master1";
				title = Locale.Text("골드 창고 확장");
				// 시작 기본값
				baseValue = 5;
				// 레벨 별 추가 증가량
				increaseValue = 5;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 100;
				break;
			case eMasterResearchType.AutoExtractNeedGoldDecrease:
				// 최대 레벨
				maxLevel = 50;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 200;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master2";
				title = Locale.Text("자동화 연구") + " A";
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 100;
				// 연구 가능하기 위한 부모 연구 (골드 창고 확장) 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.AutoLevelUpNeedJewelDecrease:
				// 최대 레벨
				maxLevel = 50;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 300;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master3";
				title = Locale.Text("자동화 연구") + " B";
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 200;
				// 연구 가능하기 위한 부모 연구 (자동화 연구) 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.StageGoldIncrease:
				// 최대 레벨
				maxLevel = 100;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 500;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master4";
				title = Locale.Text("황금 저금통");
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 500;
				// 연구 가능하기 위한 부모 연구 (자동화 연구) 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.Game3xSpeedDurationIncrease:
				// 최대 레벨
				maxLevel = 50;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 500;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master5";
				title = Locale.Text("타임 머신");
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 500;
				// 연구 가능하기 위한 부모 연구 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.MagicItemChangeB:
				// 최대 레벨
				maxLevel = 100;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 500;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master6";
				title = Locale.Text("매직 찬스") + " A";
				// 시작 기본값
				baseValue = 0.01f;
				// 레벨 별 추가 증가량
				increaseValue = 0.01f;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 500;
				// 연구 가능하기 위한 부모 연구 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.MagicItemChangeA:
				// 최대 레벨
				maxLevel = 100;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 1000;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master7";
				title = Locale.Text("매직 찬스") + " B";
				// 시작 기본값
				baseValue = 0.0001f;
				// 레벨 별 추가 증가량
				increaseValue = 0.0001f;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 1000;
				// 연구 가능하기 위한 부모 연구 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.DungeonTicketMaxHoldIncrease:
				// 최대 레벨
				maxLevel = 2;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 2000;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master8";
				title = Locale.Text("던전 티켓");
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 2000;
				// 연구 가능하기 위한 부모 연구 레벨
				parentLevelForResearch = 3;
				break;
			case eMasterResearchType.PvPTicketMaxHoldIncrease:
				// 최대 레벨
				maxLevel = 2;
				// 연구를 시작하기 위해 필요한 포인트
				needAmountForOpen = 2000;
				atlas = eAtlasType.EtcIcon;
				icon = "guild_master9";
				title = Locale.Text("PvP 티켓");
				// 시작 기본값
				baseValue = 1;
				// 레벨 별 추가 증가량
				increaseValue = 1;
				// 레벨 별 추가 증가량 필요 길드 포인트
				increaseNeedAmount = 2000;
				// 연구 가능하기 위한 부모 연구 (던전 티켓) 레벨
				parentLevelForResearch = 1;
				break;
		}
	}

	private string GetBasicInfo()
	{
		switch(researchType)
		{
			case eMasterResearchType.StoreFreeGoldAmountIncrease:
				return string.Format(Locale.Text("상점 무료 골드 획득량 {0}% 증가"), GetEffectValuePercentage().ToDecimalPointFormat(1));
			case eMasterResearchType.AutoExtractNeedGoldDecrease:
				return string.Format(Locale.Text("자동 아이템 분해 필요 골드량 {0}% 감소"), GetEffectValuePercentage().ToDecimalPointFormat(1));
			case eMasterResearchType.AutoLevelUpNeedJewelDecrease:
				return string.Format(Locale.Text("자동 레벨업 필요 보석량 {0}% 감소"), GetEffectValuePercentage().ToDecimalPointFormat(1));
			case eMasterResearchType.StageGoldIncrease:
				return string.Format(Locale.Text("스테이지 골드 획득 {0}% 증가"), GetEffectValuePercentage().ToDecimalPointFormat(1));
			case eMasterResearchType.Game3xSpeedDurationIncrease:
				return string.Format(Locale.Text("게임속도 3배속 20분 광고 사용 시 지속 시간 {0}% 증가"), GetEffectValuePercentage().ToDecimalPointFormat(1));
			case eMasterResearchType.MagicItemChangeB:
				return string.Format(Locale.Text("B급 아이템 획득 확률 {0}% 증가"), GetEffectValuePercentage().ToDecimalPointFormat(2));
			case eMasterResearchType.MagicItemChangeA:
				return string.Format(Locale.Text("A급 아이템 획득 확률 {0}% 증가"), GetEffectValuePercentage().ToDecimalPointFormat(4));
			case eMasterResearchType.DungeonTicketMaxHoldIncrease:
				return string.Format(Locale.Text("던전 티켓 최대 보유량 +{0} 증가"), GetEffectValuePercentage().ToDecimalPointFormat(0));
			case eMasterResearchType.PvPTicketMaxHoldIncrease:
				return string.Format(Locale.Text("PvP 티켓 최대 보유량 +{0} 증가"), GetEffectValuePercentage().ToDecimalPointFormat(0));
			default:
				return string.Empty;
		}
	}

	public string GetInfo()
	{
		// The root entry has no parent but always passes CanOpen, so parent.title is read only for
		// entries that have one.
		if(CanOpen())
		{
			return GetBasicInfo();
		}
		else
			return string.Format("{0}: {1} Lv.{2}", Locale.Text("선행 연구 필요"), parent.title, parentLevelForResearch);
	}

	public float GetEffectValuePercentage()
	{
		// Level 1 yields baseValue. For example, StoreFreeGoldAmountIncrease at level 3 gives 5 +
		// 5 * 2 = 15. GetEffectValue guards level 0, which would otherwise give base minus
		// increase.
		return baseValue + increaseValue * (level - 1);
	}

	public float GetEffectValue()
	{
		// 레벨 0은 연구를 시작하지 않았다는 뜻
		if(level == 0)
			return 0;

		//티켓 최대 보유량 증가 수치는 퍼센트를 곱하지 않고 리턴
		if(researchType == eMasterResearchType.DungeonTicketMaxHoldIncrease ||
			researchType == eMasterResearchType.PvPTicketMaxHoldIncrease)
		{
			// Ticket research returns a count, not a fraction. For example, level 2 gives 1 + 1 *
			// 1 = 2 extra tickets.
			return GetEffectValuePercentage();
		}
		else // 나머지는 퍼센트 값을 곱해서 return
			return GetEffectValuePercentage() * 0.01f;
	}
	// 레벨 업에 필요한 포인트
	public int GetAmountForLevelUp()
	{
		// This is the cost of the next level. Level 0 costs needAmountForOpen (200 for the gold
		// store). At level 3 the same research costs 200 + 3 * 100 = 500.
		return needAmountForOpen + (level * increaseNeedAmount);
	}

	public void IncreaseLevel()
	{
		level++;
	}

	public bool CanLevelUp()
	{
		if(level < maxLevel)
			return true;

		return false;
	}

	public int GetLevel()
	{
		return level;
	}

	/// <summary>
	/// 스킬 오픈이 가능한지?
	/// </summary>
	public bool CanOpen()
	{
		// 선행 스킬이 없다면 오픈이 가능
		if(parent == null)
			return true;

		// 선행 스킬의 레벨이 오픈 가능 레벨 미만이라면 오픈 불가능
		if(parent.GetLevel() < parentLevelForResearch)
			return false;

		// 이미 최대로 강화했다면 false;
		if(CanLevelUp())
			return true;

		return false;
	}
}

/// <summary>
/// 길드 연구소 유저 연구 정보
/// </summary>
public class UserGuildUserResearchInfo : UserGuildResearchUserInfoClass
{
	// 부모 연구
	public UserGuildUserResearchInfo parent;
	public eUserResearchType researchType;
	//연구 아이콘 이미지
	public string icon;
	//연구 항목 이름
	public string title;
	//연구로 상승하는 해당 수치들
	public int baseValue;
	//연구 기본 시간 (시간 단위)
	public int baseResearchHour;
	//연구 가능하기 위한 부모의 레벨
	public int parentLevelForResearch;

	public UserGuildUserResearchInfo()
	{

	}

	public UserGuildUserResearchInfo(UserGuildUserResearchInfo parent, eUserResearchType researchType)
	{
		this.parent = parent;
		this.researchType = researchType;

		switch(researchType)
		{
			case eUserResearchType.StageDefence:
				icon = "world1";
				title = Locale.Text("스테이지 방패 강화 A");
				baseValue = 50;
				baseResearchHour = 5;
				parentLevelForResearch = 3;
				break;
			case eUserResearchType.StageMDefence:
				icon = "world2";
				title = Locale.Text("스테이지 방패 강화 B");
				baseValue = 50;
				baseResearchHour = 5;
				parentLevelForResearch = 3;
				break;
			case eUserResearchType.StageVitality:
				icon = "world3";
				title = Locale.Text("스테이지 체력 강화");
				baseValue = 100;
				baseResearchHour = 8;
				parentLevelForResearch = 3;
				break;
			case eUserResearchType.StageAttack:
				icon = "world4";
				title = Locale.Text("스테이지 공격력 강화");
				baseValue = 20;
				baseResearchHour = 12;
				parentLevelForResearch = 3;
				break;
			case eUserResearchType.DungeonDefence:
				icon = "stage1";
				title = Locale.Text("모든 던전 방패 강화 A");
				baseValue = 100;
				baseResearchHour = 10;
				parentLevelForResearch = 5;
				break;
			case eUserResearchType.DungeonMDefence:
				icon = "stage2";
				title = Locale.Text("모든 던전 방패 강화 B");
				baseValue = 100;
				baseResearchHour = 10;
				parentLevelForResearch = 5;
				break;
			case eUserResearchType.DungeonVitality:
				icon = "stage3";
				title = Locale.Text("모든 던전 체력 강화");
				baseValue = 200;
				baseResearchHour = 15;
				parentLevelForResearch = 5;
				break;
			case eUserResearchType.DungeonAttack:
				icon = "stage4";
				title = Locale.Text("모든 던전 공격력 강화");
				baseValue = 50;
				baseResearchHour = 24;
				parentLevelForResearch = 5;
				break;
		}
	}

	public void Update()
	{
		//연구 완료 UI 출력
		var log = GetMyLog();

		if(log == null)
			return;

		// A negative difference means the finish time has passed. The completion UI is shown again
		// on every reload tick for as long as this user's log remains.
		long finishTime = Util.GetDiffSec(log.finishResearchTime, Util.Now());
		if(finishTime < 0)       //연구완료
		{
			SingletonMono_Destroyable<CompleteResearchUI>.Instance.Show();
		}
	}

	public string GetValueInfo()
	{
		switch(researchType)
		{
			case eUserResearchType.StageDefence:
				return Locale.Text("스테이지 전투 시 팀 물리 방어력");
			case eUserResearchType.StageMDefence:
				return Locale.Text("스테이지 전투 시 팀 마법 방어력");
			case eUserResearchType.StageVitality:
				return Locale.Text("스테이지 전투 시 팀 체력");
			case eUserResearchType.StageAttack:
				return Locale.Text("스테이지 전투 시 팀 공격력");
			case eUserResearchType.DungeonDefence:
				return Locale.Text("모든 던전 전투 시 팀 물리 방어력");
			case eUserResearchType.DungeonMDefence:
				return Locale.Text("모든 던전 전투 시 팀 마법 방어력");
			case eUserResearchType.DungeonVitality:
				return Locale.Text("모든 던전 전투 시 팀 체력");
			case eUserResearchType.DungeonAttack:
				return Locale.Text("모든 던전 전투 시 팀 공격력");
			default:
				return string.Empty;
		}
	}

	public string GetInfo()
	{
		if(CanResearch())
		{
			if(IsResearchingNow())
			{
				//연구중일때에 연구 완료까지 남은 시간
				return string.Format("{0} +{1}, {2}: {3}",
					GetValueInfo(),
					GetValue(),
					Locale.Text("연구 완료 남은 시간"),
					GetRemainTime());
			}
			else
			{
				return string.Format("{0} +{1}, {2}: {3}{4}",
					GetValueInfo(),
					GetValue(),
					Locale.Text("연구 시간"),
					baseResearchHour,
					Locale.Text("시"));
			}
		}
		else
			return string.Format("{0}: {1} Lv.{2}", Locale.Text("선행 연구 필요"), parent.title, parentLevelForResearch);
	}

	/// <summary>
	/// 연구 완료까지 남은 시간을 문자열로 반환
	/// </summary>
	private string GetRemainTime()
	{
		//연구중인 정보 가져오기
		var log = GetMyLog();

		if(log == null)
			return "-";

		//연구가 끝날 때 까지 남은 초 시간 계산
		long finishTime = Util.GetDiffSec(log.finishResearchTime, Util.Now());

		//남은 초 시간을 RemainTimeInfo 형식으로 변환
		RemainTimeInfo timeInfo = Util.GetRemainTimeInfo(finishTime);

		//남은 시간이 1시간 이상이라면 시 + 분 표시
		if(timeInfo.hour > 0)
		{
			if(timeInfo.min > 0)
				return string.Format("{0}{1} {2}{3}", timeInfo.hour, Locale.Text("시"), timeInfo.min, Locale.Text("분"));
			else
				return string.Format("{0}{1}",	timeInfo.hour, Locale.Text("시"));
		}
		//남은 시간이 1분 이상이라면 분 초로 표시
		else if(timeInfo.min > 0)
		{
			if(timeInfo.sec > 0)
				return string.Format("{0}{1} {2}{3}", timeInfo.min, Locale.Text("분"), timeInfo.sec, Locale.Text("초"));
			else
				return string.Format("{0}{1}",	timeInfo.min, Locale.Text("분"));
		}
		//그 이하라면 초 표시
		else
			return string.Format("{0}{1}", Mathf.Clamp(timeInfo.sec, 0, 60), Locale.Text("초"));
	}

	public int GetLevel()
	{
		// A research whose parent chain is not yet high enough reports level 0. Because
		// parent.GetLevel is also 0 when the parent itself is locked, the lock cascades down the
		// chain.
		if(!CanResearch())
			return 0;

		// An unlocked research with no exp already counts as level 1, so GetValue returns
		// baseValue. For example, StageDefence gives 50.
		if(exp == 0)
			return 1;
		else
			return Util.GetResearchLevel(exp);
	}

	public float GetProgress()
	{
		return Util.GetResearchExpProgress(exp);
	}

	public int GetProgressPercentage()
	{
		return Mathf.FloorToInt(Util.GetResearchExpProgress(exp) * 100);
	}

	public int GetValue()
	{
		// For example, DungeonVitality at level 3 gives 3 * 200 = 600.
		return GetLevel() * baseValue;
	}

	public bool CanResearch()
	{
		// 부모가 없다면 연구 가능
		if(parent == null)
			return true;

		// 부모 레벨이 일정 레벨 이상이라면 연구 가능
		if(parent.GetLevel() < parentLevelForResearch)
			return false;

		return true;
	}

	/// <summary>
	/// 현재 이 연구에 참여 중인지
	/// </summary>
	public bool IsResearchingNow()
	{
		if(logList == null)
			return false;

		for(int i = 0; i < logList.Length; i++)
		{
			var log = logList[i];

			if(log.userNo == Singleton<DataManager>.Instance.GetUserNo())
				return true;
		}

		return false;
	}

	public UserGuildResearchUserLogInfoClass GetMyLog()
	{
		if(logList == null)
			return null;

		for(int i = 0; i < logList.Length; i++)
		{
			var log = logList[i];

			if(log.userNo == Singleton<DataManager>.Instance.GetUserNo())
				return log;
		}

		return null;
	}

	public void SetAbortResearch()
	{
		var logListD = new List<UserGuildResearchUserLogInfoClass>();
		// logList must be non-null here, because AddRange throws on null. Only the first entry
		// belonging to this user is removed.
		logListD.AddRange(logList);

		for(int i = 0; i < logListD.Count; i++)
		{
			var log = logListD[i];

			if(log.userNo == Singleton<DataManager>.Instance.GetUserNo())
			{
				logListD.Remove(log);
				break;
			}
		}

		logList = logListD.ToArray();
	}

	public void SetStartResearch(string startTime)
	{
		var logListD = new List<UserGuildResearchUserLogInfoClass>();
		if(logList != null)
			logListD.AddRange(logList);

		UserGuildResearchUserLogInfoClass log = new UserGuildResearchUserLogInfoClass();
		log.userNo = Singleton<DataManager>.Instance.GetUserNo();
		log.nickname = Singleton<DataManager>.Instance.userData.GetNickName();
		log.researchIndex = this.index;
		log.startResearchTime = startTime;
		// The finish time comes from the research duration through GetAddTime, not from startTime.
		log.finishResearchTime = Util.GetAddTime(GetResearchTime());

		logListD.Add(log);

		logList = logListD.ToArray();
	}

	public long GetResearchTime()
	{
		// Hours are converted to seconds. For example, 5 hours gives 18000.
		return baseResearchHour * 60 * 60;
	}

	public int GetResearchingUserCount()
	{
		if (logList == null)
			return 0;
		return logList.Length;
	}

	//연구 경험치 20 증가
	public void IncreaseExp()
	{
		// Each call adds a fixed 20 exp.
		exp += 20;
	}
}
public class UserInventoryData
{
	public List<ItemInfo> initItemList = new List<ItemInfo>();//불러온 물건 목록
	private List<ItemInfo> itemList = new List<ItemInfo>();   //저장할 물건 목록

	public UserInventoryData()
	{

	}

	public List<ItemInfo> GetItemList()
	{
		return itemList;
	}

	public string ToJson()
	{
		// The JSON array is built by hand. SetSaveData runs before each item is serialized, and an
		// empty list yields "[]".
		string json = "[";

		for(int i = 0; i < itemList.Count; i++)
		{
			itemList[i].SetSaveData();
			json += JsonFx.Json.JsonWriter.Serialize(itemList[i]);
			if(i < itemList.Count - 1)
				json += ",";
		}

		json += "]";
		return json;
	}

	public void SetData(string data)
	{
		//저장된 ItemInfo 목록을 불러온다.
		if(data == string.Empty)
			return;

		var userItemInfoDatas = JsonFx.Json.JsonReader.Deserialize<ItemInfo[]>(data);

		for(int i = 0; i < userItemInfoDatas.Length; i++)
		{
			var userItemInfo = userItemInfoDatas[i];
			userItemInfo.LoadSaveData();

			var item = Singleton<ItemData>.Instance.GetItem(userItemInfo.itemID, true);
			// For these two items, the catalog quality replaces the saved quality.
			if(item.itemID == eItemID.BlessingJewel ||
				item.itemID == eItemID.OblivionBead)
			{
				userItemInfo.itemQuality = item.itemQuality;
			}
			item.InitItemInfo(userItemInfo);

			// Loaded items go to initItemList. ToJson serializes only itemList.
			initItemList.Add(item);
		}
	}
}
