// Game server stand-in: the guild handlers (guilds, members, chat, research, attendance, army, guild battles and their rankings).
using System;
using System.Collections.Generic;
using System.Linq;
using Sysanex;

namespace GameServer
{
	public partial class Handlers
	{
		// as the game says: tickets are made every day for every member, 5 each; a guild has at most 20 members
		const int TICKETS_PER_DAY = 5;
		const int MAX_MEMBERS = 20;

		#region Lookups

		// The guild, with the user researches that finished since settled.
		Guild FindGuild(int guildNo)
		{
			Guild guild = state.guilds.Find(g => g.no == guildNo);
			if (guild != null)
				Settle(guild);
			return guild;
		}

		Guild GetGuild(int guildNo)
		{
			Guild guild = FindGuild(guildNo);
			if (guild == null)
				throw new ServerError(404);
			return guild;
		}

		Guild GuildOf(Account account)
		{
			return account.guildNo == 0 ? null : FindGuild(account.guildNo);
		}

		// The member's own guild, or 404.
		Guild MyGuild(Account me, int guildNo)
		{
			Guild guild = GetGuild(guildNo);
			if (!guild.members.Contains(me.userNo))
				throw new ServerError(404);
			return guild;
		}

		void RequireMaster(Guild guild, Account me)
		{
			if (guild.masterNo != me.userNo)
				throw new ServerError(500);
		}

		int RemainTickets(Account account)
		{
			return account.ticketDate == State.Today() ? TICKETS_PER_DAY - account.usedTickets : TICKETS_PER_DAY;
		}

		int UsedTickets(Account account)
		{
			return account.ticketDate == State.Today() ? account.usedTickets : 0;
		}

		GuildUserInfo GuildUser(Account account, int index)
		{
			return new GuildUserInfo
			{
				userNo = account.userNo,
				userNickName = account.Nickname,
				portraitIndex = account.Portrait,
				location = account.save.userSaveData.location,
				lastSaveTime = account.save.userSaveData.lastSaveTime,
				realMaxClearStage = account.save.userSaveData.realMaxStageLevel,
				representationHeroID = (eUnitID)account.save.userSaveData.representationHeroID,
				totalResearchTime = account.totalResearchTime,
				index = index,
			};
		}

		GuildUserInfo[] Members(Guild guild)
		{
			// the master first: the game takes the first as the master (GuildEliteBattleSelectMember)
			return guild.members.Select((no, i) => GuildUser(state.FindAccount(no), i)).OrderBy(u => u.userNo != guild.masterNo).ToArray();
		}

		void AddExp(Guild guild, Account member, eGuildExperienceLogType logType)
		{
			guild.exp += CommonDefinition.GetGuildIncreaseExpAmount(logType);
			guild.expLog.Add(new GuildExperienceLogClass { userNo = member != null ? member.userNo : 0, nickname = member != null ? member.Nickname : string.Empty, guildExpLogType = logType, logTime = State.Now() });
		}

		// User researches whose time is over: the research gains its exp, the guild its exp, the member the research time.
		void Settle(Guild guild)
		{
			DateTime now = DateTime.Now;
			foreach (UserGuildUserResearchInfo research in guild.userResearch)
			{
				foreach (UserGuildResearchUserLogInfoClass log in research.logList.Where(l => State.ParseTime(l.finishResearchTime) <= now).ToArray())
				{
					research.logList = research.logList.Where(l => l != log).ToArray();
					research.IncreaseExp();
					Account member = state.FindAccount(log.userNo);
					if (member == null)
						continue;
					member.totalResearchTime += (int)(research.GetResearchTime() / 3600);
					AddExp(guild, member, eGuildExperienceLogType.ResearchCompleted);
				}
			}
		}

		void Join(Guild guild, Account account)
		{
			foreach (Guild other in state.guilds)
				other.joinRequests.Remove(account.userNo);
			guild.members.Add(account.userNo);
			account.guildNo = guild.no;
			account.guildJoinOrCreateTime = State.Now();
		}

