// Game server stand-in: the in-memory state (accounts, saved user data, guilds, logs, rankings …) kept for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sysanex;

namespace GameServer
{
	// One account: a user ID's slot on a server of a main server.
	public class Account
	{
		public int userNo;
		public int mainServer;
		public int server;
		public int slot;
		public string userID;
		public string userGID;
		public string createTime;
		public SaveDataClass save = new SaveDataClass();
		public MyPvPInfoClass pvp = new MyPvPInfoClass();
		public List<RespectLogInfoClass> respectLog = new List<RespectLogInfoClass>();
		// by eBattleLogType: Attack, Defence
		public List<BattleLogInfoClass>[] battleLog = { new List<BattleLogInfoClass>(), new List<BattleLogInfoClass>() };
		public List<MailInfoClass> mails = new List<MailInfoClass>();
		public List<string> usedCoupons = new List<string>();
		public string attendanceDate = string.Empty;
		public Dictionary<int, string> dailyPackageDate = new Dictionary<int, string>();
		public int guildNo;
		public string guildJoinOrCreateTime = State.NEVER;
		public int[] battlePosition = new int[0];
		public int totalResearchTime;
		public string ticketDate = string.Empty;
		public int usedTickets;
		public List<RequestArmyUserClearedStageInfoClass> otherStageUsers;
		public string otherStageUsersTime = string.Empty;

		public string Nickname
		{
			get { return save.userSaveData.nickName; }
		}

		public int Portrait
		{
			get { return save.userSaveData.portraitIndex; }
		}
	}

	public class Guild
	{
		public int no;
		public int mainServer;
		public int server;
		public string name;
		public string welcome;
		public string message = string.Empty;
		public int mark;
		public bool manualJoin;
		public eSupportLanguage language;
		public int masterNo;
		public int exp;
		public int point;
		public List<int> members = new List<int>();
		public List<int> joinRequests = new List<int>();
		public int[] eliteSquad = new int[0];
		public int[] defencePosition = new int[0];
		public List<GuildChatInfo> chats = new List<GuildChatInfo>();
		public List<GuildExperienceLogClass> expLog = new List<GuildExperienceLogClass>();
		public UserGuildMasterResearchInfo[] masterResearch = new UserGuildMasterResearchInfo[(int)eMasterResearchType.Max];
		public UserGuildUserResearchInfo[] userResearch = new UserGuildUserResearchInfo[(int)eUserResearchType.Max];
		// by eGuildBattleType
		public int[] rating = new int[(int)eGuildBattleType.Count];
		public eRankGrade[] grade = new eRankGrade[(int)eGuildBattleType.Count];
		public int totalWin;
		public int totalLose;
		public List<GuildBattleLogInfoClass>[] battleLog = { new List<GuildBattleLogInfoClass>(), new List<GuildBattleLogInfoClass>() };

		public Guild()
		{
			for (int i = 0; i < masterResearch.Length; i++)
			{
				masterResearch[i] = new UserGuildMasterResearchInfo(null, (eMasterResearchType)i);
				masterResearch[i].index = i;
			}
			for (int i = 0; i < userResearch.Length; i++)
			{
				userResearch[i] = new UserGuildUserResearchInfo(null, (eUserResearchType)i);
				userResearch[i].index = i;
				userResearch[i].logList = new UserGuildResearchUserLogInfoClass[0];
			}
		}
	}

	// A PvP or guild battle searched for, kept until its win is reported.
	public class Match
	{
		public int no;
		public int type;
		public int attacker;
		public int defender;
		public int userNo;
		public int deducted;
		public bool won;
		public BattleLogInfoClass[] pvpLogs;
		public GuildBattleLogInfoClass[] guildLogs;
	}

	public class QuickMessage
	{
		public int no;
		public int userNo;
		public string language;
		public string message;
		public string time;
	}

	public class State
	{
		public const string NEVER = "0001-01-01 00:00:00";
		public const int NOT_RANKED = 9999;
		public const int PAGE_SIZE = 20;
		public const int OTHER_STAGE_USER_COUNT = 10;
		public const int EVENT_LIST_SIZE = 20;

		public List<Account> accounts = new List<Account>();
		public List<Guild> guilds = new List<Guild>();
		public Dictionary<int, Match> matches = new Dictionary<int, Match>();
		public Dictionary<string, int> coupons = new Dictionary<string, int>();
		public Dictionary<string, AssetInfoClass[]> couponRewards = new Dictionary<string, AssetInfoClass[]>();
		public Dictionary<int, List<EventInfoClass>> events = new Dictionary<int, List<EventInfoClass>>();
		public List<QuickMessage> quickMessages = new List<QuickMessage>();
		public List<RequestContactClass> contacts = new List<RequestContactClass>();
		public List<RequestSetBlockClass> blocks = new List<RequestSetBlockClass>();
		public List<string> adLog = new List<string>();
		public PvPInfoClass pvpInfo = new PvPInfoClass();
		public GuildBattleInfoClass guildBattleInfo = new GuildBattleInfoClass();
		public PvPRewardInfoClass pvpReward = new PvPRewardInfoClass();
		public GuildBattleRewardInfoClass guildBattleReward = new GuildBattleRewardInfoClass();
		public Sysanex.Version version;
		public int eventServer;

