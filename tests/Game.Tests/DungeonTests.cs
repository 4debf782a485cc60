/*
 * Plays the dungeon screens in PlayRun scripts, and for the dungeon fights and world-map checks,
 * on an account prepared on its own Server. RunPrepared boots, waits 30 seconds and runs a first
 * script on a fresh account, then lets the test edit the server's State and account. The second
 * run, on the same data path, loads the edited account and plays the script. Both outputs are
 * returned, so a test can compare the screen before and after the edit. FromNow builds local times
 * in the save's date format for ticket, clear and daily timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using JsonFx.Json;
using Sysanex;
using Xunit;

// The dungeon menu and its levels, the world-map dungeon's friends and monsters, the remaining progress on the map, each run from the start in Play.
public class DungeonTests
{
	/// <summary>
	/// Dungeons are reached through the PvP menu's first tab.
	/// </summary>
	const string DungeonTab = "call MainMenu.OnClick_PvP\nwait 1\ncall PvPUI.OnClick_Tab1\nwait 1\n";
	const string WorldMap = "call MainMenu.OnClick_WorldMap\nwait 2\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	// A level is entered only between two stage battles: a second tap 3 seconds later (harmless once the level is left for the battle).
	const string EnterLevel = "call SelectDungeonLevelItem[0].OnClick_Enter\nwait 3\ncall SelectDungeonLevelItem[0].OnClick_Enter\n";
	// Taps the result's confirm as soon as it shows.
	static readonly string ConfirmResult = string.Concat(Enumerable.Repeat("wait 1\nshow DungeonInfoUI\ncall DungeonInfoUI.OnClick_Confirm\n", 10));

	static string FromNow(double hours)
	{
		// Uses the current culture and local time, the same clock the client reads.
		return DateTime.Now.AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss");
	}

	// A first run makes the account (played for a while, so that its heroes are saved); the test prepares it
	// on its own server stand-in, and the second run plays the script.
	static PlayRun[] RunPrepared(string first, Action<State, Account> prepare, string second)
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// The output of this first run is runs[0], taken before any edit. The tests use it to
			// show the screen as a new account sees it.
			PlayRun look = PlayRun.Run(PlayRun.Boot + "wait 30\n" + first, data, port);
			prepare(server.State, server.State.accounts[0]);
			// Runs the second script with the edited account and returns both outputs in order.
			return new[] { look, PlayRun.Run(PlayRun.Boot + second, data, port) };
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LevelSelectShowsTheRewardsAndAsksForADungeonTicket()
	{
		// Opens reward tooltips on the dungeon list and on a level, tries to enter without a
		// ticket, closes the refusal and the level list, and ends on the PvP screen.
		PlayRun run = PlayRun.Run(PlayRun.Boot + DungeonTab + "show PvPUI\ncall DungeonItem[0].OnClick_Reward1\nwait 1\nshow ToolTip\ncall DungeonItem[1].OnClick_Reward2\nwait 1\nshow ToolTip\n"
			+ "call DungeonItem[2].OnClick_Reward3\nwait 1\nshow ToolTip\ncall DungeonItem[1].OnClick_Enter\nwait 1\nshow SelectDungeonLevel\n"
			+ "call SelectDungeonLevelItem[0].OnClick_Reward1\nwait 1\nshow ToolTip\ncall SelectDungeonLevelItem[0].OnClick_Reward2\nwait 1\nshow ToolTip\n"
			+ "call SelectDungeonLevelItem[0].OnClick_Reward3\nwait 1\nshow ToolTip\n" + EnterLevel + "wait 1\nshow NotEnoughAssetConfirm\n" + Close
			+ "call SelectDungeonLevel.OnClick_Close\nwait 1\nshow PvPUI\n");

		Assert.Contains("dungeon/grid/DungeonItem(Clone)/title: 늪지대", run.Out);
		Assert.Contains("text: [00FF00]이상한 알[-]", run.Out);
		Assert.Contains("text: [FFDB00]용의 날개[-]", run.Out);
		Assert.Contains("text: [BD00FF]망자의 영혼[-]", run.Out);
		Assert.Contains("grid/SelectDungeonLevelItem(Clone)/title: 용의 둥지 Lv.1", run.Out);
		// Carriage returns are dropped because the label breaks its line with CRLF.
		Assert.Contains("grid/SelectDungeonLevelItem(Clone)/dropRateLabel (1): x1\n[sub]10%[sub]", run.Out.Replace("\r", ""));
		Assert.Contains("text: [BD00FF]용의 심장[-]", run.Out);
		Assert.Contains("message: 필요한 던전 티켓이 부족합니다.", run.Out);
		// From the last PvP dump onward, the level list is gone and the dungeon list is back.
		Assert.DoesNotContain("selectDungeonLevel/", run.Out.Substring(run.Out.LastIndexOf("> show PvPUI")));
		Assert.Contains("dungeon/grid/DungeonItem(Clone)/title: 지옥", run.Out.Substring(run.Out.LastIndexOf("> show PvPUI")));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ADungeonWinShowsTheRewardAndOpensTheNextLevel()
	{
		PlayRun[] runs = RunPrepared("", (state, me) =>
			{
				// Tickets were last charged an hour ago, so the account has tickets for the fight.
				me.save.userSaveData.dungeonTicketCrateTime = FromNow(-1);
				// Raises each hero's level from 1 to 200 by editing the saved JSON text, so the
				// fight is won. It only matches where "level":1 is followed directly by
				// "levelPower".
				me.save.characterData = me.save.characterData.Replace("\"level\":1,\"levelPower\"", "\"level\":200,\"levelPower\"");
			},
			DungeonTab + "show AssetUI\ncall DungeonItem[0].OnClick_Enter\nwait 1\n" + EnterLevel + ConfirmResult
			+ "wait 3\nshow AssetUI\ncall DungeonItem[0].OnClick_Enter\nwait 1\nshow SelectDungeonLevel\n");
		PlayRun run = runs[1];

		// 2/2 tickets before entering. One is spent, so 1/2 appears after the win.
		Assert.Contains("grid/AssetItem(Clone)/amount: 2/2", run.Out);
		Assert.Contains("button: 확인(", run.Out);
		Assert.Contains("rewardItem/itemCountLabel: 1", run.Out);
		Assert.Contains("grid/AssetItem(Clone)/amount: 1/2", run.Out);
		// The win opened level 2 of the same dungeon, at twice the drop rate.
		Assert.Contains("grid/SelectDungeonLevelItem(Clone)/title: 늪지대 Lv.2", run.Out);
		Assert.Contains("grid/SelectDungeonLevelItem(Clone)/dropRateLabel: x2", run.Out);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TicketsChargedWhileAwayStopAtTheirMaximum()
	{
		// Tickets last charged a full day ago.
		PlayRun run = RunPrepared("", (state, me) => me.save.userSaveData.dungeonTicketCrateTime = FromNow(-24), DungeonTab + "show AssetUI\n")[1];

		Assert.Contains("grid/AssetItem(Clone)/amount: 2/2", run.Out);     // a day away charges 48 tickets, only 2 are kept
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheWorldMapDungeonShowsTheFriendsToTakeAndItsMonsters()
	{
		PlayRun[] runs = RunPrepared(WorldMap + "call WorldMapUnit[2].DoTouch\nwait 1\nshow WorldMapDungeon\n", (state, me) =>
			{
				// Adds four players with the same heroes, named Friend1 to Friend4, whose best
				// stages are 100 to 400.
				for (int i = 1; i <= 4; i++)
				{
					Account friend = state.CreateAccount(4, 0, 0, "friend" + i, "");
					friend.save.characterData = me.save.characterData;
					friend.save.userSaveData.nickName = "Friend" + i;
					friend.save.userSaveData.realMaxStageLevel = 100 * i;
				}
				// Without clearing the cached list, the server would keep showing the users it
				// chose in the first run.
				me.otherStageUsers = null;   // the server picks the users shown on the map again
			},
			WorldMap + "call WorldMapUnit[2].DoTouch\nwait 1\nshow WorldMapDungeon\ncall DungeonFriendItem[0].OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n" + Close
			+ "call WorldMapDungeon.OnClick_Tab2\nwait 1\nshow WorldMapDungeon\ncall DungeonMonsterInfoItem[1].OnClick_JobInfo\nwait 1\nshow ToolTip\n"
			+ "call DungeonMonsterInfoItem[1].OnClick_Stat1\nwait 1\nshow ToolTip\ncall DungeonMonsterInfoItem[1].OnClick_Stat2\nwait 1\nshow ToolTip\n"
			+ "call DungeonMonsterInfoItem[1].OnClick_Stat3\nwait 1\nshow ToolTip\ncall DungeonMonsterInfoItem[1].OnClick_Stat4\nwait 1\nshow ToolTip\n");
		PlayRun run = runs[1];

		Assert.Contains("title: 월드맵 던전", runs[0].Out);
		Assert.DoesNotContain("DungeonFriendItem", runs[0].Out);              // nobody else plays on the server yet
		Assert.Contains("grid/DungeonFriendItem(Clone)/nickname: Friend4", run.Out);
		Assert.Contains("grid/DungeonFriendItem(Clone)/stage: 최고 클리어 스테이지: 100", run.Out);
		Assert.Contains("서버] Friend4", run.Out);
		Assert.Contains("grid (1)/DungeonMonsterInfoItem(Clone)/unitName: ", run.Out);
		Assert.Contains("text: 궁수", run.Out);
		// Stat tooltips show grouped, exact numbers for the monster in slot 1. Carriage returns
		// are dropped to match the single "\n".
		Assert.Contains("text: 공격력(주문력)\n8,924", run.Out.Replace("\r", ""));
		Assert.Contains("text: 체력\n39,233,296", run.Out.Replace("\r", ""));
		Assert.Contains("text: 물리 방어력\n2,530", run.Out.Replace("\r", ""));
		Assert.Contains("text: 마법 방어력\n5,498", run.Out.Replace("\r", ""));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TheMapShowsTheTimeLeftUntilClearedDungeonsOpenAgain()
	{
		PlayRun[] runs = RunPrepared(WorldMap + "show RemainProgressItem[0]\nshow DungeonRemainProgressItem\n", (state, me) =>
			{
				// Thirteen entries, all uncleared apart from the first two edits below.
				WorldMapDungeonInfoClass[] dungeons = Enumerable.Range(0, 13).Select(i => new WorldMapDungeonInfoClass()).ToArray();
				dungeons[0].clearedCount = 1;
				// Dungeon 0 was cleared an hour ago and dungeon 1 sixty hours ago.
				dungeons[0].lastClearedTime = FromNow(-1);
				dungeons[1].clearedCount = 1;
				dungeons[1].lastClearedTime = FromNow(-60);
				me.save.worldMapDungeonData = JsonWriter.Serialize(dungeons);
				// Stage 600 passes the 500 that the infinity dungeon needs, and its daily timer
				// ends 5.5 hours from now.
				me.save.userSaveData.realMaxStageLevel = 600;
				me.save.userSaveData.dailyInfinityDungeonDate = FromNow(5.5);
			},
			WorldMap + "show RemainProgressItem[0]\nshow RemainProgressItem[1]\nshow RemainProgressItem[2]\nshow DungeonRemainProgressItem\n");
		string shown = runs[1].Out.Substring(runs[1].Out.IndexOf("> show RemainProgressItem[0]"));

		Assert.DoesNotContain("remainTime", runs[0].Out);                      // nothing cleared, and the infinity dungeon opens at stage 500
		// Dungeon 0 shows 2 days left and dungeon 1 shows 11 hours, slot 2 prints nothing, and the
		// infinity dungeon shows 5 hours.
		Assert.Contains("> show RemainProgressItem[0]\nremainTime: 2일\n> show RemainProgressItem[1]\nremainTime: 11시\n> show RemainProgressItem[2]\n> show DungeonRemainProgressItem\nremainTime: 5시", shown.Replace("\r", ""));
		Assert.Empty(runs[1].Exceptions);
	}
}