		void Leave(Guild guild, Account account)
		{
			guild.members.Remove(account.userNo);
			guild.eliteSquad = guild.eliteSquad.Where(no => no != account.userNo).ToArray();
			account.guildNo = 0;
			if (guild.members.Count == 0)
				state.guilds.Remove(guild);
			else if (guild.masterNo == account.userNo)
				guild.masterNo = guild.members[0];
		}

		#endregion

		#region Guilds and members

		string CreateGuild(Request request)
		{
			Account me = Me(request);
			RequestCreateGuildClass data = request.Data<RequestCreateGuildClass>();
			if (me.guildNo != 0 || string.IsNullOrEmpty(data.guildName) || state.guilds.Any(g => g.mainServer == me.mainServer && g.name == data.guildName))
				throw new ServerError(500);

			Guild guild = state.CreateGuild();
			guild.mainServer = me.mainServer;
			guild.server = me.server;
			guild.name = data.guildName;
			guild.welcome = data.guildWelcome;
			guild.mark = data.guildMark;
			guild.manualJoin = data.joinManual;
			guild.language = data.language;
			guild.masterNo = me.userNo;
			Join(guild, me);
			return OK;
		}

		string ChangeGuild(Request request)
		{
			Account me = Me(request);
			RequestChangeGuildClass data = request.Data<RequestChangeGuildClass>();
			Guild guild = MyGuild(me, data.guildNo);
			RequireMaster(guild, me);
			guild.welcome = data.guildWelcome;
			guild.message = data.guildMessage;
			guild.mark = data.guildMark;
			guild.manualJoin = data.joinManual;
			return OK;
		}

		// The guilds of the user's server, those whose name holds the search text when there is one.
		string RequestGuildList(Request request)
		{
			Account me = Me(request);
			RequestGuildListClass data = request.Data<RequestGuildListClass>();
			GuildListDataClass answer = new GuildListDataClass();
			answer.guildList = state.guilds.Where(g => g.mainServer == me.mainServer && g.server == me.server
					&& (string.IsNullOrEmpty(data.search) || g.name.IndexOf(data.search, StringComparison.OrdinalIgnoreCase) >= 0))
				.Select(g => new GuildListInfoClass
				{
					no = g.no,
					guildName = g.name,
					guildMark = g.mark,
					guildExp = g.exp,
					guildMasterNickName = state.FindAccount(g.masterNo).Nickname,
					guildMemberCount = g.members.Count,
					guildManualJoin = g.manualJoin,
					welcomeText = g.welcome,
				}).ToArray();
			return Json(answer);
		}

		// Joins at once, or files a join request where the guild's setting asks for the master's decision.
		string RequestGuildJoin(Request request)
		{
			Account me = Me(request);
			RequestGuildJoinClass data = request.Data<RequestGuildJoinClass>();
			Guild guild = FindGuild(data.guildNo);
			RequestGuildJoinResultClass answer = new RequestGuildJoinResultClass();
			if (guild == null || me.guildNo != 0 || guild.members.Count >= MAX_MEMBERS)
			{
				answer.result = eRequestGuildJoinResult.Error;
			}
			else if (guild.manualJoin)
			{
				if (!guild.joinRequests.Contains(me.userNo))
					guild.joinRequests.Add(me.userNo);
				answer.result = eRequestGuildJoinResult.SuccessRequestJoin;
			}
			else
			{
				Join(guild, me);
				answer.result = eRequestGuildJoinResult.SuccessJoinImmediately;
			}
			return Json(answer);
		}

		string RequestGuildRequestJoinList(Request request)
		{
			Guild guild = MyGuild(Me(request), request.Data<RequestGuildRequestJoinListClass>().guildNo);
			GuildRequestJoinListClass answer = new GuildRequestJoinListClass();
			answer.userList = guild.joinRequests.Select((no, i) => GuildUser(state.FindAccount(no), i)).ToArray();
			return Json(answer);
		}

