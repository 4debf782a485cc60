/*
 * Guild features are tested end to end by starting a local game server, creating accounts on it,
 * then booting the client once per step with a command script and checking both its printed output
 * and the server's state. GuildWorld owns the server for one test and gives each named player a
 * separate data folder and device ID, so that player's local state carries over between that
 * player's runs. Tests change server state directly between runs, such as jewels, guild points or
 * research end times, and the next run picks up the change. After cuts a run's output at the echo
 * of a command, so asserts can check only what was printed from that point on.
 */
using System;
using System.Collections.Generic;
using GameServer;
using Sysanex;
using Xunit;

// A server stand-in with accounts made beforehand (stage 100 cleared, as guilds ask, and named), each played from its own device and PlayerPrefs folder.
public class GuildWorld : IDisposable
{
	/// <summary>
	/// The same script lands on the guild list for a player with no guild and on the guild window
	/// (WorldMapGuild) for a member, which is why the manage and research scripts add WorldMapGuild
	/// tab calls after it.
	/// </summary>
	public const string Enter = "call MainMenu.OnClick_WorldMap\nwait 1\ncall WorldMapUI.OnClick_GuildList\nwait 1\n";
	/// <summary>
	/// Dismisses the top popup so that the next call in a script reaches the window underneath it.
	/// </summary>
	public const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	/// <summary>
	/// Each attendance is worth 10 guild experience in the experience log test, so two attendances
	/// give the 20 asserted there.
	/// </summary>
	public const string Attend = "call AttendanceUI.OnClick_Item\nwait 1\ncall AttendanceReward.OnClick_Get\nwait 1\n";

	/// <summary>
	/// Public so that tests can read and change server state between runs.
	/// </summary>
	public Server server;
	/// <summary>
	/// Picked once in the constructor and used by every run, so all players in one world talk to
	/// the same server.
	/// </summary>
	int port;
	/// <summary>
	/// Maps each player name to that player's own data folder; Run throws KeyNotFoundException for
	/// a name that was not passed to the constructor.
	/// </summary>
	Dictionary<string, string> data = new Dictionary<string, string>();

	public GuildWorld(params string[] names)
	{
		port = PlayRun.FreePort();
		server = Server.Start(port);
		foreach (string name in names)
		{
			// Accounts exist on the server before any client boots. The indexer below finds them
			// by a userID equal to the name, and Run sets GAME_DEVICE_ID to the same name.
			Account account = server.State.CreateAccount(4, 0, 0, name, null);
			// The join request list displays this value as "스테이지 클리어: 100".
			account.save.userSaveData.realMaxStageLevel = 100;
			// The nickname is what the UI prints, for example "마스터: Alice" in the guild list.
			account.save.userSaveData.nickName = name;
			// A repeated name would create a second account and overwrite this entry, leaving the
			// two accounts sharing one folder.
			data[name] = PlayRun.NewDataPath();
		}
	}

	public Account this[string name]
	{
		// Reads the live server list each time, so asserts see what the runs changed; List.Find
		// returns null when no account matches.
		get { return server.State.accounts.Find(a => a.userID == name); }
	}

	public Guild GuildOf(string name)
	{
		// Resolved through the account's current guildNo at call time. It returns null when no
		// guild has that number, for example for a player whose request is still pending.
		return server.State.guilds.Find(g => g.no == this[name].guildNo);
	}

	public PlayRun Run(string name, string script)
	{
		// Every run starts from the Boot script, so each script begins at the main menu no matter
		// where the previous run ended.
		PlayRun run = PlayRun.Run(PlayRun.Boot + script, data[name], port, new Dictionary<string, string> { { "GAME_DEVICE_ID", name } });
		// Any client exception fails the test at once, before the caller's asserts run.
		Assert.Empty(run.Exceptions);
		// The leading newline means only a line that begins with "! " fails the run, and only if
		// it is not the first line of output.
		Assert.DoesNotContain("\n! ", run.Out);
		return run;
	}

