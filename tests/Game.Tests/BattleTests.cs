/*
 * Drives the game through PlayRun scripts of "call", "show", "wait" and "frames" commands, then
 * checks what the run printed, the server's saved account and the run's exceptions. Printed cuts
 * one command's output out of the echoed transcript, where each command appears as "> command".
 * RunPrepared boots once so the server creates the account, lets the test edit that account
 * directly, then boots again on the same data path so that the second run loads the edited save.
 * Each test that starts its own Server stops it in a finally block, so a failed assertion still
 * frees the port.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using GameServer;
using Sysanex;
using Xunit;

// The stage battle (units, skills, bullets, buffs, combat text), the DPS board, the auto-battle result, the prologue and the guide, tips and tooltips, each run from the start in Play.
public class BattleTests
{
	// What the nth run of that command printed (up to the next command).
	static string Printed(PlayRun run, string command, int nth = 0)
	{
		// Part 0 is everything before the first echo of the command, so the nth run's output is
		// parts[nth + 1]. For example, two runs of "show DPSUI" give three parts, and nth = 1
		// returns the third.
		string[] parts = run.Out.Split("> " + command + "\n");
		// The prepended newline lets an empty output, which is followed directly by the next "> "
		// echo, still be cut at "\n> ". When the command ran fewer than nth + 1 times, the result
		// is the empty string, so Equal(string.Empty, ...) cannot tell "printed nothing" from "not
		// run that often".
		return parts.Length > nth + 1 ? ("\n" + parts[nth + 1]).Split("\n> ")[0].TrimStart('\n') : string.Empty;
	}

	// A first run makes the account; the test prepares it on its own server stand-in and hands the second run's output back.
	static PlayRun RunPrepared(string script, Action<Account> prepare)
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			PlayRun.Run(PlayRun.Boot, data, port);
			// accounts[0] is the account the first boot just created. Editing it between the two
			// runs is what the second boot then loads.
			prepare(server.State.accounts[0]);
			// Reusing the data path makes the client resume the same account instead of creating
			// another.
			return PlayRun.Run(PlayRun.Boot + script, data, port);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void StageBattleShowsDamageClearsStagesAndSavesTheGold()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// Thirty rounds of 20 frames, each followed by a UIManager dump, so the CombatText and
			// AssetUpdateEffect regexes below can match in any one of the thirty dumps.
			string watch = string.Concat(System.Linq.Enumerable.Repeat("frames 20\nshow UIManager\n", 30));
			PlayRun run = PlayRun.Run(PlayRun.Boot + "show GameManager\n" + watch + "wait 70\nshow GameManager\n", null, port);

			// nth 0 is the dump taken straight after boot, before the battle has advanced.
			Assert.Contains("stage: STAGE 1\n", Printed(run, "show GameManager"));
			Assert.Matches(new Regex("uiEffectContainer/CombatText\\(Clone\\)/text: [1-9]"), run.Out);
			Assert.Matches(new Regex("uiEffectContainer/AssetUpdateEffect\\(Clone\\)/amount: \\+[1-9]"), run.Out);
			UserSaveDataOrgClass saved = server.State.accounts[0].save.userSaveData;
			// At least one stage was cleared, and the result reached the server's save, not only
			// the screen.
			Assert.True(saved.realMaxStageLevel >= 2);
			Assert.True(saved.asset[(int)eAssetType.Gold] > 0);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LosingEveryHeroGoesBackFourStagesAndAQuickReturnHasNoAutoBattleResult()
	{
		// lastSaveTime is set to now, so there is no time away to award. Twelve 5-second waits
		// then sample the stage while the heroes at stage 200 keep losing.
		PlayRun run = RunPrepared("show AutoBattleResult\nshow GameManager\n" + string.Concat(System.Linq.Enumerable.Repeat("wait 5\nshow GameManager\n", 12)),
			account =>
			{
				account.save.userSaveData.maxStageLevel = 200;
				account.save.userSaveData.realMaxStageLevel = 200;
				account.save.userSaveData.lastSaveTime = State.Now();
			});

		// With no time away there is no result, so the component is inactive.
		Assert.Contains("! No active component AutoBattleResult", run.Out);
		// 200 - 4 = 196 already at the first dump after boot, and a second loss gives 196 - 4 =
		// 192, which is looked for anywhere in the output.
		Assert.Contains("stage: STAGE 196\n", Printed(run, "show GameManager"));
		Assert.Contains("stage: STAGE 192\n", run.Out);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AutoBattleResultWhileAwayAddsItsStagesAndSendsItsGoldByMail()
	{
		PlayRun run = RunPrepared("show AutoBattleResult\nshow GameManager\ncall AutoBattleResult.OnClick_Get\nwait 3\ncall AlramIcon[0].OnClick_Icon\nwait 2\nshow MailBox\n",
			account =>
			{
				account.save.userSaveData.maxStageLevel = 3;
				account.save.userSaveData.realMaxStageLevel = 20;
				// Written in the "yyyy-MM-dd HH:mm:ss" form that the save keeps, with the
				// invariant culture, so the parse does not depend on the machine's locale.
				account.save.userSaveData.lastSaveTime = DateTime.Now.AddMinutes(-90).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			});

		// 90 minutes away below stage 100: a stage each 20 minutes
		string result = Printed(run, "show AutoBattleResult");
		// 90 / 20 = 4.5, and only whole stages count, so the result is +4.
		Assert.Contains("stage: 스테이지: +4", result);
		string gold = Regex.Match(result, "gold: 골드: \\+([0-9,]+)").Groups[1].Value;
		Assert.NotEqual(string.Empty, gold);
		// maxStageLevel 3 + 4 = 7 after the claim. realMaxStageLevel (20) is not what the battle
		// resumes from.
		Assert.Contains("stage: STAGE 7\n", Printed(run, "show GameManager"));
		// The gold is not added directly. The mail shows the same formatted amount, commas
		// included, that the result label showed.
		Assert.Contains("assetAmountLabel: " + gold + "\n", Printed(run, "show MailBox"));
		Assert.Empty(run.Exceptions);

		// 15 minutes away below stage 100 make no stage: no result to offer
		run = RunPrepared("show AutoBattleResult\n",
			account => account.save.userSaveData.lastSaveTime = DateTime.Now.AddMinutes(-15).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		// 15 < 20 minutes gives zero stages, and zero stages shows no result at all.
		Assert.Contains("! No active component AutoBattleResult", run.Out);
	}

	[Fact]
	public void DpsBoardCountsDamagePerHeroAndTabAndPausesClearsAndCloses()
	{
		// Opens the board, lets 20 seconds of battle pass, switches tabs, opens and hides a
		// tooltip, pauses over a 10-second wait, clears and closes. The indexed Printed calls
		// below refer to the "show DPSUI" dumps in this order.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_Hero\nwait 1\ncall HeroUI.OnClick_DPS\nwait 20\nshow DPSUI\n"
			+ "call DPSUI.OnClick_Tab TabItem[1]\nwait 1\nshow DPSUI\ncall DPSUI.OnClick_Tab TabItem[0]\nwait 1\n"
			+ "call DPSItem[0].OnClick_ToolTip2\nwait 1\nshow ToolTip\ncall ToolTip.OnClick_Hide\nshow ToolTip\n"
			+ "call DPSUI.OnClick_Pause\nshow Toast\nshow DPSUI\nwait 10\nshow DPSUI\ncall DPSUI.OnClick_Pause\n"
			+ "call DPSUI.OnClick_Clear\nwait 1\nshow DPSUI\ncall DPSUI.OnClick_Close\nwait 1\nshow HeroUI\n");

		// A total-damage label whose first digit is 1 to 9, meaning damage was counted.
		Regex dealt = new Regex("damage: 총 데미지: [1-9]");
		Assert.Matches(dealt, Printed(run, "show DPSUI"));
		// Dump 1 is taken on tab 1, which shows no damage.
		Assert.DoesNotMatch(dealt, Printed(run, "show DPSUI", 1));
		Assert.Contains("text: 마법 데미지", Printed(run, "show ToolTip"));
		// After OnClick_Hide, the tooltip prints nothing.
		Assert.Equal(string.Empty, Printed(run, "show ToolTip", 1));
		Assert.Contains("DPS 보기가 비활성화 되었습니다.", Printed(run, "show Toast"));
		// Dumps 2 and 3 surround the 10-second wait while paused. Identical output means nothing
		// was counted during the pause.
		Assert.Equal(Printed(run, "show DPSUI", 2), Printed(run, "show DPSUI", 3));
		// Dump 4 follows OnClick_Clear, so the total is back to no damage.
		Assert.DoesNotMatch(dealt, Printed(run, "show DPSUI", 4));
		Assert.Contains("+1 레벨업", Printed(run, "show HeroUI"));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void NewPlayerSkipsThePrologueAndIsGuidedLineByLine()
	{
		string tap = "call GuideManager.OnClick_Guide\nwait 1\n";
		// Two single taps with a dump after each, then 14 more taps, for 16 in all before the last
		// dump.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "show Prologue\nshow GameManager\nshow GuideManager\n" + tap + "show GuideManager\n" + tap + "show GuideManager\n"
			+ string.Concat(System.Linq.Enumerable.Repeat(tap, 14)) + "show GuideManager\n");

		// An empty dump means the prologue component never became active for a new player.
		Assert.Equal(string.Empty, Printed(run, "show Prologue"));
		Assert.Contains("stage: STAGE 1\n", Printed(run, "show GameManager"));
		Assert.Contains("게임에 접속한걸 환영해.", Printed(run, "show GuideManager"));
		// the first tap only finishes the typing, the second goes on; the welcome and the quest opening take 8 lines
		Assert.Contains("게임에 접속한걸 환영해.", Printed(run, "show GuideManager", 1));
		Assert.Contains("초보자 미션[-]을 단계별로 완료하는게 좋아.", Printed(run, "show GuideManager", 2));
		// 16 taps at two per line cover all 8 lines, so the guide has closed and prints nothing.
		Assert.Equal(string.Empty, Printed(run, "show GuideManager", 3));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void TipsTurnOverAndOpenTheirDetailPages()
	{
		PlayRun run = PlayRun.Run(PlayRun.Boot + "show TipMassageManager\ncall TipMassageManager.OnClick_Item\nwait 1\nshow TipDetailInfo\n"
			+ "call TipDetailInfo.OnClick_Next\nshow TipDetailInfo\ncall TipDetailInfo.OnClick_Prev\nshow TipDetailInfo\n"
			+ "call MessageBoxManager.OnClick_Close\nwait 20\nshow TipMassageManager\n");

		// Strips the label prefix to keep only the tip text, which is compared against the later
		// dumps.
		string tip = Printed(run, "show TipMassageManager").Replace("message: ", string.Empty).Trim();
		Assert.NotEqual(string.Empty, tip);
		Assert.StartsWith("message: " + tip, Printed(run, "show TipDetailInfo"));
		// OnClick_Next turns to a page without the opening tip.
		Assert.DoesNotContain(tip, Printed(run, "show TipDetailInfo", 1));
		// OnClick_Prev returns to exactly the first page's output.
		Assert.Equal(Printed(run, "show TipDetailInfo"), Printed(run, "show TipDetailInfo", 2));
		// After closing the box and waiting 20 seconds, the ticker shows a different tip.
		Assert.DoesNotContain(tip, Printed(run, "show TipMassageManager", 1));
		Assert.Empty(run.Exceptions);
	}
}
