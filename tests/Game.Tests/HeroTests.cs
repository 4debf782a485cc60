using System;
using System.Collections.Generic;
using GameServer;
using Sysanex;
using Xunit;

// The hero screens, each job run from the start in Play on an account its own server stand-in was prepared with.
public class HeroTests
{
	/// <summary>
	/// Opens the hero screen from the main menu and waits a second so the next call finds it shown.
	/// </summary>
	const string Hero = "call MainMenu.OnClick_Hero\nwait 1\n";
	/// <summary>
	/// Closes the topmost message box; the scripts use it after each refusal box so the next call
	/// reaches the screen beneath.
	/// </summary>
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	// the server hands a mail on at the first CheckConnect after the start (every 30 seconds)
	internal const string GetMail = "wait 30\ncall AlramIcon[0].OnClick_Icon\nwait 1\ncall MailBoxItem[0].OnClick_Get\nwait 1\n" + Close;

	// A new account on main server 4 made on the server stand-in before the first start (the saved assets, stage, mails or guild
	// that `prepare` gives it); `between` may change it again before a second run on the same data path.
	internal static List<PlayRun> RunPrepared(Action<Server, Account> prepare, string first, Action<Account> between = null, string second = null)
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// The port makes the device id differ between tests; the same string goes to Play as
			// GAME_DEVICE_ID, which ties each run to the account created here.
			string device = "prepared-" + port;
			// `prepare` runs before any Play process starts, so whatever it writes is already on
			// the account at the first start.
			prepare(server, server.State.CreateAccount(4, 0, 0, device, null));
			Dictionary<string, string> env = new Dictionary<string, string> { { "GAME_DEVICE_ID", device } };
			// One data path serves both runs, so the second starts with the PlayerPrefs the first
			// left behind.
			string data = PlayRun.NewDataPath();
			// Every script is prefixed with Boot, so each run starts at the main menu of the
			// prepared account.
			List<PlayRun> runs = new List<PlayRun> { PlayRun.Run(PlayRun.Boot + first, data, port, env) };
			// Without a second script the list holds one run, and `between` is not called even if
			// given.
			if (second != null)
			{
				// Takes accounts[0] as the prepared account; `between` may be null and is then
				// skipped.
				between?.Invoke(server.State.accounts[0]);
				runs.Add(PlayRun.Run(PlayRun.Boot + second, data, port, env));
			}
			return runs;
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// Overwrites each listed asset by its enum index and leaves the rest as they are; if one asset
	/// is listed twice, the later amount wins.
	/// </summary>
	internal static void SetAssets(Account account, params (eAssetType asset, long amount)[] assets)
	{
		foreach ((eAssetType asset, long amount) in assets)
			account.save.userSaveData.asset[(int)asset] = amount;
	}

	/// <summary>
	/// Puts every listed item into a single mail; the game only receives it when a script runs
	/// GetMail.
	/// </summary>
	internal static void MailItems(Server server, Account account, params (eItemID id, eItemQuality quality, long amount)[] items)
	{
		MailInfoClass mail = new MailInfoClass { title = "items", remainTime = string.Empty };
		foreach ((eItemID id, eItemQuality quality, long amount) in items)
		{
			// one item goes without an amount, as the store's random boxes mail it
			AssetInfoClass asset = new AssetInfoClass { assetType = eAssetType.Item, itemID = id, itemQuility = quality };
			// An amount of 1 leaves the field unset, so `(Essence, S, 1)` is mailed without an
			// amount and `(Essence, S, 10)` carries 10.
			if (amount != 1)
				asset.amount = amount;
			mail.assetList.Add(asset);
		}
		server.State.AddMail(account.userNo, mail);
	}

	/// <summary>
	/// Failures in the game's output start a line with "! ", so a run counts as clean only if no
	/// such line appears and no exception line was logged.
	/// </summary>
	static void AssertClean(PlayRun run)
	{
		Assert.Empty(run.Exceptions);
		Assert.DoesNotContain("\n! ", run.Out);
	}

