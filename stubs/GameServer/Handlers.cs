// Game server stand-in: the Mode → handler table and the handlers of accounts, user data, time, PvP, rankings, logs and the rest; each answers in the shape WWWManager parses.
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Sysanex;

namespace GameServer
{
	public partial class Handlers
	{
		const string OK = "";
		// rating a PvP or guild battle gives, as BattleLogItem and GuildBattleLogItem show it: the attacker +5 on a win, -3 on a loss (not below 0)
		const int WIN_RATING = 5;
		const int LOSE_RATING = 3;

		readonly Server server;
		readonly State state;
		readonly Dictionary<string, Func<Request, string>> table;

		public Handlers(Server server)
		{
			this.server = server;
			state = server.State;
			table = new Dictionary<string, Func<Request, string>>
			{
				{ "GetMainServerURL", GetMainServerURL },
				{ "GetServerInfo", r => OK },
				{ "GetEventServerInfo", r => state.eventServer.ToString() },
				{ "GetNewAppURL", r => OK },
				{ "GetNewDownloadURL", r => OK },
				{ "CheckConnect", CheckConnect },
				{ "GetServerTime", GetServerTime },
				{ "GetVersion", GetVersion },
				{ "GetServerAccountList", GetServerAccountList },
				{ "GetAccountList", GetAccountList },
				{ "ChangeDevice", ChangeDevice },
				{ "LoadUserData", LoadUserData },
				{ "SaveUserData", SaveUserData },
				{ "GetUserInfo", GetUserInfo },
				{ "SetBlock", SetBlock },
				{ "AdLog", AdLog },
				{ "SendEventInfo", SendEventInfo },
				{ "GetEventList", GetEventList },
				{ "SendContact", SendContact },
				{ "QuickMessage", QuickMessage },
				{ "DeleteMail", DeleteMail },
				{ "RequestCoupon", RequestCoupon },
				{ "VertifyBilling", VertifyBilling },
				{ "SetSendDailyPackage", SetSendDailyPackage },
				{ "RequestGetAttendanceReward", RequestGetAttendanceReward },
				{ "SetGetAttendanceReward", SetGetAttendanceReward },
				{ "DoRespect", DoRespect },
				{ "GetRespectLog", GetRespectLog },
				{ "GetPvPInfo", r => Json(state.pvpInfo) },
				{ "GetPvPRewardInfo", r => Json(state.pvpReward) },
				{ "GetMyPvPInfo", r => Json(PvPInfo(Me(r))) },
				{ "GetRefreshMyPvPInfo", r => Json(PvPInfo(Me(r))) },
				{ "SearchPvP", SearchPvP },
				{ "SendPvPWin", SendPvPWin },
				{ "RankingList", RankingList },
				{ "BattleLogList", BattleLogList },
				{ "RequestSeasonBestUser", r => Json(SeasonBestUser(Me(r))) },
				{ "RequestStageProgress", RequestStageProgress },
				{ "RequestOtherStageUser", r => Json(OtherStageUsers(Me(r), false)) },
				{ "RequestResetOtherStageUser", r => Json(OtherStageUsers(Me(r), true)) },
				{ "RequestOtherStageUserUpdate", RequestOtherStageUserUpdate },
				{ "RequestOtherStageUserClearStageUpdate", RequestOtherStageUserClearStageUpdate },
				{ "RequestWorldMapBattleFriendList", RequestWorldMapBattleFriendList },
				{ "GetGuildBattleInfo", r => Json(state.guildBattleInfo) },
				{ "GetGuildBattleRewardInfo", r => Json(state.guildBattleReward) },
				{ "CreateGuild", CreateGuild },
				{ "ChangeGuild", ChangeGuild },
				{ "RequestGuildList", RequestGuildList },
				{ "RequestGuildJoin", RequestGuildJoin },
				{ "RequestGuildRequestJoinList", RequestGuildRequestJoinList },
				{ "RequestGuildRequestJoinDecision", RequestGuildRequestJoinDecision },
				{ "RequestGuildInfo", RequestGuildInfo },
				{ "RequestGuildDetailInfo", RequestGuildDetailInfo },
				{ "RequestLeaveGuild", RequestLeaveGuild },
				{ "RequestSetGuildMaster", RequestSetGuildMaster },
				{ "RequestGuildChatList", RequestGuildChatList },
				{ "RequestGuildChatSend", RequestGuildChatSend },
				{ "RequestGuildExperienceLog", RequestGuildExperienceLog },
				{ "RequestChangeRepresentationHero", RequestChangeRepresentationHero },
				{ "RequestGuildResearchInfo", RequestGuildResearchInfo },
				{ "RequestGuildResearchLevelUp", RequestGuildResearchLevelUp },
				{ "RequestGuildResearchAbort", RequestGuildResearchAbort },
				{ "RequestGuildArmy", RequestGuildArmy },
				{ "SaveGuildDefaultBattlePosition", SaveGuildDefaultBattlePosition },
				{ "SaveGuildBattlePosition", SaveGuildBattlePosition },
				{ "RequestGuildMemberFormation", RequestGuildMemberFormation },
				{ "CheckDoGuildBattle", CheckDoGuildBattle },
				{ "ConsumeGuildBattleTicket", ConsumeGuildBattleTicket },
				{ "RequestGuildBattleActivityLog", RequestGuildBattleActivityLog },
				{ "RequestSetGuildBattleEliteSquad", RequestSetGuildBattleEliteSquad },
				{ "SearchGuildBattle", SearchGuildBattle },
				{ "SendGuildBattleWin", SendGuildBattleWin },
				{ "GuildBattleLogList", GuildBattleLogList },
				{ "GuildRankingList", GuildRankingList },
				{ "RequestGuildCurrentBattleInfo", RequestGuildCurrentBattleInfo },
				{ "RequestGuildAttendanceInfo", RequestGuildAttendanceInfo },
			};
		}