		string RequestGuildRequestJoinDecision(Request request)
		{
			Account me = Me(request);
			RequestGuildRequestJoinDecisionClass data = request.Data<RequestGuildRequestJoinDecisionClass>();
			Guild guild = FindGuild(data.guildNo);
			Account user = state.FindAccount(data.userNo);
			RequestGuildRequestJoinDecisionResultClass answer = new RequestGuildRequestJoinDecisionResultClass();
			if (guild == null || guild.masterNo != me.userNo || user == null || !guild.joinRequests.Remove(data.userNo))
			{
				answer.result = eRequestGuildRequestJoinDecisionResult.Error;
			}
			else if (!data.accept)
			{
				answer.result = eRequestGuildRequestJoinDecisionResult.SuccessDenial;
			}
			else if (user.guildNo != 0 || guild.members.Count >= MAX_MEMBERS)
			{
				answer.result = eRequestGuildRequestJoinDecisionResult.Error;
			}
			else
			{
				Join(guild, user);
				answer.result = eRequestGuildRequestJoinDecisionResult.SuccessAccept;
			}
			return Json(answer);
		}

		// The posting user's guild (guildNo 0 when none), with the user's join/create time and tickets.
		string RequestGuildInfo(Request request)
		{
			Account me = Me(request);
			Guild guild = GuildOf(me);
			UserGuildInfo answer = new UserGuildInfo();
			answer.joinOrCreateTime = me.guildJoinOrCreateTime;
			answer.guildMemerList = new GuildUserInfo[0];
			answer.eliteSquad = new int[0];
			if (guild != null)
			{
				answer.guildNo = guild.no;
				answer.guildName = guild.name;
				answer.guildMark = guild.mark;
				answer.guildWelcome = guild.welcome;
				answer.guildMessage = guild.message;
				answer.guildManualJoin = guild.manualJoin;
				answer.guildMasterNo = guild.masterNo;
				answer.guildExperience = guild.exp;
				answer.guildPoint = guild.point;
				answer.battleTicketCount = RemainTickets(me);
				answer.eliteSquad = guild.eliteSquad;
				answer.guildMemerList = Members(guild);
			}
			return Json(answer);
		}

		string RequestGuildDetailInfo(Request request)
		{
			Guild guild = GetGuild(request.Data<RequestGuildDetailInfoClass>().guildNo);
			UserGuildResearchInfoClass research = ResearchInfo(guild);
			GuildDetailInfoClass answer = new GuildDetailInfoClass();
			answer.guildName = guild.name;
			answer.guildMark = guild.mark;
			answer.guildExp = guild.exp;
			answer.guildMasterNo = guild.masterNo;
			answer.eliteSquad = guild.eliteSquad;
			answer.memberList = Members(guild);
			answer.masterResearchList = research.masterResearchList;
			answer.userResearchList = research.userResearchList;
			return Json(answer);
		}

		// Self: the posting user leaves; Banishment: the master puts out the member userNo.
		string RequestLeaveGuild(Request request)
		{
			Account me = Me(request);
			RequestLeaveGuild data = request.Data<RequestLeaveGuild>();
			Guild guild = MyGuild(me, data.guildNo);
			Account leaver = me;
			if (data.leaveGuildType == eLeaveGuildType.Banishment)
			{
				RequireMaster(guild, me);
				leaver = state.FindAccount(data.userNo);
				if (leaver == null || leaver == me || !guild.members.Contains(leaver.userNo))
					throw new ServerError(404);
			}
			Leave(guild, leaver);
			if (data.leaveGuildType == eLeaveGuildType.Self)
				me.guildJoinOrCreateTime = State.Now();
			return OK;
		}

		string RequestSetGuildMaster(Request request)
		{
			Account me = Me(request);
			RequestSetGuildMaster data = request.Data<RequestSetGuildMaster>();
			Guild guild = MyGuild(me, data.guildNo);
			RequireMaster(guild, me);
			if (!guild.members.Contains(data.userNo))
				throw new ServerError(404);
			guild.masterNo = data.userNo;
			return OK;
		}

		string RequestChangeRepresentationHero(Request request)
		{
			Account me = Me(request);
			RequestChangeRepresentationHeroClass data = request.Data<RequestChangeRepresentationHeroClass>();
			me.save.userSaveData.representationHeroID = (int)data.heroUnitID;
			me.save.userSaveData.representationHeroIndex = data.heroSlot;
			return OK;
		}

		#endregion

		#region Chat, experience log, attendance