	[Fact]
	public void HeroInfoReinforcesPromotesMaximisesAndResetsForTheirCost()
	{
		// Levels go 1 + 1 + 10 = 12. The rebirth points drop from 300 to 75, so +11 cost 225, the
		// same amount the reset returns. Jewels drop from 2,000 by 1,800 to 200.
		PlayRun run = RunPrepared((server, account) =>
		{
			SetAssets(account, (eAssetType.Silver, 3000), (eAssetType.Gold, 20000), (eAssetType.Jewel, 2000), (eAssetType.RebirthPoint, 300));
			MailItems(server, account, (eItemID.Essence, eItemQuality.S, 10), (eItemID.DragonHeart, eItemQuality.C, 4));
		}, GetMail + Hero + "call HeroItem[0].OnClick_Button1\ncall HeroItem[0].OnClick_Button2\ncall HeroItem[0].OnClick_Button3\nshow HeroItem[0]\n"
			+ "call HeroItem[0].OnClick_Item\ncall HeroItem[0].OnClick_Item\nwait 1\ncall HeroInfoUI.OnClick_Reinforce1\ncall HeroInfoUI.OnClick_Reinforce10\nshow HeroInfoUI\n"
			+ "call HeroInfoUI.OnClick_Reinforce100\nwait 1\nshow NotEnoughAssetConfirm\n" + Close
			+ "call HeroInfoUI.OnClick_Promotion\nwait 1\ncall HeroPromotion.OnClick_Promotion\nwait 2\nshow HeroPromotionProgress\ncall HeroPromotionProgress.OnClick_Confirm\nwait 1\n"
			+ "show HeroPromotion\ncall HeroPromotion.OnClick_Promotion\nwait 1\nshow NotEnoughItemConfirm\n" + Close + "call HeroPromotion.OnClick_Close\nwait 1\n"
			+ "call HeroInfoUI.OnClick_MaxStat\nwait 1\ncall HeroMaxStat.OnClick_MaxStat\nwait 1\nshow AssetUI\n"
			+ "call HeroInfoUI.OnClick_Reset\nwait 1\nshow HeroReset\ncall HeroReset.OnClick_Reset\nwait 1\nshow HeroInfoUI\n")[0];

		Assert.Contains("level: Lv.12", run.Out);                     // +1 and +10 for 3,000 silver; +100 is refused
		Assert.Contains("reinforce: +11", run.Out);
		Assert.Contains("statValue: 191", run.Out);
		Assert.Contains("needAmountLabel: 33,105", run.Out);          // +100 reinforce needs more than the 75 rebirth points left
		Assert.Contains("haveAmountLabel: 75", run.Out);
		Assert.Contains("result: 2 등급으로 승급했습니다.", run.Out);
		Assert.Contains("grade: 등급: 2 > 3", run.Out);
		// After the first promotion succeeds, the second is refused with the not-enough-item box.
		Assert.Contains("essenceAmount: 5/10", run.Out);
		Assert.Contains("message: 필요한 아이템이 부족합니다.", run.Out);
		Assert.Contains("defaultAsset/amount: 200", run.Out);         // 1,800 jewels for the max stat
		Assert.Contains("honorAmount: 225", run.Out);                 // the rebirth points of +11 come back
		Assert.Contains("reinforceAmount: 2\nreinforceAmount (1): 184", run.Out);
		AssertClean(run);
	}