	// From the guild list: the guild creation box filled in (mark: the n-th), the join by approval ticked when asked, and 1,000 jewels paid.
	public static string Create(string guild, string welcome, int mark, bool manualJoin = false)
	{
		// The mark is a list index, and the stored value is one higher: index 4 is stored as 5 and
		// index 6 as 7, as the tests assert. For approval joins, toggle 0 is cleared before toggle
		// 1 is set. The caller must give the account 1,000 jewels beforehand.
		return Enter + "call GuildList.OnClick_Create\nwait 1\ninput CreateGuild.guildNameLabel " + guild + "\ninput CreateGuild.guildWelcomeLabel " + welcome + "\n"
			+ "call GuildMarkItem[" + mark + "].OnClick_Select\n" + (manualJoin ? "call UIToggle[0].set_value false\ncall UIToggle[1].set_value true\n" : "") + "call CreateGuild.OnClick_Create\nwait 2\n";
	}

	// From the guild list: searched by name, the first found joined (at once, or asked for).
	public static string Join(string guild)
	{
		// Against an approval guild this only files a request, leaving guildNo at 0. Against an
		// open guild the player becomes a member during the run.
		return Enter + "call GuildList.OnClick_Search\nwait 1\ninput SearchGuild.search " + guild + "\ncall SearchGuild.OnClick_Ok\nwait 1\ncall GuildListItem[0].OnClick_Join\nwait 2\n";
	}

	public void Dispose()
	{
		// Called by each test's using block, so the server stops even when an assert fails.
		server.Stop();
	}
}

// Guilds (list, search, create, join, window and info, manage, chat, experience log, research), each run from the start in Play by two or three players.
public class GuildTests
{
	static string After(PlayRun run, string command)
	{
		// Takes the last echo of the command and everything printed after it to the end of the
		// output, so later steps are included too. A command that was never echoed gives -1 and
		// makes Substring throw.
		return run.Out.Substring(run.Out.LastIndexOf("> " + command));
	}