		// The chats after lastChatNo.
		string RequestGuildChatList(Request request)
		{
			RequestGuildChatListClass data = request.Data<RequestGuildChatListClass>();
			Guild guild = FindGuild(data.guildNo);
			GuildChatListClass answer = new GuildChatListClass();
			answer.chatList = guild == null ? new GuildChatInfo[0] : guild.chats.Where(c => c.chatNo > data.lastChatNo).ToArray();
			return Json(answer);
		}

		string RequestGuildChatSend(Request request)
		{
			Account me = Me(request);
			RequestGuildChatSendClass data = request.Data<RequestGuildChatSendClass>();
			Guild guild = MyGuild(me, data.guildNo);
			guild.chats.Add(new GuildChatInfo { chatNo = guild.chats.Count + 1, userNo = me.userNo, userNickname = me.Nickname, portraitIndex = me.Portrait, message = data.message });
			return OK;
		}

		string RequestGuildExperienceLog(Request request)
		{
			Guild guild = GetGuild(request.Data<RequestGuildExperienceLogClass>().guildNo);
			GuildExperienceLogDataClass answer = new GuildExperienceLogDataClass();
			answer.logList = Enumerable.Reverse(guild.expLog).ToArray();
			return Json(answer);
		}

		// Field UserNo holds the guild number here.
		string RequestGuildAttendanceInfo(Request request)
		{
			Guild guild = GetGuild(request.UserNo);
			GuildAttendanceInfoClass answer = new GuildAttendanceInfoClass();
			answer.attendance = guild.members.Select(no => new GuildMemberAttendanceInfoClass { userNo = no, isAttendance = state.FindAccount(no).attendanceDate == State.Today() }).ToArray();
			return Json(answer);
		}

		#endregion

		#region Research

		UserGuildResearchInfoClass ResearchInfo(Guild guild)
		{
			UserGuildResearchInfoClass info = new UserGuildResearchInfoClass();
			info.masterResearchList = guild.masterResearch.Select(r => new UserGuildResearchMasterInfoClass { index = r.index, level = r.level }).ToArray();
			info.userResearchList = guild.userResearch.Select(r => new UserGuildResearchUserInfoClass { index = r.index, exp = r.exp, startResearchTime = string.Empty, logList = r.logList }).ToArray();
			return info;
		}

		string RequestGuildResearchInfo(Request request)
		{
			return Json(ResearchInfo(MyGuild(Me(request), request.Data<RequestGuildInfoClass>().guildNo)));
		}

		// Master: the master spends the guild points the level costs; User: the member starts the research (one at a time).
		string RequestGuildResearchLevelUp(Request request)
		{
			Account me = Me(request);
			RequestGuildResearchLevelUpClass data = request.Data<RequestGuildResearchLevelUpClass>();
			Guild guild = FindGuild(data.guildNo);
			GuildResearchLevelUpResultClass answer = new GuildResearchLevelUpResultClass();
			answer.result = eResultLevelUpResult.Error;
			if (guild == null || !guild.members.Contains(me.userNo))
				return Json(answer);

			answer.remainGuildPoint = guild.point;
			if (data.researchType == eResearchType.Master)
			{
				if (guild.masterNo != me.userNo || data.researchIndex < 0 || data.researchIndex >= guild.masterResearch.Length)
					return Json(answer);
				UserGuildMasterResearchInfo research = guild.masterResearch[data.researchIndex];
				int cost = research.GetAmountForLevelUp();
				if (!research.CanLevelUp())
					return Json(answer);
				if (guild.point < cost)
				{
					answer.result = eResultLevelUpResult.NotEnoughGuildPoint;
					return Json(answer);
				}
				guild.point -= cost;
				research.IncreaseLevel();
			}
			else
			{
				if (data.researchIndex < 0 || data.researchIndex >= guild.userResearch.Length || guild.userResearch.Any(r => r.logList.Any(l => l.userNo == me.userNo)))
					return Json(answer);
				UserGuildUserResearchInfo research = guild.userResearch[data.researchIndex];
				DateTime now = DateTime.Now;
				UserGuildResearchUserLogInfoClass log = new UserGuildResearchUserLogInfoClass
				{
					userNo = me.userNo,
					nickname = me.Nickname,
					portraitIndex = me.Portrait,
					researchIndex = research.index,
					startResearchTime = State.Now(),
					finishResearchTime = now.AddSeconds(research.GetResearchTime()).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
				};
				research.logList = research.logList.Concat(new[] { log }).ToArray();
			}
			answer.result = eResultLevelUpResult.Ok;
			answer.remainGuildPoint = guild.point;
			return Json(answer);
		}