	[Fact]
	public void LevelPowerUpBuysItsMaterialsAndAutoLevelUpLevelsHeroesWithSilver()
	{
		// Builds 15 purchases, five for each of the three materials, each opened from its plus
		// button on the power-up screen.
		string buy = "";
		for (int material = 1; material <= 3; material++)
			for (int i = 0; i < 5; i++)
				buy += "call HeroLevelPowerUp.OnClick_PlusMaterial" + material + "\nwait 1\ncall ItemShop.OnClick_Purchase\nwait 1\n";
		PlayRun run = RunPrepared((server, account) => SetAssets(account, (eAssetType.Gold, 20000), (eAssetType.HonorPoint, 1000), (eAssetType.Jewel, 50), (eAssetType.Silver, 3000)),
			Hero + "call HeroUI.OnClick_LevelPowerUp\nwait 1\ncall HeroLevelPowerUp.OnClick_Upgrade\nwait 1\nshow NotEnoughItemConfirm\n" + Close + buy
			+ "show HeroLevelPowerUp\ncall HeroLevelPowerUp.OnClick_Upgrade\nwait 1\nshow HeroLevelPowerUp\n" + Close
			+ "call HeroUI.OnClick_AutoLevelUp\nwait 1\ncall AutoLevelUp.OnClick_Plus\ncall AutoLevelUp.OnClick_Plus\ncall AutoLevelUp.OnClick_Start\nwait 1\nshow NotEnoughAssetConfirm\n" + Close
			+ "call AutoLevelUp.OnClick_Minus\nshow AutoLevelUp\ncall AutoLevelUp.OnClick_Start\nwait 60\nshow HeroItem[0]\nshow AssetUI\n")[0];

		Assert.Contains("needAmountLabel: 89", run.Out);              // 89 of each material for Lv. 2
		Assert.Contains("item/count: 100", run.Out);                  // 5 × 20 bought for gold
		Assert.Contains("level: Lv. 2\r\n+230%", run.Out);
		// 100 bought less the 89 used for Lv. 2 leaves 11 of each material.
		Assert.Contains("item/count: 11", run.Out);
		Assert.Contains("amount: 178", run.Out);                      // the honor points for Lv. 3
		// Two Plus taps reach the 3 hours that the 50 jewels cannot pay; one Minus then lets Start
		// go through.
		Assert.Contains("needAmountLabel: 60", run.Out);              // 3 hours of auto level-up for 50 jewels
		Assert.Contains("assetAmount: 40", run.Out);
		Assert.Contains("defaultAsset/amount: 10", run.Out);
		// Only the output after the last `show HeroItem[0]` is searched, so the Lv.1 shown earlier
		// is not counted; the "\n" keeps Lv.10 to Lv.19 from matching.
		Assert.DoesNotContain("level: Lv.1\n", run.Out.Substring(run.Out.LastIndexOf("show HeroItem[0]")));
		AssertClean(run);

		// from Lv. 10 on the level-up power takes the next tier (10 ^ 1.4)
		run = RunPrepared((server, account) => account.save.userSaveData.levelUpPower = 10, Hero + "call HeroUI.OnClick_LevelPowerUp\nwait 1\nshow HeroLevelPowerUp\n")[0];
		Assert.Contains("level: Lv. 10\r\n+2512%", run.Out);
	}

	[Fact]
	public void SkillsLevelUpByOneAndTenForGoldAndShowTheirInfo()
	{
		// Skill 0 goes up by 1 and then by 10 for 5,670 of the 10,000 gold, leaving 4,330; skill 2
		// goes up by 1 once.
		PlayRun run = RunPrepared((server, account) => SetAssets(account, (eAssetType.Gold, 10000)),
			Hero + "call HeroItem[0].OnClick_MoreInfo\nwait 1\ncall HeroInfoSkillList.OnClick_Skill 0\nwait 1\ncall SkillInfo.OnClick_LevelUp1\ncall SkillInfo.OnClick_LevelUp10\n"
			+ "call SkillInfo.OnClick_LevelUpInfo\nshow SkillInfo\ncall SkillInfo.OnClick_LevelUp10\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + Close
			+ "call HeroInfoSkillList.OnClick_Skill 2\nwait 1\ncall SkillInfo.OnClick_LevelUp1\n" + Close + "show HeroInfoSkillList\n"
			+ "call HeroInfoUI.OnClick_Close\nwait 1\ncall HeroUI.OnClick_AllHeroList\nwait 2\ncall SkillItem[0].OnClick_Item\nwait 1\nshow ToolTip\n")[0];

		Assert.Contains("title: 강타 Lv.12", run.Out);
		Assert.Contains("needAmountLabel: 16,569", run.Out);          // +10 more needs more than the 4,330 gold left
		Assert.Contains("haveAmountLabel: 4,330", run.Out);
		// The skill list reads 12 for skill 0, 1 for the untouched skill 1 and 2 for skill 2.
		Assert.Contains("level: Lv.12\nlevel (1): Lv.1\nlevel (2): Lv.2", run.Out);
		Assert.Contains("windowTitle: 강타", run.Out);
		Assert.Contains("레벨: 12 레벨", run.Out);
		AssertClean(run);
	}