		public string Answer(Request request)
		{
			Func<Request, string> handler;
			if (!table.TryGetValue(request.Mode, out handler))
				throw new ServerError(404);
			return handler(request);
		}

		static string Json(object value)
		{
			return JsonWriter.Serialize(value).ToZip();
		}

		// The account that posts: UserNo on the main server of the address.
		Account Me(Request request)
		{
			Account account = state.FindAccount(request.UserNo);
			if (account == null || account.mainServer != request.MainServer)
				throw new ServerError(404);
			return account;
		}

		Account Find(Request request, string userID)
		{
			return state.accounts.Find(a => a.mainServer == request.MainServer && a.server == request.Server && a.slot == request.Slot && a.userID == userID);
		}

		// The stored user data as the game reads it, with what the server keeps itself (PvP info, respect count).
		SaveDataClass Output(Account account)
		{
			account.save.userSaveData.no = account.userNo;
			account.save.userSaveData.userID = account.userID;
			account.save.userSaveData.server = account.mainServer;  // ShowUserInfo names it with Util.GetMainServerName
			account.save.userSaveData.respectCount = account.respectLog.Count;
			account.save.userSaveData.myPvPInfo = PvPInfo(account);
			return account.save;
		}

		#region Connection, time, version

		// The game server address of the main server asked for (fields MainServer, UserID): this server, under /<MainServer>/.
		string GetMainServerURL(Request request)
		{
			int mainServer = request.Int("MainServer");
			return mainServer > 0 ? string.Format("{0}{1}/", server.Url, mainServer) : server.Url;
		}