	[Fact]
	public void GuildListReloadsSearchesByNameAndSendsAJoinRequest()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			// The guild asks for approval, so Bob's join button reads "가입 신청" and joining files a
			// request.
			world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4, true));
			// The one-letter search "A" is refused as too short, "Zeta" finds nothing, and "Alp"
			// finds Alpha.
			PlayRun run = world.Run("Bob", GuildWorld.Enter + "show GuildList\ncall GuildList.OnClick_Help\nwait 3\ncall GuildList.OnClick_Reload\nwait 1\n"
				+ "call GuildList.OnClick_Search\nwait 1\ninput SearchGuild.search A\ncall SearchGuild.OnClick_Ok\nshow Toast\n"
				+ "input SearchGuild.search Zeta\ncall SearchGuild.OnClick_Ok\nwait 1\nshow GuildList\n"
				+ "call GuildList.OnClick_Search\nwait 1\ninput SearchGuild.search Alp\ncall SearchGuild.OnClick_Ok\nwait 1\nshow GuildList\n"
				+ "call GuildListItem[0].OnClick_Join\nwait 1\nshow Toast\n");

			Assert.Contains("title: Alpha Lv.1\ngrid/GuildListItem(Clone)/master: 마스터: Alice\ngrid/GuildListItem(Clone)/welcome: Welcome_to_alpha\ngrid/GuildListItem(Clone)/memberCount: 1/20\ngrid/GuildListItem(Clone)/buttonLabel: 가입 신청", run.Out);
			Assert.Contains("centerLabel: 길드명이 너무 짧습니다.", run.Out);
			Assert.Contains("info: 길드가 없습니다.", After(run, "input SearchGuild.search Zeta"));
			Assert.Contains("title: Alpha Lv.1", After(run, "input SearchGuild.search Alp"));
			Assert.Contains("centerLabel: 길드 가입 신청을 완료했습니다.", run.Out);
			// Bob appears only among the requests, and his guildNo stays 0.
			Assert.Equal(new List<int> { world["Bob"].userNo }, world.GuildOf("Alice").joinRequests);
			Assert.Equal(0, world["Bob"].guildNo);
		}
	}

	[Fact]
	public void CreateGuildChecksTheNameTheMarkAndTheJewels()
	{
		using (GuildWorld world = new GuildWorld("Alice"))
		{
			// 999 is one below the 1,000 price, so the last step of the refused run reaches the
			// shortage dialog.
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 999;
			// Each check is passed in turn: "Al" is refused for its length, "Alpha" without a mark
			// asks for one, and with mark 4 selected only the jewels are missing.
			string fill = "call GuildList.OnClick_Create\nwait 1\nshow CreateGuild\ninput CreateGuild.guildNameLabel Al\ninput CreateGuild.guildWelcomeLabel Welcome_to_alpha\n"
				+ "call CreateGuild.OnClick_Create\nshow Toast\ninput CreateGuild.guildNameLabel Alpha\ncall CreateGuild.OnClick_Create\nshow Toast\n"
				+ "call GuildMarkItem[4].OnClick_Select\ncall CreateGuild.OnClick_Create\nwait 1\nshow NotEnoughAssetConfirm\n";
			// the language channels of the community pick a country flag the same way
			string flags = "call UIManager.OnClick_Community\nwait 2\ncall LanguageItem[3].OnClick_Plus\nwait 1\ncall FlagIconItem[2].OnClick_Select\ncall FlagIconItem[5].OnClick_Select\n"
				+ "call SelectLanguage.OnClick_SettingLanguage\nwait 1\nshow Community\n";
			// Close dismisses the community window before Enter opens the world map.
			PlayRun refused = world.Run("Alice", flags + GuildWorld.Close + GuildWorld.Enter + fill);
			// Raised between runs; the next boot logs in with the new amount.
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			PlayRun created = world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4) + "show Toast\nshow GuildMenuMain\nshow AssetUI\n");

			Assert.Contains("grid/LanguageItem(Clone)/label: AL", refused.Out);
			Assert.Contains("amount: 1000\nbutton: 길드 생성", refused.Out);
			Assert.Contains("centerLabel: 길드명이 너무 짧습니다.", refused.Out);
			Assert.Contains("centerLabel: 길드 마크를 선택해주세요.", refused.Out);
			Assert.Contains("needAmountLabel: 1,000\nhaveAmountLabel: 999\nmessage: 필요한 보석이 부족합니다.", refused.Out);
			Assert.Contains("centerLabel: 길드 생성을 완료했습니다.", created.Out);
			Assert.Contains("guildName: Alpha\nguildLevel: Lv 1", created.Out);
			Assert.Contains("defaultAsset/amount: 0", created.Out);          // the 1,000 jewels paid
			Guild guild = world.GuildOf("Alice");
			Assert.Equal("Alpha", guild.name);
			// Index 4 given to Create is stored as mark 5.
			Assert.Equal(5, guild.mark);
			Assert.Equal(world["Alice"].userNo, guild.masterNo);
		}
	}

	[Fact]
	public void GuildWindowShowsItsTabsGiftHelpAndTheDetailInfoOfAGuild()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			// Alice's own run is used, since she is a member and sees the guild window with its
			// four tabs.
			PlayRun window = world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4) + "show WorldMapGuild\ncall WorldMapGuild.OnClick_Help\ncall WorldMapGuild.OnClick_Tab2\nwait 1\nshow GuildMenuInfo\n"
				+ "call GuildMenuInfo.OnClick_Gift\nshow Toast\ncall GuildMenuInfo.OnClick_GuildHelp\nwait 1\nshow SimpleOK\n" + GuildWorld.Close
				+ "call GuildMenuInfo.OnClick_GuildExpLog\nwait 1\nshow Guildlnfo\n" + GuildWorld.Close + "call WorldMapGuild.OnClick_Tab1\nwait 1\nshow GuildMenuMain\n"
				+ "call GuildMenuMain.OnClick_ShowGuildList\nwait 1\nshow GuildList\n");
			// Bob has no guild, so Enter shows him the list, and its first item is Alpha, the only
			// guild.
			PlayRun detail = world.Run("Bob", GuildWorld.Enter + "call GuildListItem[0].OnClick_ShowUserInfo\nwait 1\nshow GuildDetailInfo\ncall GuildDetailInfo.OnClick_Tab2\nwait 1\nshow GuildDetailInfo\n"
				+ "call GuildDetailInfo.OnClick_Tab3\nwait 1\nshow GuildDetailInfo\ncall GuildDetailInfo.OnClick_Tab4\nwait 1\nshow GuildDetailInfo\ncall GuildDetailInfo.OnClick_Tab1\n");

			Assert.Contains("heroNameContainer/HeroName(Clone)/nickname: Alice\ntabLabel: 메인\ntabLabel (1): 정보\ntabLabel (2): 연구\ntabLabel (3): 길드전", window.Out);
			Assert.Contains("grid/GuildLevelInfoItem(Clone)/levelInfo: 레벨 10\ngrid/GuildLevelInfoItem(Clone)/desc: PvP, 던전 티켓 충전 시간 5% 감소", window.Out);
			// A fresh level 1 guild has 0 of 210 experience.
			Assert.Contains("guildExp: 0/210(0%)", window.Out);
			Assert.Contains("worldLabel: 준비중입니다.", window.Out);
			Assert.Contains("message: [b]* 길드 탈퇴[/b]", window.Out);
			Assert.Contains("title: 길드 정보\ntabLabel: 전투 정보", window.Out);
			Assert.Contains("guildName: Alpha\nguildLevel: Lv 1", After(window, "show GuildMenuMain"));
			Assert.Contains("grid/GuildListItem(Clone)/title: Alpha Lv.1", After(window, "show GuildList"));
			Assert.Contains("guildName: Alpha", After(detail, "show GuildDetailInfo"));
			Assert.Contains("grid (1)/GuildMemberItemEx(Clone)/info: 길드 마스터  |  최근 접속: 온라인\ntabMenu (1)/grid (1)/GuildMemberItemEx(Clone)/nickname: Alice", detail.Out);
			Assert.Contains("grid (2)/GuildResearchMasterItemEx(Clone)/title: 골드 창고 확장", detail.Out);
			Assert.Contains("grid (3)/GuildResearchUserItemEx(Clone)/info: 스테이지 전투 시 팀 물리 방어력 +50, 연구 시간: 5시", detail.Out);
			// The slice after the Tab3 call holds the shows of tabs 3 and 4 but no member list.
			Assert.DoesNotContain("grid (1)/", After(detail, "call GuildDetailInfo.OnClick_Tab3"));   // each tab shows only its own list
		}
	}

	[Fact]
	public void MasterAcceptsAndDeniesRequestsChangesSettingsKicksAndHandsOverTheGuild()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob", "Carol"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			// The approval guild makes Bob's and Carol's joins into requests.
			world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4, true));
			world.Run("Bob", GuildWorld.Join("Alpha"));
			world.Run("Carol", GuildWorld.Join("Alpha"));
			string manage = GuildWorld.Enter + "call WorldMapGuild.OnClick_Tab2\nwait 1\ncall GuildMenuInfo.OnClick_GuildManage\nwait 1\n";
			// Requests are listed as Bob then Carol. Item 1 is Carol, accepting item 0 takes Bob,
			// and then item 0 is Carol again, so the denial removes her.
			PlayRun requests = world.Run("Alice", manage + "call GuildManage.OnClick_Tab3\nwait 1\nshow GuildManage\ncall GuildMemberJoinItem[1].OnClick_ShowUserInfo\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close
				+ "call GuildMemberJoinItem[0].OnClick_Accept\nwait 1\ncall GuildMemberJoinItem[0].OnClick_Denial\nwait 1\n"
				+ "call GuildManage.OnClick_Tab1\nwait 1\ninput GuildManage.guildWelcomeLabel Hi\ncall GuildManage.OnClick_Change\nshow Toast\n"
				+ "input GuildManage.guildWelcomeLabel Alpha_welcomes_you\ninput GuildManage.guildMessageLabel Meet_at_nine\ncall GuildMarkItem[6].OnClick_Select\n"
				+ "call UIToggle[0].set_value true\ncall UIToggle[1].set_value false\ncall GuildManage.OnClick_Change\nwait 1\nshow Toast\n");
			Guild guild = world.GuildOf("Alice");
			Assert.Contains(world["Bob"].userNo, guild.members);
			Assert.Empty(guild.joinRequests);
			// Carol was denied, not accepted.
			Assert.Equal(0, world["Carol"].guildNo);

			// Approval is now off, so this time Carol joins at once; that gives the member list
			// its third row, which is kicked below.
			world.Run("Carol", GuildWorld.Join("Alpha"));
			// Members are Alice, Bob and Carol. The kick is cancelled once and then confirmed on
			// Carol (item 2), and the hand-over goes to Bob (item 1).
			PlayRun members = world.Run("Alice", manage + "call GuildManage.OnClick_Tab2\nwait 1\nshow GuildManage\ncall GuildMemberItem[1].OnClick_UserInfo\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close
				+ "call GuildMemberItem[2].OnClick_Button\nwait 1\nshow SimpleConfirm\ncall MessageBoxManager.OnClick_Cancel\nwait 1\n"
				+ "call GuildMemberItem[2].OnClick_Button\nwait 1\ncall MessageBoxManager.OnClick_Confirm\nwait 1\nshow Toast\n"
				+ "call GuildMemberItem[1].OnClick_SetGuildMasterButton\nwait 1\ncall MessageBoxManager.OnClick_Confirm\nwait 1\nshow Toast\nshow GuildManage\n");

			Assert.Contains("grid (2)/GuildMemberJoinItem(Clone)/nickname: Bob\nmenu (2)/grid (2)/GuildMemberJoinItem(Clone)/stage: 스테이지 클리어: 100", requests.Out);
			Assert.Contains("grid (2)/GuildMemberJoinItem(Clone)/nickname: Carol", requests.Out);
			Assert.Matches("userNickname: \\[.+\\] Carol\n", requests.Out);
			Assert.Contains("centerLabel: 길드 소개가 너무 짧습니다.", requests.Out);
			Assert.Contains("centerLabel: 길드 설정을 변경했습니다.", requests.Out);
			// As seen by the master, Carol's row offers both the hand-over and the kick buttons.
			Assert.Contains("nickname: Carol\nmenu (1)/grid (1)/GuildMemberItem(Clone)/setGuildMasterLabel: 길드마스터\n위임\nmenu (1)/grid (1)/GuildMemberItem(Clone)/buttonLabel: 추방", members.Out);
			Assert.Matches("userNickname: \\[.+\\] Bob\n", members.Out);
			Assert.Contains("message: 해당 길드원을 추방할까요?", members.Out);
			Assert.Contains("centerLabel: 길드원을 추방했습니다.", members.Out);
			Assert.Contains("centerLabel: 길드 마스터가 변경되었습니다.", members.Out);
			// After the hand-over, Bob's row carries the master label.
			Assert.Contains("info: 길드 마스터  |  최근 접속: 온라인\nmenu (1)/grid (1)/GuildMemberItem(Clone)/nickname: Bob", After(members, "show GuildManage"));
			Assert.DoesNotContain("guildWelcome", After(members, "show GuildManage"));   // the settings are the first tab's
			// Alice stays a member after handing over, so GuildOf("Alice") still finds the guild.
			Assert.Equal(new List<int> { world["Alice"].userNo, world["Bob"].userNo }, guild.members);
			Assert.Equal(world["Bob"].userNo, guild.masterNo);
			Assert.Equal("Alpha_welcomes_you", guild.welcome);
			Assert.Equal("Meet_at_nine", guild.message);
			// Index 6 selected in the settings is stored as 7.
			Assert.Equal(7, guild.mark);
			Assert.False(guild.manualJoin);
		}
	}

	[Fact]
	public void ChatCarriesTheMessagesOfTwoMembers()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			// The {0} is replaced by the message through string.Format: tap the chat input, type
			// into the keyboard, send, then wait 2.
			string send = "call GuildMenuMain.OnClick_ChatInput\ninput GuildMenuMain.keyboard {0}\ncall GuildMenuMain.OnClick_SendChat\nwait 2\n";
			world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4) + "call GuildMenuMain.OnClick_SendChat\nwait 1\n" + string.Format(send, "Hello_from_Alice"));
			PlayRun bob = world.Run("Bob", GuildWorld.Join("Alpha") + string.Format(send, "Hi_Alice_Bob_here") + "show GuildMenuMain\n");
			// A new run for Alice must show Bob's message, which was sent after her first run
			// ended. GuildChatItem[1] is Bob's line, so the profile shown is Bob's.
			PlayRun alice = world.Run("Alice", GuildWorld.Enter + "wait 11\nshow GuildMenuMain\ncall GuildChatItem[1].OnClick_ShowUserInfo\nwait 1\nshow ShowUserInfo\n");

			Assert.Contains("grid/GuildChatItem(Clone)/message: Alice: Hello_from_Alice\ngrid/GuildChatItem(Clone)/message: Bob: Hi_Alice_Bob_here", bob.Out);
			Assert.Contains("grid/GuildChatItem(Clone)/message: Alice: Hello_from_Alice\ngrid/GuildChatItem(Clone)/message: Bob: Hi_Alice_Bob_here", alice.Out);
			Assert.Matches("userNickname: \\[.+\\] Bob\n", alice.Out);
			Assert.Equal(2, world.GuildOf("Alice").chats.Count);     // the first tap only opened the keyboard
		}
	}

	[Fact]
	public void ExperienceLogShowsTheMembersAttendances()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			// Alice attends as master; Bob joins the open guild and attends in the next run.
			world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4) + GuildWorld.Attend);
			PlayRun run = world.Run("Bob", GuildWorld.Join("Alpha") + GuildWorld.Attend + GuildWorld.Enter + "call GuildMenuMain.OnClick_GuildExpLog\nwait 1\n"
				+ "call Guildlnfo.OnClick_Tab2\nwait 1\nshow Guildlnfo\ncall GuildMemberAttendanceItem[0].OnClick_UserInfo\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close
				+ "call Guildlnfo.OnClick_Tab3\nwait 1\nshow Guildlnfo\ncall GuildExpLogItem[0].OnClick_UserInfo\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close
				+ "call Guildlnfo.OnClick_Tab4\nwait 1\ncall Guildlnfo.OnClick_Tab1\nwait 1\nshow Guildlnfo\n");

			Assert.Contains("grid/GuildMemberAttendanceItem(Clone)/info: 길드 마스터  |  최근 접속: 온라인\ntabMenu (1)/grid/GuildMemberAttendanceItem(Clone)/nickname: Alice\ntabMenu (1)/grid/GuildMemberAttendanceItem(Clone)/attendanceLabel: 출석 체크\n"
				+ "tabMenu (1)/grid/GuildMemberAttendanceItem(Clone)/info: 길드원\ntabMenu (1)/grid/GuildMemberAttendanceItem(Clone)/nickname: Bob", run.Out);
			// The master is listed first, so item 0 of the attendance list is Alice.
			Assert.Matches("userNickname: \\[.+\\] Alice\n", After(run, "call GuildMemberAttendanceItem[0].OnClick_UserInfo"));
			string log = After(run, "call Guildlnfo.OnClick_Tab3");
			Assert.DoesNotContain("GuildMemberAttendanceItem(Clone)", log);   // each tab shows only its own list
			// The log lists the newest entry first. Because . does not match a newline here,
			// Alice's entry must be on the line right after Bob's.
			Assert.Matches("content: \\[[-0-9: ]+\\] 유저 Bob 출석 길드 경험치 보상 \\+10\n.*content: \\[[-0-9: ]+\\] 유저 Alice 출석 길드 경험치 보상 \\+10", log);
			Assert.Matches("userNickname: \\[.+\\] Bob\n", After(run, "call GuildExpLogItem[0].OnClick_UserInfo"));
			Assert.Contains("battleRecord: 총 전적: 0 승 0 패   승률: 0%", After(run, "call Guildlnfo.OnClick_Tab1"));
			Assert.Contains("currentBattleInfo/title: 길드 경험치\n", After(run, "call Guildlnfo.OnClick_Tab1"));
			Assert.Contains("currentBattleInfo (3)/title: 주간 길드 경험치\n", After(run, "call Guildlnfo.OnClick_Tab1"));     // the four battle types, each titled
			// 10 for each of the two attendances.
			Assert.Equal(20, world.GuildOf("Alice").exp);
		}
	}

	[Fact]
	public void ResearchLevelsUpForGuildPointsStartsAbortsCompletesAndRanksTheMembers()
	{
		using (GuildWorld world = new GuildWorld("Alice", "Bob"))
		{
			world["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
			string research = GuildWorld.Enter + "call WorldMapGuild.OnClick_Tab3\nwait 1\n";
			string member = "call GuildMenuResearch.OnClick_Tab2\nwait 1\ncall GuildResearchUserItem[0].OnClick_Button\nwait 1\n";
			world.Run("Alice", GuildWorld.Create("Alpha", "Welcome_to_alpha", 4));
			// Set directly on the server; the next run reads 500 points.
			world.GuildOf("Alice").point = 500;
			// Three level-up presses against 500 points: 200 opens, leaving 300; 300 reaches Lv.2,
			// leaving 0; and the 400 for Lv.3 is refused.
			PlayRun master = world.Run("Alice", research + "call GuildMenuResearch.OnClick_Tab1\nwait 1\nshow GuildMenuResearch\ncall GuildMenuResearch.OnClick_GuildPointInfo\nwait 1\nshow ToolTip\n"
				+ "call GuildMenuResearch.OnClick_GuildPointLog\nshow Toast\ncall GuildResearchMasterItem[0].OnClick_Button\nwait 1\ncall GuildResearchMasterItem[0].OnClick_Button\nwait 1\n"
				+ "call GuildResearchMasterItem[0].OnClick_Button\nwait 1\nshow Toast\nshow GuildResearchMasterItem[0]\n" + member + "wait 30\ncall GuildResearchUserItem[0].OnClick_Log\nwait 1\nshow UserResearchLog\n"
				+ "call UserResearchLogItem[0].OnClick_Item\nwait 1\nshow ShowUserInfo\n");
			world.Run("Bob", GuildWorld.Join("Alpha"));
			// Bob presses three times: start, stop and start again, so he ends with a running
			// research and a log entry that is rewritten below.
			PlayRun bob = world.Run("Bob", research + member + "show GuildResearchUserItem[0]\n"
				+ "call GuildResearchUserItem[0].OnClick_Button\nwait 1\nshow GuildResearchUserItem[0]\ncall GuildResearchUserItem[0].OnClick_Button\nwait 1\n"
				+ "call GuildResearchUserItem[0].OnClick_Log\nwait 1\nshow UserResearchLog\n");

			// Bob's research is over; Alice's ends in 100 s, which her game's clock passes (and her missions, saved meanwhile, are done, so the prompt may show)
			DateTime now = DateTime.Now;
			foreach (UserGuildResearchUserLogInfoClass log in world.GuildOf("Alice").userResearch[0].logList)
				log.finishResearchTime = now.AddSeconds(log.userNo == world["Bob"].userNo ? -10 : 100).ToString("yyyy-MM-dd HH:mm:ss");
			PlayRun.FinishMissions(world["Alice"]);
			// The 125-second wait outlasts the 100 seconds left, so the completion window appears
			// during this run.
			PlayRun done = world.Run("Alice", GuildWorld.Attend + "wait 125\nshow CompleteResearchUI\ncall CompleteResearchUI.OnClick_Item\nwait 2\nshow GuildResearchUserItem[0]\n"
				+ "call GuildMenuResearch.OnClick_GuildResearchRanking\nwait 1\nshow GuildResearchRanking\ncall GuildResearchRankingItem[0].OnClick_Item\nwait 1\nshow ShowUserInfo\n");

			Assert.Contains("guildPointAmount: 500", master.Out);
			Assert.Contains("tooltipObject/text: 길드 포인트\r\n[sub]길드 마스터가 길드 마스터", master.Out);
			Assert.Contains("worldLabel: 준비중입니다.", master.Out);
			Assert.Contains("worldLabel: 필요한 재화가 부족합니다.", master.Out);          // 200 to open, 300 for Lv.2, 400 for Lv.3
			Assert.Contains("level: Lv. 2\ntitle: 골드 창고 확장\ninfo: 상점 무료 골드 획득량 10.0% 증가\namount: 400\nlevelUp: 레벨업", master.Out);
			Assert.Contains("grid/UserResearchLogItem(Clone)/nickname: Alice\ngrid/UserResearchLogItem(Clone)/info: 연구 중(연구 완료 남은 시간: 4시 59분)", master.Out);
			Assert.Matches("userNickname: \\[.+\\] Alice\n", master.Out);
			Assert.Contains("info: 스테이지 전투 시 팀 물리 방어력 +50, 연구 완료 남은 시간: 5시\nprogressPercentage: 0%\nbuttonLabel: 연구 중단", bob.Out);
			Assert.Contains("info: 스테이지 전투 시 팀 물리 방어력 +50, 연구 시간: 5시\nprogressPercentage: 0%\nbuttonLabel: 연구 시작", bob.Out);
			Assert.Contains("nickname: Alice\ngrid/UserResearchLogItem(Clone)/info: 연구 중(연구 완료 남은 시간: 4시 59분)\ngrid/UserResearchLogItem(Clone)/nickname: Bob", bob.Out);
			Assert.Contains("title: 길드 연구를 완료했습니다.", done.Out);
			Assert.Contains("progressPercentage: 18%", After(done, "show GuildResearchUserItem[0]"));   // Bob's research gave the research 20 exp
			// Bob, whose research finished, ranks first with 5; Alice ranks second with 0.
			Assert.Contains("grid/GuildResearchRankingItem(Clone)/rank: 1\ngrid/GuildResearchRankingItem(Clone)/nickname: Bob\ngrid/GuildResearchRankingItem(Clone)/rating: 5\n"
				+ "grid/GuildResearchRankingItem(Clone)/rank: 2\ngrid/GuildResearchRankingItem(Clone)/nickname: Alice\ngrid/GuildResearchRankingItem(Clone)/rating: 0", done.Out);
			Assert.Matches("userNickname: \\[.+\\] Bob\n", After(done, "call GuildResearchRankingItem[0].OnClick_Item"));
			// The levels from the first run persist on the server: level 2, with 500 − 200 − 300 =
			// 0 points left.
			Assert.Equal(2, world.GuildOf("Alice").masterResearch[0].level);
			Assert.Equal(0, world.GuildOf("Alice").point);
		}
	}
}
