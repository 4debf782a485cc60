/*
 * Runs two players as separate devices (PlayRun.Device) on separate data paths against one Server.
 * Between runs the tests seed or read the server's State, inside a lock on it, with Of finding an
 * account by its device ID. The constants are script fragments. SetNickname is a format string
 * whose {0} is the nickname typed into the prompt that appears after a PvP search, so each player
 * gets a name before the screens that show it. Assertions read both the printed UI and the
 * requests logged to Err.
 */
using System.Collections.Generic;
using GameServer;
using Sysanex;
using Xunit;

// Community chat, other players' info, respect and battle logs, notice and review prompts, simple boxes; two players are two devices on one server stand-in.
public class CommunityTests
{
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	const string UserInfo = "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_UserInfo\nwait 2\n";
	const string SetNickname = "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_Tab2\nwait 1\ncall PvPItem[1].OnClick_SearchPvP\nwait 1\ninput SettingUserInfo.nickname {0}\ncall SettingUserInfo.OnClick_Ok\nwait 1\n";

	/// <summary>
	/// Matches the userID that the device name produced. If no account matches, the result is null.
	/// </summary>
	static Account Of(Server server, string device)
	{
		return server.State.accounts.Find(a => a.userID == device);
	}

	[Fact]
	public void CommunitySendsAMessageToTheServerAndAddsAChannel()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// GAME_LANGUAGE set to English makes the client's first community request use EN. The
			// script then adds a channel, switches to another one and closes the community.
			PlayRun run = PlayRun.Run(PlayRun.Boot + "call UIManager.OnClick_Community\nwait 1\nshow Community\ncall Community.OnClick_SendMessage\n"
				+ "input Community.text Hello everyone\ncall Community.OnClick_Send\nwait 1\ncall LanguageItem[4].OnClick_Plus\nwait 1\nshow SelectLanguage\n"
				+ "call FlagIconItem[1].OnClick_Select\ncall SelectLanguage.OnClick_SettingLanguage\nwait 1\nshow Community\ncall LanguageItem[1].OnClick_ChangeLang\nwait 1\n"
				+ "call Community.OnClick_Close\nwait 1\ncall MessageBoxManager.IsActiveMessageBox\n", null, port, new Dictionary<string, string> { { "GAME_LANGUAGE", "English" } });

			Assert.Contains("title: 커뮤니티", run.Out);
			Assert.Contains("grid/LanguageItem(Clone)/label: EN", run.Out);
			Assert.Contains("title: 커뮤니티 국가 채널 선택", run.Out);
			Assert.Contains("grid/LanguageItem(Clone)/label: AE", run.Out);   // the channel added
			// Each channel switch is visible as a list request in Err: first EN, then KR after
			// ChangeLang on item 1.
			Assert.Contains("/Community3/?Language=EN&OS=Android&UserNo=1&Mode=list", run.Err);
			Assert.Contains("/Community3/?Language=KR&OS=Android&UserNo=1&Mode=list", run.Err);
			// Closing the community leaves no message box open.
			Assert.Contains("IsActiveMessageBox\nFalse\n", run.Out);
			// Exactly one message reached the server, tagged with the client's language and user
			// number 1.
			QuickMessage message = Assert.Single(server.State.quickMessages);
			Assert.Equal("Hello everyone", message.message);
			Assert.Equal("EN", message.language);
			Assert.Equal(1, message.userNo);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void UserInfoShowsAnotherPlayersHeroesAndTakesRespectOnceADay()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// phone-a has no data path of its own. Only its nickname, Alpha, matters here.
			PlayRun.Run(PlayRun.Boot + string.Format(SetNickname, "Alpha"), null, port, PlayRun.Device("phone-a"));
			string data = PlayRun.NewDataPath();
			PlayRun.Run(PlayRun.Boot, data, port, PlayRun.Device("phone-b"));
			lock (server.State)
			{
				// Alpha fought a season PvP match: the season's best of the server
				Of(server, "phone-a").battleLog[(int)eBattleLogType.Defence].Add(new BattleLogInfoClass { userNo = 2, mainServer = 4, pvpType = ePvPType.Season, result = eBattleResult.Win, date = State.Now() });
				// Clears phone-b's missions so that no mission prompt appears ahead of the screens
				// the script opens.
				PlayRun.FinishMissions(Of(server, "phone-b"));
			}