		string RequestGuildResearchAbort(Request request)
		{
			Account me = Me(request);
			RequestGuildResearchLevelUpClass data = request.Data<RequestGuildResearchLevelUpClass>();
			Guild guild = MyGuild(me, data.guildNo);
			if (data.researchIndex < 0 || data.researchIndex >= guild.userResearch.Length)
				throw new ServerError(500);
			UserGuildUserResearchInfo research = guild.userResearch[data.researchIndex];
			if (!research.logList.Any(l => l.userNo == me.userNo))
				throw new ServerError(404);
			research.logList = research.logList.Where(l => l.userNo != me.userNo).ToArray();
			return OK;
		}

		#endregion

		#region Army and battle positions

		string RequestGuildArmy(Request request)
		{
			Account me = Me(request);
			Guild guild = MyGuild(me, request.Data<RequestGuildArmyClass>().guildNo);
			GuildArmyInfoClass answer = new GuildArmyInfoClass();
			answer.ally = guild.members.Where(no => no != me.userNo).Select(no => Output(state.FindAccount(no))).ToArray();
			answer.position = new GuildArmyPositionInfoClass { positionList = me.battlePosition };
			answer.guildDefaultDefencePosition = new GuildArmyPositionInfoClass { positionList = guild.defencePosition };
			return Json(answer);
		}

		// Field UserNo holds the guild number here.
		string SaveGuildDefaultBattlePosition(Request request)
		{
			GetGuild(request.UserNo).defencePosition = request.Data<GuildArmyPositionInfoClass>().positionList ?? new int[0];
			return OK;
		}

		string SaveGuildBattlePosition(Request request)
		{
			Me(request).battlePosition = request.Data<GuildArmyPositionInfoClass>().positionList ?? new int[0];
			return OK;
		}

		string RequestGuildMemberFormation(Request request)
		{
			Account member = state.FindAccount(request.Data<RequestGuildMemberFormationInfoClass>().userNo);
			if (member == null)
				throw new ServerError(404);
			GuildMemberFormationInfoClass answer = new GuildMemberFormationInfoClass();
			answer.position = new GuildArmyPositionInfoClass { positionList = member.battlePosition };
			return Json(answer);
		}

		string RequestSetGuildBattleEliteSquad(Request request)
		{
			Account me = Me(request);
			RequestSetGuildBattleEliteSquad data = request.Data<RequestSetGuildBattleEliteSquad>();
			Guild guild = MyGuild(me, data.guildNo);
			RequireMaster(guild, me);
			guild.eliteSquad = (data.squad ?? new int[0]).Where(guild.members.Contains).ToArray();
			return OK;
		}

		#endregion

		#region Guild battles

		// The posting member has a ticket left today.
		string CheckDoGuildBattle(Request request)
		{
			Account me = Me(request);
			if (GuildOf(me) == null || RemainTickets(me) <= 0)
				throw new ServerError(404);
			return OK;
		}

		string ConsumeGuildBattleTicket(Request request)
		{
			Account me = Me(request);
			if (GuildOf(me) == null || RemainTickets(me) <= 0)
				throw new ServerError(404);
			me.usedTickets = UsedTickets(me) + 1;
			me.ticketDate = State.Today();
			return OK;
		}

		// Tickets each member used today.
		string RequestGuildBattleActivityLog(Request request)
		{
			RequestGuildBattleActivityLogClass data = request.Data<RequestGuildBattleActivityLogClass>();
			Guild guild = GetGuild(data.guildNo);
			GuildBattleActivityLogDataClass answer = new GuildBattleActivityLogDataClass();
			answer.logList = (data.guildMemberNo ?? guild.members.ToArray()).Select(state.FindAccount).Where(a => a != null)
				.Select(a => new GuildBattleActivityLogInfoClass { userNo = a.userNo, ticket = UsedTickets(a) }).ToArray();
			return Json(answer);
		}