		string CheckConnect(Request request)
		{
			RequestCheckConnectClass data = request.Data<RequestCheckConnectClass>();
			Account account = Find(request, data.userID);

			CheckConnectClass answer = new CheckConnectClass();
			answer.canConnect = true;
			answer.serverTime = State.Now();
			answer.serverURL = new Uri(server.Url).Authority + (request.MainServer > 0 ? "/" + request.MainServer + "/" : "/");
			answer.serverVersion = state.version;
			answer.systemPopup = eSystemPopupType.None;
			answer.systemMessageTitle = string.Empty;
			answer.systemMessageContent = string.Empty;
			answer.systemMessageButton = string.Empty;
			answer.finishTime = string.Empty;
			answer.lastChatNo = state.quickMessages.Count;
			answer.mailList = new MailInfoClass[0];
			if (account != null)
			{
				answer.respectCount = account.respectLog.Count;
				answer.canAttendanceReward = account.attendanceDate != State.Today();
				if (data.requestMailList)
					answer.mailList = account.mails.ToArray();
			}
			return Json(answer);
		}

		// {"ServerTime": zipped "yyyy-MM-dd HH:mm:ss"}, read with LitJson.
		string GetServerTime(Request request)
		{
			return JsonWriter.Serialize(new Dictionary<string, string> { { "ServerTime", State.Now().ToZip() } });
		}

		string GetVersion(Request request)
		{
			RequestVersionClass data = request.Data<RequestVersionClass>();
			Sysanex.Version answer = new Sysanex.Version(state.version.GetVersion());
			answer.clientOS = data.clientOS;
			answer.patchNoteNo = state.version.patchNoteNo;
			return Json(answer);
		}

		#endregion

		#region Accounts and user data

		ServerAccountInfo AccountInfo(Account account)
		{
			return new ServerAccountInfo { isNew = false, server = account.server, slot = account.slot, nickname = account.Nickname, createTime = account.createTime };
		}

		// Field UserID: the accounts of this device.
		string GetServerAccountList(Request request)
		{
			string userID = request.Field("UserID");
			ServerAccountListClass answer = new ServerAccountListClass();
			answer.list = state.accounts.Where(a => a.mainServer == request.MainServer && a.userID == userID).Select(AccountInfo).ToArray();
			return Json(answer);
		}

		// The accounts made with the same Google Play ID on other devices.
		string GetAccountList(Request request)
		{
			RequestUserDataClass data = request.Data<RequestUserDataClass>();
			AccountListClass answer = new AccountListClass();
			answer.list = state.accounts.Where(a => a.mainServer == request.MainServer && !string.IsNullOrEmpty(data.userGID) && a.userGID == data.userGID && a.userID != data.userID)
				.Select(AccountInfo).ToArray();
			return Json(answer);
		}

		// Data: the chosen ServerAccountInfo; it moves to this device (an account of this device in that slot moves the other way).
		string ChangeDevice(Request request)
		{
			Account me = Me(request);
			ServerAccountInfo data = request.Data<ServerAccountInfo>();
			Account chosen = state.accounts.Find(a => a.mainServer == me.mainServer && a.server == data.server && a.slot == data.slot
				&& !string.IsNullOrEmpty(me.userGID) && a.userGID == me.userGID && a.userID != me.userID);
			if (chosen == null)
				throw new ServerError(404);

			string myID = me.userID;
			Account replaced = state.accounts.Find(a => a.mainServer == me.mainServer && a.server == data.server && a.slot == data.slot && a.userID == myID);
			if (replaced != null)
				replaced.userID = chosen.userID;
			chosen.userID = myID;
			return OK;
		}

		// The account of this device in the server and slot; a new one (user number assigned here) the first time.
		string LoadUserData(Request request)
		{
			RequestUserDataClass data = request.Data<RequestUserDataClass>();
			if (string.IsNullOrEmpty(data.userID))
				throw new ServerError(500);

			Account account = Find(request, data.userID);
			if (account == null)
				account = state.CreateAccount(request.MainServer, request.Server, request.Slot, data.userID, data.userGID);
			else if (!string.IsNullOrEmpty(data.userGID))
				account.userGID = data.userGID;
			return Json(Output(account));
		}