			// Opens Alpha's info from the season-best panel. It then checks a hero, its job, the
			// badge and the guild, gives respect twice, and tries a test match.
			PlayRun run = PlayRun.Run(PlayRun.Boot + "show SeasonPvPBest\ncall SeasonPvPBest.OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n"
				+ "call UserInfoCharacterItem[1].OnClick_Item\nwait 1\nshow CharacterInfoItem\ncall UserInfoCharacterItem[1].OnClick_JobInfo\nwait 1\nshow ToolTip\ncall ShowUserInfo.OnClick_CloseCharacterInfo\n"
				+ "call ShowUserInfo.OnClick_UserBadgeInfo\nwait 1\nshow ToolTip\ncall ShowUserInfo.OnClick_GuildInfo\ncall ShowUserInfo.OnClick_RespectUser\nshow Toast\n"
				+ "call ShowUserInfo.OnClick_RespectUser\nshow Toast\ncall ShowUserInfo.OnClick_TestMatch\nshow Toast\nshow AssetUI\n", data, port, PlayRun.Device("phone-b"));

			Assert.Contains("nickname: Alpha", run.Out);
			Assert.Contains("userNickname: [토니 서버] Alpha", run.Out);
			Assert.Contains("grid (1)/UserInfoCharacterItem(Clone)/level: Lv.1", run.Out);
			Assert.Contains("currentPvPInfo/ranking: 1\n", run.Out);
			Assert.Contains("heroName: 테르스미스", run.Out);
			Assert.Contains("text: 흑마법사", run.Out);
			Assert.Contains("[sub]시즌 PvP 최고 성적[/sub]", run.Out);
			// The first respect succeeds, the second is refused as already given today, and the
			// test match is refused for lack of currency.
			Assert.Contains("centerLabel: 명예 점수 10점을 획득했습니다", run.Out);
			Assert.Contains("centerLabel: 경외심 표현은 하루에 한 번만 가능합니다.", run.Out);
			Assert.Contains("centerLabel: 필요한 재화가 부족합니다.", run.Out);      // a test match costs a jewel
			// Only one respect was recorded on Alpha, from user 2 (phone-b), despite the second
			// tap.
			RespectLogInfoClass respect = Assert.Single(Of(server, "phone-a").respectLog);
			Assert.Equal(2, respect.userNo);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void BattleAndRespectLogsComeFromTheServer()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string a = PlayRun.NewDataPath();
			string b = PlayRun.NewDataPath();
			PlayRun.Run(PlayRun.Boot + string.Format(SetNickname, "Alpha"), a, port, PlayRun.Device("phone-a"));
			PlayRun.Run(PlayRun.Boot + string.Format(SetNickname, "Bravo"), b, port, PlayRun.Device("phone-b"));
			lock (server.State)
			{
				// Two PvP tickets so that Bravo can start a season search.
				Of(server, "phone-b").save.userSaveData.asset[(int)eAssetType.PvPTicket] = 2;
				PlayRun.FinishMissions(Of(server, "phone-b"));
			}
			// Bravo attacks Alpha in season PvP and leaves before the battle ends
			PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_Tab2\nwait 1\ncall PvPItem[1].OnClick_SearchPvP\nwait 2\n", b, port, PlayRun.Device("phone-b"));