	[Fact]
	public void AllHeroesListShowsTabsWeaponAndArmorAndSellsAHeroForJewels()
	{
		// 1,600 jewels less the 1,500 hero price leaves 100. The next purchase is left at its
		// question box and cancelled.
		PlayRun run = RunPrepared((server, account) => SetAssets(account, (eAssetType.Jewel, 1600)),
			Hero + "call HeroUI.OnClick_AllHeroList\nwait 2\ncall AllHeroList.OnClick_Tab3\nwait 1\ncall AllHeroItem[5].OnClick_Item\nwait 1\nshow AllHeroList\n"
			+ "call AllHeroList.OnClick_Weapon\nwait 1\nshow ToolTip\ncall AllHeroList.OnClick_Armor3\nwait 1\nshow ToolTip\n"
			+ "call AllHeroList.OnClick_Purchase\nwait 1\ncall NeedAssetQuestion.OnClick_Purchase\nwait 1\nshow Toast\n"
			+ "call AllHeroList.OnClick_Tab1\ncall AllHeroItem[6].OnClick_Item\nwait 1\ncall AllHeroList.OnClick_Purchase\nwait 1\nshow NeedAssetQuestion\n"
			+ "call MessageBoxManager.OnClick_Cancel\nwait 1\ncall AllHeroList.Close\nwait 1\nshow HeroUI\n")[0];

		Assert.Contains("heroName: 테스 - 딜러 전사", run.Out);
		Assert.Contains("purchaseAmount: 1500", run.Out);
		Assert.Contains("text: 도검", run.Out);
		Assert.Contains("text: 사슬 계열 방어구", run.Out);
		Assert.Contains("normalLabel: 영웅을 구매했습니다.", run.Out);
		Assert.Contains("needAmountLabel: 200", run.Out);             // the next hero costs 200 and 100 jewels are left
		Assert.Contains("haveAmountLabel: 100", run.Out);
		Assert.Contains("title: 테스 - 딜러 전사", run.Out);          // the bought hero joins the hero list
		AssertClean(run);
	}

	[Fact]
	public void FormationNeedsOneHeroAndTheAppliedTeamIsSaved()
	{
		// Both runs open team management the same way, so the second run shows the formation the
		// first one saved.
		const string Team = Hero + "call HeroUI.OnClick_TeamManagement\nwait 1\n";
		// Nothing is prepared. The first Apply follows the taps on positions 1, 3, 4 and 5 and is
		// refused. Two heroes are then placed on positions 0 and 8 and applied.
		List<PlayRun> runs = RunPrepared((server, account) => { },
			Team + "show Position\ncall PositionItem[1].OnClick_JobInfo\nwait 1\nshow ToolTip\ncall TeamManagementItem[1].OnClick_JobInfo\nwait 1\nshow ToolTip\n"
			+ "call PositionItem[1].OnClick_Item\ncall PositionItem[3].OnClick_Item\ncall PositionItem[4].OnClick_Item\ncall PositionItem[5].OnClick_Item\n"
			+ "call TeamManagementUI.OnClick_Apply\nwait 1\nshow Toast\n"
			+ "call TeamManagementItem[2].OnClick_Item\ncall PositionItem[0].OnClick_Item\ncall TeamManagementItem[0].OnClick_Item\ncall PositionItem[8].OnClick_Item\n"
			+ "show HeroUI\ncall TeamManagementUI.OnClick_Apply\nwait 1\nshow Toast\n",
			null, Team + "show Position\nshow HeroUI\ncall TeamManagementUI.OnClick_Close\nwait 1\n");

		Assert.Contains("positionItem (1)/level: Lv.1", runs[0].Out);
		Assert.Contains("text: 나이트", runs[0].Out);
		Assert.Contains("text: 흑마법사", runs[0].Out);
		Assert.Contains("normalLabel: 한 명이상 배치를 해야합니다.", runs[0].Out);
		Assert.Contains("battlePower: * 팀 전투력: 109", runs[0].Out);
		Assert.Contains("normalLabel: 팀 편성이 적용되었습니다.", runs[0].Out);
		// The ">" of the next prompt right after position 8 shows that no other position lists a
		// hero in the reloaded formation.
		Assert.Contains("positionItem/level: Lv.1\npositionItem (8)/level: Lv.1\n>", runs[1].Out);
		Assert.Contains("battlePower: * 팀 전투력: 109", runs[1].Out);
		AssertClean(runs[0]);
		AssertClean(runs[1]);
	}