		string SaveUserData(Request request)
		{
			Account me = Me(request);
			if (me.server != request.Server || me.slot != request.Slot)
				throw new ServerError(404);
			me.save = request.Data<SaveDataClass>();
			return OK;
		}

		string GetUserInfo(Request request)
		{
			RequestUserInfoClass data = request.Data<RequestUserInfoClass>();
			Account account = state.FindAccount(data.userNo);
			if (account == null || account.mainServer != data.mainServer)
				throw new ServerError(404);
			return Json(Output(account));
		}

		#endregion

		#region Logs, events, messages, mails, coupons, billing

		string SetBlock(Request request)
		{
			state.blocks.Add(request.Data<RequestSetBlockClass>());
			return OK;
		}

		string AdLog(Request request)
		{
			state.adLog.Add(string.Format("{0} {1}", State.Now(), Me(request).userNo));
			return OK;
		}

		string SendEventInfo(Request request)
		{
			Account me = Me(request);
			RequestSendEventInfo data = request.Data<RequestSendEventInfo>();
			List<EventInfoClass> list;
			if (!state.events.TryGetValue(me.mainServer, out list))
				state.events[me.mainServer] = list = new List<EventInfoClass>();

			list.Add(new EventInfoClass
			{
				eventNo = state.NextEventNo(),
				userNo = me.userNo,
				userNickName = me.Nickname,
				eventType = data.eventType,
				eventValue = (int)data.eventValue,
				itemID = data.itemID,
				itemQuality = data.itemQuality,
				eventResult = data.eventResult,
				addData = data.addData,
			});
			return OK;
		}

		// The latest events the users of this main server sent.
		string GetEventList(Request request)
		{
			List<EventInfoClass> list;
			EventDataClass answer = new EventDataClass();
			answer.eventInfoList = state.events.TryGetValue(request.MainServer, out list) ? list.Skip(Math.Max(0, list.Count - State.EVENT_LIST_SIZE)).ToArray() : new EventInfoClass[0];
			return Json(answer);
		}

		string SendContact(Request request)
		{
			state.contacts.Add(request.Data<RequestContactClass>());
			return OK;
		}

		// Community3/Write.aspx: fields UserNo, Language, Message.
		string QuickMessage(Request request)
		{
			state.quickMessages.Add(new QuickMessage
			{
				no = state.quickMessages.Count + 1,
				userNo = request.UserNo,
				language = request.Field("Language"),
				message = request.Field("Message"),
				time = State.Now(),
			});
			return OK;
		}

		string DeleteMail(Request request)
		{
			Me(request).mails.Clear();
			return OK;
		}

		string RequestCoupon(Request request)
		{
			Account me = Me(request);
			RequestCouponClass data = request.Data<RequestCouponClass>();
			CouponResultClass answer = new CouponResultClass();
			int couponType;
			if (data.couponNo == null || !state.coupons.TryGetValue(data.couponNo, out couponType))
			{
				answer.result = eCouponResult.NotValid;
			}
			else if (me.usedCoupons.Contains(data.couponNo))
			{
				answer.result = eCouponResult.Used;
			}
			else
			{
				me.usedCoupons.Add(data.couponNo);
				answer.result = eCouponResult.Ok;
				answer.couponType = couponType;
				// the game mails a type 1 coupon's reward itself; the others' the server mails
				AssetInfoClass[] reward;
				if (couponType != 1 && state.couponRewards.TryGetValue(data.couponNo, out reward) && reward.Length > 0)
					state.AddMail(me.userNo, new MailInfoClass { title = "쿠폰 보상", assetList = reward.ToList() });
			}
			return Json(answer);
		}

		// A purchase is never confirmed here: the receipt comes back not validated and not purchased.
		string VertifyBilling(Request request)
		{
			RequestBillingClass answer = request.Data<RequestBillingClass>();
			answer.validateResult = eValidateResult.NotPass;
			answer.purchasedResult = ePurchaseResult.Cancelled;
			return Json(answer);
		}