		int lastUserNo;
		int lastGuildNo;
		int lastMatchNo;
		int lastEventNo;

		public State()
		{
			int pvpTypes = (int)ePvPType.Max;
			int guildBattleTypes = (int)eGuildBattleType.Count - 1;
			// one season of every type, season 1, ending with this week (next Monday 00:00); one reward table for every type:
			// tier 1 (1st), 2 (2nd~3rd) and 3 (4th~20th, guild battles 4th~7th)
			string finish = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			long[] jewels = { 3000, 2000, 1000 };
			long[] points = { 500, 300, 100 };
			IEnumerable<int> tiers = Enumerable.Range(0, jewels.Length);
			pvpInfo.seasonCount = new int[pvpTypes];
			pvpInfo.seasonFinishDate = new string[pvpTypes];
			pvpReward.rankingList = new PvPRewardRanking[pvpTypes];
			for (int i = 0; i < pvpTypes; i++)
			{
				pvpInfo.seasonCount[i] = 1;
				pvpInfo.seasonFinishDate[i] = finish;
				pvpReward.rankingList[i] = new PvPRewardRanking { rewardItem = tiers.Select(t => new PvPRewardAsset { tier = t + 1, asset = new[] { eAssetType.Jewel, eAssetType.HonorPoint }, amount = new long[] { jewels[t], points[t] } }).ToArray() };
			}
			guildBattleInfo.seasonCount = new int[guildBattleTypes];
			guildBattleInfo.seasonFinishDate = new string[guildBattleTypes];
			guildBattleReward.rankingList = new GuildBattleRewardRanking[guildBattleTypes];
			for (int i = 0; i < guildBattleTypes; i++)
			{
				guildBattleInfo.seasonCount[i] = 1;
				guildBattleInfo.seasonFinishDate[i] = finish;
				guildBattleReward.rankingList[i] = new GuildBattleRewardRanking { rewardItem = tiers.Select(t => new GuildBattleRewardAsset { tier = t + 1, guildPointAmount = (int)points[t], asset = new[] { eAssetType.Jewel }, amount = new long[] { jewels[t] } }).ToArray() };
			}

			string setting = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION");
			version = string.IsNullOrEmpty(setting) ? new Sysanex.Version(Global.CLIENT_VERSION.GetVersion()) : new Sysanex.Version(setting.Trim());

			setting = Environment.GetEnvironmentVariable("GAME_SERVER_EVENT_SERVER");
			eventServer = string.IsNullOrEmpty(setting) ? 4 : int.Parse(setting.Trim());

			// CODE:couponType[:asset:amount…],… (the reward the server mails for a coupon other than type 1, e.g. CODE:2:Jewel:300)
			setting = Environment.GetEnvironmentVariable("GAME_SERVER_COUPONS");
			if (!string.IsNullOrEmpty(setting))
			{
				foreach (string entry in setting.Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] parts = entry.Split(':');
					List<AssetInfoClass> reward = new List<AssetInfoClass>();
					for (int i = 2; i + 1 < parts.Length; i += 2)
						reward.Add(new AssetInfoClass { assetType = Enum.Parse<eAssetType>(parts[i].Trim()), amount = long.Parse(parts[i + 1]) });
					AddCoupon(parts[0].Trim(), parts.Length > 1 ? int.Parse(parts[1]) : 0, reward.ToArray());
				}
			}
		}

		// What an operator gives the server: a coupon number that each account may use once, and the reward mailed for it (not for type 1).
		public void AddCoupon(string couponNo, int couponType, params AssetInfoClass[] reward)
		{
			lock (this)
			{
				coupons[couponNo] = couponType;
				couponRewards[couponNo] = reward;
			}
		}

		// What an operator gives the server: a mail handed to the user at the next CheckConnect.
		public void AddMail(int userNo, MailInfoClass mail)
		{
			lock (this)
			{
				Account account = FindAccount(userNo);
				if (account == null)
					throw new ArgumentException("no account " + userNo);
				account.mails.Add(mail);
			}
		}

		public Account FindAccount(int userNo)
		{
			return accounts.Find(a => a.userNo == userNo);
		}

		public Account CreateAccount(int mainServer, int server, int slot, string userID, string userGID)
		{
			Account account = new Account();
			account.userNo = ++lastUserNo;
			account.mainServer = mainServer;
			account.server = server;
			account.slot = slot;
			account.userID = userID;
			account.userGID = userGID;
			account.createTime = Now();
			account.save.userSaveData.no = account.userNo;
			account.save.userSaveData.userID = userID;
			account.save.userSaveData.server = mainServer;
			accounts.Add(account);
			return account;
		}

		public Guild CreateGuild()
		{
			Guild guild = new Guild();
			guild.no = ++lastGuildNo;
			guilds.Add(guild);
			return guild;
		}

		public Match CreateMatch()
		{
			Match match = new Match();
			match.no = ++lastMatchNo;
			matches[match.no] = match;
			return match;
		}

		public int NextEventNo()
		{
			return ++lastEventNo;
		}

		public static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public static string Today()
		{
			return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static DateTime ParseTime(string time)
		{
			return DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