		// The two experience rankings (Normal, and the weekly GuildExperience: the stand-in keeps no weeks) rate a guild by its experience.
		static bool ByExperience(eGuildBattleType battleType)
		{
			return battleType == eGuildBattleType.Normal || battleType == eGuildBattleType.GuildExperience;
		}

		static int Rating(Guild guild, eGuildBattleType battleType)
		{
			return ByExperience(battleType) ? guild.exp : guild.rating[(int)battleType];
		}

		// The guilds ranked in a battle type, by rating: those that fought in it, or in an experience ranking every guild with members.
		List<Guild> RankedGuilds(Guild guild, eGuildBattleType battleType)
		{
			return state.guilds.Where(g => g.mainServer == guild.mainServer && g.server == guild.server
					&& (ByExperience(battleType) ? g.members.Count > 0 : g.battleLog.Any(log => log.Any(l => l.battleType == battleType))))
				.OrderByDescending(g => Rating(g, battleType)).ThenBy(g => g.no).ToList();
		}

		int GuildRanking(Guild guild, eGuildBattleType battleType)
		{
			int at = RankedGuilds(guild, battleType).IndexOf(guild);
			return at < 0 ? State.NOT_RANKED : at + 1;
		}

		SaveDataClass[] Saves(IEnumerable<int> userNos)
		{
			return userNos.Select(state.FindAccount).Where(a => a != null).Select(Output).ToArray();
		}

		// Another guild of the server with members, the nearest in rating; its members (its elite squad in an elite battle) are the opponents. The battle counts as lost until SendGuildBattleWin.
		string SearchGuildBattle(Request request)
		{
			Account me = Me(request);
			RequestSearchGuildBattleClass data = request.Data<RequestSearchGuildBattleClass>();
			Guild guild = MyGuild(me, data.guildNo);
			int type = (int)data.battleType;
			if (type < (int)eGuildBattleType.Normal || type >= (int)eGuildBattleType.Count)
				throw new ServerError(500);

			Guild opponent = state.guilds.Where(g => g != guild && g.mainServer == guild.mainServer && g.server == guild.server)
				.OrderBy(g => Math.Abs(g.rating[type] - guild.rating[type])).ThenBy(g => g.no).FirstOrDefault();
			if (opponent == null)
				throw new ServerError(404);

			SeasonBestUserClass attacker = new SeasonBestUserClass { userNo = me.userNo, nickname = me.Nickname, portrait = me.Portrait };
			Match match = state.CreateMatch();
			match.type = type;
			match.attacker = guild.no;
			match.defender = opponent.no;
			match.userNo = me.userNo;
			match.guildLogs = new[]
			{
				new GuildBattleLogInfoClass { guildNo = opponent.no, guildName = opponent.name, guildMark = opponent.mark, attacker = attacker, battleType = data.battleType, result = eBattleResult.Lose, date = State.Now() },
				new GuildBattleLogInfoClass { guildNo = guild.no, guildName = guild.name, guildMark = guild.mark, attacker = attacker, battleType = data.battleType, result = eBattleResult.Win, date = State.Now() },
			};
			guild.battleLog[(int)eBattleLogType.Attack].Add(match.guildLogs[0]);
			opponent.battleLog[(int)eBattleLogType.Defence].Add(match.guildLogs[1]);
			match.deducted = Math.Min(LOSE_RATING, guild.rating[type]);
			guild.rating[type] -= match.deducted;
			guild.totalLose++;

			bool elite = data.battleType == eGuildBattleType.Elite;
			SearchGuildBattleResultClass answer = new SearchGuildBattleResultClass();
			answer.pvpNo = match.no;
			answer.guildNo = opponent.no;
			answer.guildName = opponent.name;
			answer.guildMark = opponent.mark;
			answer.ally = elite ? Saves(guild.eliteSquad) : new SaveDataClass[0];
			answer.opponent = Saves(elite && opponent.eliteSquad.Length > 0 ? opponent.eliteSquad : opponent.members.ToArray());
			answer.opponentPosition = new GuildArmyPositionInfoClass { positionList = opponent.defencePosition };
			return Json(answer);
		}