		// The day's reward of a daily package is sent once a day.
		string SetSendDailyPackage(Request request)
		{
			Account me = Me(request);
			RequestSetSendDailyPackage data = request.Data<RequestSetSendDailyPackage>();
			string sent;
			SetSendDailyPackageInfo answer = new SetSendDailyPackageInfo();
			answer.needToSendReward = !me.dailyPackageDate.TryGetValue(data.packageType, out sent) || sent != State.Today();
			me.dailyPackageDate[data.packageType] = State.Today();
			return Json(answer);
		}

		string RequestGetAttendanceReward(Request request)
		{
			if (Me(request).attendanceDate == State.Today())
				throw new ServerError(404);
			return OK;
		}

		string SetGetAttendanceReward(Request request)
		{
			Account me = Me(request);
			if (me.attendanceDate == State.Today())
				return OK;
			me.attendanceDate = State.Today();
			Guild guild = GuildOf(me);
			if (guild != null)
			{
				AddExp(guild, me, eGuildExperienceLogType.MemberAttendance);
				int attended = guild.members.Count(no => state.FindAccount(no).attendanceDate == State.Today());
				if (attended == 5)
					AddExp(guild, null, eGuildExperienceLogType.MemberAttendance5);
				else if (attended == 10)
					AddExp(guild, null, eGuildExperienceLogType.MemberAttendance10);
				else if (attended == 20)
					AddExp(guild, null, eGuildExperienceLogType.MemberAttendance20);
			}
			return OK;
		}

		string DoRespect(Request request)
		{
			Account me = Me(request);
			RequestDoRespectClass data = request.Data<RequestDoRespectClass>();
			Account target = state.FindAccount(data.respectTargetUserNo);
			if (target == null || target.mainServer != me.mainServer)
				throw new ServerError(404);
			target.respectLog.Add(new RespectLogInfoClass { userNo = me.userNo, userNickName = me.Nickname, portrait = me.Portrait, date = State.Now() });
			return OK;
		}

		string GetRespectLog(Request request)
		{
			RespectLogClass answer = new RespectLogClass();
			answer.logList = Enumerable.Reverse(Me(request).respectLog).ToArray();
			return Json(answer);
		}

		#endregion

		#region PvP and rankings

		// The users ranked in a PvP type: those who fought in it, by rating.
		List<Account> Ranked(Account account, ePvPType pvpType)
		{
			return state.accounts.Where(a => (pvpType == ePvPType.TotalServerPvP || a.mainServer == account.mainServer) && a.server == account.server
					&& a.battleLog.Any(log => log.Any(l => l.pvpType == pvpType)))
				.OrderByDescending(a => a.pvp.rating[(int)pvpType]).ThenBy(a => a.userNo).ToList();
		}

		MyPvPInfoClass PvPInfo(Account account)
		{
			for (int i = 0; i < (int)ePvPType.Max; i++)
			{
				int at = Ranked(account, (ePvPType)i).IndexOf(account);
				account.pvp.ranking[i] = at < 0 ? State.NOT_RANKED : at + 1;
			}
			return account.pvp;
		}

		RankingInfoClass RankingInfo(Account account, ePvPType pvpType, int ranking)
		{
			return new RankingInfoClass
			{
				userNo = account.userNo,
				mainServer = account.mainServer,
				nickName = account.Nickname,
				portraitIndex = account.Portrait,
				pvpType = pvpType,
				rankGrade = account.pvp.grade[(int)pvpType],
				ranking = ranking,
				rating = account.pvp.rating[(int)pvpType],
			};
		}

		BattleLogInfoClass BattleLog(Account other, ePvPType pvpType, eBattleResult result)
		{
			return new BattleLogInfoClass { userNo = other.userNo, mainServer = other.mainServer, nickname = other.Nickname, portraitIndex = other.Portrait, pvpType = pvpType, result = result, date = State.Now() };
		}