	[Fact]
	public void RepresentativeHeroIsChangedThroughTheServerFromTheGuildHome()
	{
		// Captured so the assertions can read the account after the run.
		Account me = null;
		PlayRun run = RunPrepared((server, account) =>
		{
			me = account;
			// Stage 150 is saved, and the account becomes the master and only member of a new
			// guild on main server 4.
			account.save.userSaveData.realMaxStageLevel = 150;
			Guild guild = server.State.CreateGuild();
			guild.mainServer = 4;
			guild.name = "Heroes";
			guild.masterNo = account.userNo;
			guild.members.Add(account.userNo);
			// The guild lists the account and the account points back at the guild.
			account.guildNo = guild.no;
		}, "call WorldMapUI.OnClick_GuildList\nwait 3\ncall GuildMenuMain.OnClick_ChangeRepresentationHero\nwait 1\n"
			+ "call GuildMenuMain.OnClick_ChangeRepresentationHero\nwait 1\nshow ChangeRepresentationHero\ncall ChangeRepresentationHeroItem[2].OnClick_Select\nwait 2\n")[0];

		Assert.Contains("title: 내 대표 영웅 설정", run.Out);
		// Splitting on the label gives one more piece than it has matches, hence the minus one.
		Assert.Equal(4, run.Out.Split("selectLabel: 선택").Length - 1);  // the four heroes placed, once though tapped twice
		// Item 2 of the list is picked; the server saves it as Windlasher at position E.
		Assert.Equal((int)eUnitID.Windlasher, me.save.userSaveData.representationHeroID);
		Assert.Equal((int)eUnitPosition.E, me.save.userSaveData.representationHeroIndex);
		AssertClean(run);
	}

	[Fact]
	public void RebirthTradesStagesAndLevelsForRebirthPointsAndDoubleCostsJewels()
	{
		// Opens the rebirth box from the hero screen and prints it; both runs use it.
		const string Rebirth = "call HeroUI.OnClick_Rebirth\nwait 1\nshow RebirthConfirm\n";
		// First run: 3 jewels are too few for the double rebirth at 5, so the single one gives 103
		// points and the hero returns to Lv.1. Between the runs the stage is raised to 40 and the
		// jewels to 10.
		List<PlayRun> runs = RunPrepared((server, account) =>
		{
			SetAssets(account, (eAssetType.Silver, 20000), (eAssetType.Jewel, 3));
			account.save.userSaveData.maxStageLevel = 35;
		}, Hero + "call HeroItem[0].OnClick_Button2\nshow HeroItem[0]\n" + Rebirth + "call RebirthConfirm.OnClick_DoubleRebirth\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + "call RebirthConfirm.OnClick_Rebirth\nwait 1\nshow Toast\n"
			+ "call HeroItem[0].OnClick_MoreInfo\nwait 1\nshow HeroInfoUI\n",
			account =>
			{
				account.save.userSaveData.maxStageLevel = 40;
				account.save.userSaveData.asset[(int)eAssetType.Jewel] = 10;
			}, Hero + Rebirth + "call RebirthConfirm.OnClick_DoubleRebirth\nwait 1\nshow Toast\nshow AssetUI\n");

		// Button2 raised the first hero to Lv.11 before the rebirth.
		Assert.Contains("level: Lv.11", runs[0].Out);
		Assert.Contains("assetAmount: 103", runs[0].Out);             // stage 35: 35^1.3 + 1
		Assert.Contains("needAmountLabel: 5", runs[0].Out);
		Assert.Contains("haveAmountLabel: 3", runs[0].Out);
		Assert.Contains("normalLabel: 환생 포인트 103점을 획득했습니다", runs[0].Out);
		// Searches only the output after the last `show HeroInfoUI`, where the hero is back at
		// Lv.1.
		Assert.Contains("level: Lv.1\n", runs[0].Out.Substring(runs[0].Out.LastIndexOf("show HeroInfoUI")));
		Assert.Contains("assetAmount: 122", runs[1].Out);             // stage 40, twice for 5 jewels
		Assert.Contains("normalLabel: 환생 포인트 244점을 획득했습니다", runs[1].Out);
		// 10 jewels less the 5 paid for the double rebirth.
		Assert.Contains("defaultAsset/amount: 5", runs[1].Out);
		AssertClean(runs[0]);
		AssertClean(runs[1]);
	}
}