			// Bravo opens the battle log tab that holds the attack on Alpha, then tab 2, which is
			// empty. It returns to tab 1, opens Alpha's info from the entry and gives respect.
			PlayRun bravo = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_BattleLog\nwait 2\nshow BattleLog\ncall BattleLog.OnClick_Tab2\nwait 2\nshow BattleLog\n"
				+ "call BattleLog.OnClick_Tab1\nwait 2\ncall BattleLogItem[0].OnClick_Item\nwait 2\nshow ShowUserInfo\ncall ShowUserInfo.OnClick_RespectUser\n", b, port, PlayRun.Device("phone-b"));
			Assert.Contains("grid/BattleLogItem(Clone)/nickname: Alpha", bravo.Out);
			Assert.Contains("grid/BattleLogItem(Clone)/result: 패배", bravo.Out);
			// The abandoned attack counts as a loss, so the attack success rate is 0%.
			Assert.Contains("tabLabel: 공격 로그(공격 성공률: 0%)", bravo.Out);
			Assert.Contains("info: PvP 전투 로그가 없습니다.", bravo.Out);       // no one attacked Bravo
			Assert.Contains("userNickname: [토니 서버] Alpha", bravo.Out);
			Assert.Empty(bravo.Exceptions);

			// Alpha sees the respect count and who gave it, opens Bravo's info from that log, then
			// checks the defence tab of the battle log.
			PlayRun alpha = PlayRun.Run(PlayRun.Boot + UserInfo + "show ShowUserInfo\ncall ShowUserInfo.OnClick_RespectLog\nwait 2\nshow RespectLog\n"
				+ "call RespectLogItem[0].OnClick_Item\nwait 2\nshow ShowUserInfo\n" + Close + "call PvPUI.OnClick_BattleLog\nwait 2\ncall BattleLog.OnClick_Tab2\nwait 2\nshow BattleLog\n", a, port, PlayRun.Device("phone-a"));
			Assert.Contains("respect: 경외심 받은 횟수: 1회", alpha.Out);
			Assert.Contains("grid/RespectLogItem(Clone)/nickname: Bravo", alpha.Out);
			Assert.Contains("userNickname: [토니 서버] Bravo", alpha.Out);
			// Alpha held against Bravo's abandoned attack, so the defence success rate is 100%.
			Assert.Contains("tabLabel (1): 방어 로그(방어 성공률: 100%)", alpha.Out);
			Assert.Empty(alpha.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ReviewPromptAppearsAfterAWhileAndOpensTheStore()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			PlayRun.Run(PlayRun.Boot, data, port);
			lock (server.State)
			{
				// the missions done and today's attendance taken: nothing else asks first
				PlayRun.FinishMissions(server.State.accounts[0]);
				// Marks today's attendance as taken, so the attendance box does not open ahead of
				// the review prompt.
				server.State.accounts[0].attendanceDate = State.Today();
			}
			// IsShow is checked before and after 300 seconds of play. After rating, it is checked
			// again.
			PlayRun run = PlayRun.Run(PlayRun.Boot + "call ReviewUI.IsShow\nwait 300\ncall ReviewUI.IsShow\nshow ReviewUI\ncall ReviewUI.OnClick_Item\nwait 1\nshow Review\n"
				+ "call Review.OnClick_Review\nwait 1\ncall ReviewUI.IsShow\n", data, port);

			Assert.Contains("IsShow\nFalse\n> wait 300\n> call ReviewUI.IsShow\nTrue\n", run.Out);   // five minutes of play
			Assert.Contains("title: 게임은 재밌게 하고 계신가요?", run.Out);
			Assert.Contains("title: 평점 남기기", run.Out);
			Assert.Contains("cancel: 다음에..", run.Out);
			// The store is opened through a market URL, which the run logs to Err.
			Assert.Contains("OpenURL: market://details?id=", run.Err);
			// After rating, the prompt no longer shows.
			Assert.EndsWith("IsShow\nFalse\n", run.Out);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SimpleOkAndConfirmBoxesShowTheirMessageAndClose()
	{
		// Opens a simple OK box from user info and confirms it. It then opens the language apply
		// confirm from settings and cancels it, querying the current box type after each.
		PlayRun run = PlayRun.Run(PlayRun.Boot + UserInfo + "call ShowUserInfo.OnClick_ItemDropInfo\nwait 1\nshow SimpleOK\ncall MessageBoxManager.OnClick_Confirm\nwait 1\n"
			+ "call MessageBoxManager.GetCurrentMessageBoxType\n" + Close + "call UIManager.OnClick_Setting\nwait 1\ncall Setting.OnClick_Language\nwait 1\ncall SettingLanguage.OnClick_Apply\nwait 1\n"
			+ "show SimpleConfirm\ncall MessageBoxManager.OnClick_Cancel\nwait 1\ncall MessageBoxManager.GetCurrentMessageBoxType\n");

		Assert.Contains("message: 아이템 드랍율은 스테이지 전투에서 몬스터 처치 후 드랍되는 아이템에 적용됩니다.", run.Out);
		Assert.Contains("ok: 확인", run.Out);
		// Confirming the OK box returns to the ShowUserInfo box beneath it.
		Assert.Contains("GetCurrentMessageBoxType\nShowUserInfo\n", run.Out);
		Assert.Contains("cancel: 취소", run.Out);
		Assert.Contains("GetCurrentMessageBoxType\nSettingLanguage\n", run.Out);   // cancelled: no restart
		// No Quit in Err confirms that cancelling did not restart the game.
		Assert.DoesNotContain("\nQuit\n", run.Err);
		Assert.Empty(run.Exceptions);
	}
}