		// Another user of the server with saved heroes, the nearest in rating. The battle counts as lost until SendPvPWin.
		string SearchPvP(Request request)
		{
			Account me = Me(request);
			RequestSearchPvPClass data = request.Data<RequestSearchPvPClass>();
			int type = (int)data.pvpType;
			if (type < 0 || type >= (int)ePvPType.Max)
				throw new ServerError(500);

			Account opponent = state.accounts.Where(a => a != me && a.server == me.server && (data.pvpType == ePvPType.TotalServerPvP || a.mainServer == me.mainServer)
					&& !string.IsNullOrEmpty(a.save.characterData))
				.OrderBy(a => Math.Abs(a.pvp.rating[type] - me.pvp.rating[type])).ThenBy(a => a.userNo).FirstOrDefault();
			if (opponent == null)
				throw new ServerError(404);

			Match match = state.CreateMatch();
			match.type = type;
			match.attacker = me.userNo;
			match.defender = opponent.userNo;
			match.userNo = me.userNo;
			match.pvpLogs = new[] { BattleLog(opponent, data.pvpType, eBattleResult.Lose), BattleLog(me, data.pvpType, eBattleResult.Win) };
			me.battleLog[(int)eBattleLogType.Attack].Add(match.pvpLogs[0]);
			opponent.battleLog[(int)eBattleLogType.Defence].Add(match.pvpLogs[1]);
			match.deducted = Math.Min(LOSE_RATING, me.pvp.rating[type]);
			me.pvp.rating[type] -= match.deducted;
			me.pvp.totalBattleLose++;

			SearchPvPResultClass answer = new SearchPvPResultClass();
			answer.pvpNo = match.no;
			answer.opponent = Output(opponent);
			return Json(answer);
		}

		string SendPvPWin(Request request)
		{
			Account me = Me(request);
			RequestSendPvPWinClass data = request.Data<RequestSendPvPWinClass>();
			Match match;
			if (!state.matches.TryGetValue(data.pvpNo, out match) || match.pvpLogs == null || match.attacker != me.userNo || match.won)
				throw new ServerError(404);

			match.won = true;
			match.pvpLogs[0].result = eBattleResult.Win;
			match.pvpLogs[1].result = eBattleResult.Lose;
			me.pvp.rating[match.type] += match.deducted + WIN_RATING;
			me.pvp.totalBattleLose--;
			me.pvp.totalBattleWin++;
			return OK;
		}

		string RankingList(Request request)
		{
			Account me = Me(request);
			RequestRankingClass data = request.Data<RequestRankingClass>();
			int type = (int)data.pvpType;
			if (type < 0 || type >= (int)ePvPType.Max)
				throw new ServerError(500);

			// no past seasons are kept: only the current one has a ranking
			List<Account> ranked = data.seasonCount == state.pvpInfo.seasonCount[type] ? Ranked(me, data.pvpType) : new List<Account>();
			int first = Math.Max(0, data.page) * State.PAGE_SIZE;
			int mine = ranked.IndexOf(me);

			RankingDataClass answer = new RankingDataClass();
			answer.paging = State.PAGE_SIZE;
			answer.rankingList = ranked.Skip(first).Take(State.PAGE_SIZE).Select((a, i) => RankingInfo(a, data.pvpType, first + i + 1)).ToArray();
			answer.myRanking = RankingInfo(me, data.pvpType, mine < 0 ? State.NOT_RANKED : mine + 1);
			return Json(answer);
		}

		string BattleLogList(Request request)
		{
			Account me = Me(request);
			RequestBattleLogClass data = request.Data<RequestBattleLogClass>();
			if (data.logType != eBattleLogType.Attack && data.logType != eBattleLogType.Defence)
				throw new ServerError(500);
			BattleLogDataClass answer = new BattleLogDataClass();
			answer.battleLogList = Enumerable.Reverse(me.battleLog[(int)data.logType]).ToArray();
			return Json(answer);
		}

