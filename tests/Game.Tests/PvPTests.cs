/*
 * Drives the game's PvP screens through PlayRun scripts, which are plain text of call, wait, show
 * and input commands that the run echoes into Out, with server traces going to Err. Tests that
 * need server data start a Server on a free port, let a first run create the account, edit that
 * account in server.State, and then run again with the same data path so the client keeps its
 * local save. Fought writes a rating, grade and attack log straight into an Account. Each test
 * asserts on labels, server state and an empty exception list, and stops the server in finally so
 * a failed assertion still frees the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using JsonFx.Json;
using Sysanex;
using Xunit;

// PvP menu and standing, search and fight, rewards and season best, rankings, each run from the start in Play.
public class PvPTests
{
	/// <summary>
	/// Opens the PvP menu and switches to its second tab, where the PvPItem entries searched below
	/// live; each command is followed by a wait so the UI settles before the next call.
	/// </summary>
	const string PvPTab = "call MainMenu.OnClick_PvP\nwait 1\ncall PvPUI.OnClick_Tab2\nwait 1\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	// Typed into the user info screen the search opens for a user without a nickname.
	const string Nickname = "input SettingUserInfo.nickname {0}\ncall SettingUserInfo.OnClick_Ok\nwait 2\n";
	// A new user's welcome guide holds the focus (closing a box leaves the game paused) until tapped through.
	static readonly string Guide = string.Concat(Enumerable.Repeat("call GuideManager.OnClick_Guide\nwait 1\n", 16));

	/// <summary>
	/// Uses local time rather than UTC; for example, run at 12:30, HoursAgo(1) gives 11:30 of the
	/// same day in the server's date format.
	/// </summary>
	static string HoursAgo(double hours)
	{
		return DateTime.Now.AddHours(-hours).ToString("yyyy-MM-dd HH:mm:ss");
	}

	// What the server holds of a user who fought in a PvP type: the battle log and the rating.
	static void Fought(Account account, ePvPType pvpType, int rating, eRankGrade grade)
	{
		// The attack log is indexed by the enum's integer value, and each call appends one entry
		// dated an hour back.
		account.battleLog[(int)eBattleLogType.Attack].Add(new BattleLogInfoClass { pvpType = pvpType, date = HoursAgo(1) });
		// Rating and grade are indexed by PvP type and overwrite what the account held for that
		// type.
		account.pvp.rating[(int)pvpType] = rating;
		account.pvp.grade[(int)pvpType] = grade;
	}

	[Fact]
	public void PvPMenuShowsTabsTicketsHelpAndTheRefreshedStanding()
	{
		// Runs with only a script, giving no data path, port or device, so every label checked
		// here comes from the menu as a new user sees it.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_PvP\nwait 1\ncall PvPUI.OnClick_Tab1\nwait 1\nshow PvPUI\ncall PvPUI.OnClick_Tab2\nwait 1\n"
			+ "call PvPUI.OnClick_Ticket\nwait 1\nshow ToolTip\ncall PvPItem[1].OnClick_Help\nwait 1\nshow SimpleOK\n" + Close
			+ "call PvPItem[0].OnClick_Refresh\nwait 1\nshow PvPMenu\ncall PvPUI.OnClick_BattleLog\nwait 2\nshow BattleLog\n" + Close
			+ "call PvPUI.OnClick_UserInfo\nwait 2\ncall CurrentPvPInfo[1].OnClick_Badge\nwait 1\nshow ToolTip\n");

		Assert.Contains("dungeon/grid/DungeonItem(Clone)/title: 용의 둥지", run.Out);
		// Removing carriage returns lets the two-line tooltip text match with a plain newline on
		// any platform.
		Assert.Contains("text: [FFEBABFF]PvP 티켓[-]\n보유량: 0/2", run.Out.Replace("\r", ""));
		Assert.Contains("message: 시즌 PvP 모드로 참여 제한이 없으며", run.Out);
		Assert.Contains("pvpItem (1)/myRankLabel: 현재 내 순위: 미참여", run.Out);
		// The parentheses in the item path are escaped because they would otherwise form a regex
		// group, and \d requires the remaining time to start with a digit.
		Assert.Matches("pvpItem \\(2\\)/myRankLabel: 현재 내 순위: 미참여, 남은 시간: \\d", run.Out);          // season 1 ends with this week
		Assert.Contains("info: PvP 전투 로그가 없습니다.", run.Out);
		Assert.Contains("text: 브론즈2", run.Out);
		// Err carries the server-call trace, so this proves that Refresh actually sent a request.
		Assert.Contains("GameServer: GetRefreshMyPvPInfo", run.Err);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void SearchFightsTheOpponentAndTheWinIsSentToTheServer()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// A first user on the "rival" device searches once, which opens the nickname screen;
			// typing RivalKing there puts a named rival on the server for the later search to
			// find.
			PlayRun.Run(PlayRun.Boot + PvPTab + "call PvPItem[0].OnClick_SearchPvP\nwait 1\n" + string.Format(Nickname, "RivalKing"), null, port, PlayRun.Device("rival"));
			string data = PlayRun.NewDataPath();
			// This run only creates the "me" account; the fields below are then set on the server
			// copy before the run that fights.
			PlayRun.Run(PlayRun.Boot, data, port, PlayRun.Device("me"));
			Account me = server.State.accounts.Find(a => a.userID == "me");
			me.save.userSaveData.nickName = "HeroMaker";
			// With settingNickname set, the search skips the nickname screen that the rival had to
			// pass.
			me.save.userSaveData.settingNickname = true;
			// Backdating the ticket time makes the next run find tickets, as 2/2 in the last test
			// shows; after one fight 1/2 remains.
			me.save.userSaveData.pvpTicketCrateTime = HoursAgo(1);

			// the battle ends about 20 seconds after the search; its result shows 5 seconds
			PlayRun run = PlayRun.Run(PlayRun.Boot + Guide + PvPTab + "call PvPItem[0].OnClick_SearchPvP\nwait 2\nshow PvPInfoUI\ncall PvPInfoUI.OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n" + Close
				+ "wait 18\nshow PvPInfoUI\ncall PvPInfoUI.OnClick_Confirm\nwait 3\nshow PvPMenu\nshow AssetUI\n", data, port, PlayRun.Device("me"));

			Assert.Contains("nickname: RivalKing", run.Out);
			Assert.Contains("서버] RivalKing", run.Out);
			Assert.Contains("button: 확인(", run.Out);
			Assert.Contains("pvpItem (1)/myRankLabel: 현재 내 순위: 1", run.Out);
			Assert.Contains("grid/AssetItem(Clone)/amount: 1/2", run.Out);
			// One win moves the Normal rating from the new-user value to 5, and the win counter to
			// 1.
			Assert.Equal(5, me.pvp.rating[(int)ePvPType.Normal]);
			Assert.Equal(1, me.pvp.totalBattleWin);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void PvPRewardsByTypeAndTheSeasonBestOnceAllMissionsAreDone()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// The asset and amount arrays are read pairwise by index: tier 1 pays 3000 Jewel and
			// 500 HonorPoint, and tier 2 pays 2000 Jewel and 300 HonorPoint.
			server.State.pvpReward.rankingList[(int)ePvPType.Season].rewardItem = new[] {
				new PvPRewardAsset { tier = 1, asset = new[] { eAssetType.Jewel, eAssetType.HonorPoint }, amount = new long[] { 3000, 500 } },
				new PvPRewardAsset { tier = 2, asset = new[] { eAssetType.Jewel, eAssetType.HonorPoint }, amount = new long[] { 2000, 300 } } };
			server.State.pvpReward.rankingList[(int)ePvPType.BeginnerDaily].rewardItem = new[] {
				new PvPRewardAsset { tier = 1, asset = new[] { eAssetType.Gold, eAssetType.PvPTicket }, amount = new long[] { 50000, 2 } } };
			// The champion holds a Season rating of 40, which is what the SeasonPvPBest screen
			// shows once it appears.
			Account champion = server.State.CreateAccount(4, 0, 0, "champion", "");
			champion.save.userSaveData.nickName = "Champion";
			Fought(champion, ePvPType.Season, 40, eRankGrade.Gold1);

			string data = PlayRun.NewDataPath();
			// This first run happens before FinishMissions, so its SeasonPvPBest output must not
			// yet show the champion.
			PlayRun first = PlayRun.Run(PlayRun.Boot + "show SeasonPvPBest\n", data, port, PlayRun.Device("me"));
			Account me = server.State.accounts.Find(a => a.userID == "me");
			// Missions are completed on the server between the two runs; that alone decides
			// whether the season best appears.
			PlayRun.FinishMissions(me);

			// After the first reward view, SelectUIItem[1] picks the beginner daily type and
			// SelectUIItem[4] picks a type whose table was left untouched above.
			PlayRun run = PlayRun.Run(PlayRun.Boot + "show SeasonPvPBest\ncall SeasonPvPBest.OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n" + Close
				+ PvPTab + "call PvPUI.OnClick_PvPReward\nwait 1\nshow PvPReward\ncall PvPReward.OnClick_SelectPvP\ncall SelectUIItem[1].OnClick_Item\nwait 1\nshow PvPReward\n"
				+ "call PvPReward.OnClick_SelectPvP\ncall SelectUIItem[4].OnClick_Item\nwait 1\nshow PvPReward\n", data, port, PlayRun.Device("me"));

			Assert.DoesNotContain("nickname: Champion", first.Out);
			Assert.Contains("nickname: Champion", run.Out);
			Assert.Contains("currentPvPInfo/rating: 40", run.Out);
			// Splitting on the echoed command gives the text before the first show at index 0 and
			// each show's output at indexes 1 to 3.
			string[] shown = run.Out.Split("> show PvPReward");
			Assert.DoesNotContain("SelectUIItem(Clone)", shown[1]);            // the type list opens on the tap
			Assert.Contains("grid/PvPRewardItem(Clone)/title: 보석 3000개", shown[1]);
			Assert.Contains("grid/PvPRewardItem(Clone)/title (1): 명예 점수 300점", shown[1]);
			Assert.Contains("currentPvPReward: 일일 초보자 PvP", shown[2]);
			Assert.Contains("grid/PvPRewardItem(Clone)/title: 골드 50000개", shown[2]);
			Assert.Contains("currentPvPReward: 통합 서버 PvP", shown[3]);
			Assert.Contains("grid/PvPRewardItem(Clone)/title: 보석 1000개", shown[3]);          // the stand-in's own table
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RankingsPageThroughTypesAndSeasons()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			PlayRun.Run(PlayRun.Boot, data, port, PlayRun.Device("me"));
			Account me = server.State.accounts.Find(a => a.userID == "me");
			me.save.userSaveData.nickName = "HeroMaker";
			// Only "me" fights in Season, with rating 30, so switching the ranking to Season
			// should list HeroMaker.
			Fought(me, ePvPType.Season, 30, eRankGrade.Gold1);
			for (int i = 1; i <= 24; i++)
			{
				Account other = server.State.CreateAccount(4, 0, 0, "p" + i, "");
				other.save.userSaveData.nickName = "Player" + i;
				// Ratings run from 101 to 124 and grades cycle as i % 10; for example, i = 24
				// gives rating 124, the top Normal rank, with grade value 4.
				Fought(other, ePvPType.Normal, 100 + i, (eRankGrade)(i % 10));
			}
			// With three seasons on the server, the season list has three entries, and the third
			// one picked later shows season 1.
			server.State.pvpInfo.seasonCount[(int)ePvPType.Season] = 3;

			PlayRun run = PlayRun.Run(PlayRun.Boot + PvPTab + "call PvPUI.OnClick_PvPRanking\nwait 2\nshow Ranking\ncall Ranking.OnClick_Next\nwait 2\nshow Ranking\n"
				+ "call Ranking.OnClick_Prev\nwait 2\nshow Ranking\ncall RankingItem[2].OnClick_GradeInfo\nwait 1\nshow ToolTip\ncall RankingItem[0].OnClick_Item\nwait 2\nshow ShowUserInfo\n" + Close
				+ "call Ranking.OnClick_SelecePvPType\ncall SelectUIItem[1].OnClick_Item\nwait 2\nshow Ranking\n"
				+ "call Ranking.OnClick_SelecePvPSeason\nwait 1\ncall SelectUIItem[2].OnClick_Item\nwait 2\nshow Ranking\n", data, port, PlayRun.Device("me"));

			string[] shown = run.Out.Split("> show Ranking");
			// The first page holds ranks 1 to 20, Player24 down to Player5, so Player4 at rank 21
			// must be absent.
			Assert.Contains("grid/RankingItem(Clone)/nickname: Player24", shown[1]);
			Assert.Contains("grid/RankingItem(Clone)/rank: 20", shown[1]);
			Assert.DoesNotContain("Player4\n", shown[1]);
			Assert.Contains("grid/RankingItem(Clone)/rank: 21", shown[2]);
			// The trailing newline keeps Player1 from matching Player10 through Player19.
			Assert.Contains("grid/RankingItem(Clone)/nickname: Player1\n", shown[2]);
			Assert.DoesNotContain("Player24", shown[2]);
			// Prev goes back to the first page, so Player24 shows again.
			Assert.Contains("grid/RankingItem(Clone)/nickname: Player24", shown[3]);
			Assert.Contains("text: 실버2", run.Out);                              // Player22's grade
			Assert.Contains("서버] Player24", run.Out);
			Assert.Contains("pvpTypeLabel: 시즌 PvP", shown[4]);
			Assert.Contains("grid/RankingItem(Clone)/nickname: HeroMaker", shown[4]);
			Assert.Contains("pvpSeasonLabel: 시즌 1", shown[5]);
			Assert.Contains("info: 랭킹 데이터가 없습니다.", shown[5]);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SearchNeedsTheStageBracketANicknameATicketAndAnOpponent()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// PvPItem[3] shows no nickname screen because of its stage bracket, while PvPItem[0]
			// does; after the nickname is set, a search with zero tickets opens the
			// not-enough-asset box.
			PlayRun first = PlayRun.Run(PlayRun.Boot + PvPTab + "call PvPItem[3].OnClick_SearchPvP\nwait 1\nshow SettingUserInfo\ncall PvPItem[0].OnClick_SearchPvP\nwait 1\nshow SettingUserInfo\n"
				+ string.Format(Nickname, "HeroMaker") + "show Toast\n" + Close + "call PvPItem[0].OnClick_SearchPvP\nwait 1\nshow NotEnoughAssetConfirm\n", data, port, PlayRun.Device("me"));
			// accounts[0] is this run's account, the only one on this fresh server; backdating its
			// ticket time gives it tickets for the second run.
			server.State.accounts[0].save.userSaveData.pvpTicketCrateTime = HoursAgo(1);
			PlayRun second = PlayRun.Run(PlayRun.Boot + PvPTab + "call PvPItem[0].OnClick_SearchPvP\nwait 2\nshow SimpleOK\nshow AssetUI\n", data, port, PlayRun.Device("me"));

			Assert.Contains("! No active component SettingUserInfo", first.Out);  // the intermediate PvP is for stages 300 to 3000
			Assert.Contains("info: 먼저 닉네임과 대표 아이콘을 설정해주세요.", first.Out);
			Assert.Contains("normalLabel: PvP 참여가 가능합니다.", first.Out);
			Assert.Contains("haveAmountLabel: 0", first.Out);
			Assert.Contains("message: 내 점수가 너무 높거나 낮아 적당한 PvP 상대를 찾지 못했습니다.", second.Out);
			// The failed search leaves the tickets at 2/2, so no ticket is spent when no opponent
			// is found.
			Assert.Contains("grid/AssetItem(Clone)/amount: 2/2", second.Out);
			Assert.Empty(first.Exceptions);
			Assert.Empty(second.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}
}