		string SendGuildBattleWin(Request request)
		{
			Account me = Me(request);
			RequestSendGuildBattleWinClass data = request.Data<RequestSendGuildBattleWinClass>();
			Guild guild = MyGuild(me, data.guildNo);
			Match match;
			if (!state.matches.TryGetValue(data.pvpNo, out match) || match.guildLogs == null || match.attacker != guild.no || match.userNo != me.userNo || match.won)
				throw new ServerError(404);

			match.won = true;
			match.guildLogs[0].result = eBattleResult.Win;
			match.guildLogs[1].result = eBattleResult.Lose;
			guild.rating[match.type] += match.deducted + WIN_RATING;
			guild.totalLose--;
			guild.totalWin++;
			AddExp(guild, me, eGuildExperienceLogType.MemberGuildBattleWin);
			return OK;
		}

		string GuildBattleLogList(Request request)
		{
			RequestGuildBattleLogClass data = request.Data<RequestGuildBattleLogClass>();
			Guild guild = GetGuild(data.guildNo);
			if (data.logType != eBattleLogType.Attack && data.logType != eBattleLogType.Defence)
				throw new ServerError(500);
			GuildBattleLogDataClass answer = new GuildBattleLogDataClass();
			answer.battleLogList = Enumerable.Reverse(guild.battleLog[(int)data.logType]).ToArray();
			return Json(answer);
		}

		GuildRankingInfoClass GuildRankingInfo(Guild guild, eGuildBattleType battleType, int ranking)
		{
			return new GuildRankingInfoClass
			{
				guildNo = guild.no,
				guildName = guild.name,
				guildMark = guild.mark,
				battleType = battleType,
				rankGrade = guild.grade[(int)battleType],
				ranking = ranking,
				rating = Rating(guild, battleType),
			};
		}

		string GuildRankingList(Request request)
		{
			RequestGuildRankingClass data = request.Data<RequestGuildRankingClass>();
			Guild guild = GetGuild(data.guildNo);
			int type = (int)data.battleType;
			if (type < (int)eGuildBattleType.Normal || type >= (int)eGuildBattleType.Count)
				throw new ServerError(500);

			// no past seasons are kept: only the current one has a ranking; Normal has no seasons (the game asks for season 0)
			int season = data.battleType == eGuildBattleType.Normal ? 0 : state.guildBattleInfo.seasonCount[type - 1];
			List<Guild> ranked = data.seasonCount == season ? RankedGuilds(guild, data.battleType) : new List<Guild>();
			int first = Math.Max(0, data.page) * State.PAGE_SIZE;
			int mine = ranked.IndexOf(guild);

			GuildRankingDataClass answer = new GuildRankingDataClass();
			answer.paging = State.PAGE_SIZE;
			answer.rankingList = ranked.Skip(first).Take(State.PAGE_SIZE).Select((g, i) => GuildRankingInfo(g, data.battleType, first + i + 1)).ToArray();
			answer.myGuildRanking = GuildRankingInfo(guild, data.battleType, mine < 0 ? State.NOT_RANKED : mine + 1);
			return Json(answer);
		}

		// Grade, rating and ranking of each battle type (indexed by eGuildBattleType), and the guild's record.
		string RequestGuildCurrentBattleInfo(Request request)
		{
			Guild guild = GetGuild(request.Data<RequestGuildInfoClass>().guildNo);
			int types = (int)eGuildBattleType.Count;
			GuildCurrentBattleInfoClass answer = new GuildCurrentBattleInfoClass();
			answer.rankGrade = (eRankGrade[])guild.grade.Clone();
			answer.rankRating = Enumerable.Range(0, types).Select(i => Rating(guild, (eGuildBattleType)i)).ToArray();
			answer.rankRanking = Enumerable.Range(0, types).Select(i => GuildRanking(guild, (eGuildBattleType)i)).ToArray();
			answer.totalWin = guild.totalWin;
			answer.totalLose = guild.totalLose;
			return Json(answer);
		}

		#endregion
	}
}