		// The first of the season PvP ranking of the user's server; null when nobody fought in it.
		SeasonBestUserClass SeasonBestUser(Account account)
		{
			Account best = Ranked(account, ePvPType.Season).FirstOrDefault();
			if (best == null)
				return null;
			return new SeasonBestUserClass { userNo = best.userNo, nickname = best.Nickname, portrait = best.Portrait };
		}

		#endregion

		#region Other users on the world map

		string RequestStageProgress(Request request)
		{
			Account me = Me(request);
			me.save.userSaveData.currentStageLevel = request.Data<RequestStageProgressClass>().stage;
			return Json(SeasonBestUser(me));
		}

		ArmyUserInfoClass ArmyUser(RequestArmyUserClearedStageInfoClass entry)
		{
			Account account = state.FindAccount(entry.userNo);
			return new ArmyUserInfoClass
			{
				userID = account.userID,
				userNo = account.userNo,
				nickname = account.Nickname,
				portrait = account.Portrait,
				badgeLevel = (int)account.save.userSaveData.badgeLevel,
				stage = account.save.userSaveData.currentStageLevel,
				realMaxStage = account.save.userSaveData.realMaxStageLevel,
				clearedStageCount = entry.clearedStage,
			};
		}

		// The users shown on the world map: the other users of the server nearest in stage, chosen again on reset.
		ArmyUserDataClass OtherStageUsers(Account me, bool reset)
		{
			if (reset || me.otherStageUsers == null)
			{
				int stage = me.save.userSaveData.currentStageLevel;
				me.otherStageUsers = state.accounts.Where(a => a != me && a.mainServer == me.mainServer && a.server == me.server && !string.IsNullOrEmpty(a.save.characterData))
					.OrderBy(a => Math.Abs(a.save.userSaveData.currentStageLevel - stage)).ThenBy(a => a.userNo).Take(State.OTHER_STAGE_USER_COUNT)
					.Select(a => new RequestArmyUserClearedStageInfoClass { userNo = a.userNo }).ToList();
				me.otherStageUsersTime = State.Now();
			}

			ArmyUserDataClass answer = new ArmyUserDataClass();
			answer.armyUserList = me.otherStageUsers.Select(ArmyUser).ToArray();
			answer.loadedStageUserDataTime = me.otherStageUsersTime;
			return answer;
		}

		string RequestOtherStageUserUpdate(Request request)
		{
			ArmyUserUpdateDataClass answer = new ArmyUserUpdateDataClass();
			answer.armyUserList = OtherStageUsers(Me(request), false).armyUserList.Select(a => new ArmyUserUpdateInfoClass { userNo = a.userNo, stage = a.stage }).ToArray();
			return Json(answer);
		}

		string RequestOtherStageUserClearStageUpdate(Request request)
		{
			Account me = Me(request);
			RequestArmyUserClearedStageDataClass data = request.Data<RequestArmyUserClearedStageDataClass>();
			if (me.otherStageUsers == null || data.otherUsers == null)
				return OK;
			foreach (RequestArmyUserClearedStageInfoClass update in data.otherUsers)
			{
				RequestArmyUserClearedStageInfoClass entry = me.otherStageUsers.Find(e => e.userNo == update.userNo);
				if (entry != null)
					entry.clearedStage = update.clearedStage;
			}
			return OK;
		}

		string RequestWorldMapBattleFriendList(Request request)
		{
			Account me = Me(request);
			RequestWorldMapBattleFriendListClass data = request.Data<RequestWorldMapBattleFriendListClass>();
			WorldMapBattleFriendListClass answer = new WorldMapBattleFriendListClass();
			answer.userSaveDataList = (data.userNoList ?? new int[0]).Select(state.FindAccount).Where(a => a != null && a.mainServer == me.mainServer).Select(Output).ToArray();
			return Json(answer);
		}

		#endregion
	}
}
