/*
 * Drives quests, missions, achievements, alarms, attendance and mail through PlayRun scripts and
 * checks the labels they print. Coupon rewards come either from a GAME_SERVER_COUPONS setting
 * passed in the run's dictionary or from server.State.AddCoupon. RunPrepared lets a first run
 * create the account, hands that account to a callback that edits it on the server, and then runs
 * the real script with the same data path. The tests with their own server stop it in finally.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameServer;
using Sysanex;
using Xunit;

// Quests, missions, achievements, daily quests, alarms, attendance and mail, each run from the start in Play.
public class QuestMailTests
{
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	/// <summary>
	/// AlramIcon[0] is the mail alarm icon; the box is dumped right after it opens.
	/// </summary>
	const string MailBox = "call AlramIcon[0].OnClick_Icon\nwait 1\nshow MailBox\n";
	// the operator's coupon GIFT01 (type 1: 5,000 jewels and three S weapons by mail), typed in the settings
	const string Coupon = "call UIManager.OnClick_Setting\nwait 1\ncall Setting.OnClick_Coupon\nwait 1\ninput SettingCoupon.coupon GIFT01\ncall SettingCoupon.OnClick_Ok\nwait 2\n"
		+ "call MessageBoxManager.OnClick_Confirm\nwait 1\n" + Close + Close + MailBox + "call MailBoxItem[0].OnClick_Get\nwait 1\n" + Close;
	/// <summary>
	/// The map goes to PlayRun as settings for runs that start no server of their own here; the key
	/// names the coupon code and the value its type.
	/// </summary>
	static readonly Dictionary<string, string> Gift = new Dictionary<string, string> { { "GAME_SERVER_COUPONS", "GIFT01:1" } };

	// A first run makes the account; the test prepares it on its own server stand-in before the second run.
	static PlayRun RunPrepared(string script, System.Action<Account> prepare, Server server)
	{
		string data = PlayRun.NewDataPath();
		// The first run only boots, with no script, so the callback sees the account exactly as
		// creation left it.
		PlayRun.Run(PlayRun.Boot, data, server.Port);
		prepare(server.State.accounts[0]);
		return PlayRun.Run(PlayRun.Boot + script, data, server.Port);
	}

	[Fact]
	public void QuestsOpenLevelUpPayOutAndRunAutomatically()
	{
		// The first auto quest is tried before any quest is open, then again after LevelUp1 with
		// too little silver; store silver arrives by mail before LevelUp2 and LevelUp3 are
		// pressed.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_Quest\nwait 1\ncall QuestUI.OnClick_AutoQuestGold\nwait 1\nshow Toast\n"
			+ "call QuestItem[0].OnClick_LevelUp1\nwait 1\ncall QuestUI.OnClick_AutoQuestGold\nwait 1\nshow NotEnoughAssetConfirm\n" + Close
			+ "wait 2\nshow QuestItem[0]\ncall QuestItem[0].OnClick_GetReward\nwait 1\nshow QuestItem[0]\n"
			// 1,000 silver for 10 gold from the store, by mail
			+ "call MainMenu.OnClick_Store\nwait 1\ncall StoreUI.ShowTab GoldShop\nwait 1\ncall StoreItem[1].OnClick_Purchase\nwait 1\ncall PurchaseConfirm.OnClick_Purchase\nwait 1\n"
			+ MailBox + "call MailBoxItem[0].OnClick_Get\nwait 1\n" + Close + "call MainMenu.OnClick_Quest\nwait 1\n"
			+ "call QuestItem[0].OnClick_LevelUp2\nwait 1\nshow QuestItem[0]\ncall QuestItem[0].OnClick_HideOtherButton\ncall QuestItem[0].OnClick_HideOtherButton2\n"
			+ "call QuestItem[0].OnClick_LevelUp3\nwait 1\nshow QuestItem[0]\n"
			+ "call MissionManager.OnClick_Item\nwait 1\ncall MissionItem[0].OnClick_GetReward\nwait 1\n" + Close
			+ "call QuestUI.OnClick_AutoQuestJewel\nwait 1\nshow QuestUI\nshow AssetUI\n");

		Assert.Contains("normalLabel: 퀘스트를 먼저 오픈해주세요.", run.Out);  // auto quest before the first quest is open
		Assert.Contains("needAmountLabel: 100\n", run.Out);                      // auto quest for 100 silver: not enough yet
		Assert.Contains("touchHere: 터치 하세요", run.Out);
		Assert.Contains("level: Lv 1\n", run.Out);
		Assert.Contains("level: Lv 11\n", run.Out);
		// Cutting the output at the LevelUp3 call makes the regex see only the levels printed
		// after it.
		string max = run.Out.Substring(run.Out.IndexOf("call QuestItem[0].OnClick_LevelUp3"));
		// Multiline lets ^ and $ match on each line; if no level line follows, Value is empty and
		// int.Parse throws, failing the check.
		Assert.True(int.Parse(Regex.Match(max, @"^level: Lv (\d+)$", RegexOptions.Multiline).Groups[1].Value) > 11);   // as many levels as the silver pays for
		// LastIndexOf picks the final QuestUI dump, taken after the jewel auto quest.
		string auto = run.Out.Substring(run.Out.LastIndexOf("show QuestUI"));
		Assert.Contains("questTitle: 열쇠 만들기", auto);                         // the first quest runs by itself, the next one is offered
		Assert.Contains("defaultAsset/amount: 10\n", auto);                      // 20 jewels of the mission, 10 for the auto quest
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void MissionsCountProgressAndAchievementsPayRewards()
	{
		// GetCurrentMenu is called while the first mission is unfinished, and its name is printed
		// right after the call.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "show MissionManager\ncall MissionManager.OnClick_Item\nwait 1\ncall MainMenu.GetCurrentMenu\n"
			+ "call QuestItem[0].OnClick_LevelUp1\nwait 1\nshow MissionManager\n"
			+ "call MissionManager.OnClick_Item\nwait 1\nshow Mission\ncall MissionItem[0].OnClick_GetReward\nwait 1\nshow Toast\n" + Close + "show MissionManager\n"
			+ Coupon + "call AlramIcon[1].OnClick_Icon\nwait 1\nshow Archivement\n" + Close
			+ "call MainMenu.OnClick_Hero\nwait 1\ncall HeroUI.OnClick_AllHeroList\nwait 1\ncall AllHeroList.OnClick_Purchase\nwait 1\ncall NeedAssetQuestion.OnClick_Purchase\nwait 1\n" + Close
			+ "call AlramIcon[1].OnClick_Icon\nwait 1\nshow ArchivementItem[8]\ncall ArchivementItem[8].OnClick_GetReward\nwait 1\nshow Toast\nshow ArchivementItem[8]\n"
			+ "call ArchivementItem[8].OnClick_RewardInfo\nwait 1\nshow ToolTip\n" + Close + "show AssetUI\n", null, 0, Gift);

		Assert.Contains("> call MainMenu.GetCurrentMenu\nQuest\n", run.Out);      // the mission not done yet: its menu
		Assert.Contains("title: [완료] 퀘스트 오픈하기", run.Out);             // opening the first quest completes the first mission
		Assert.Contains("grid/MissionItem(Clone)/reward/assetAmountLabel: 20", run.Out);
		Assert.Contains("centerLabel: 보상을 받았습니다.", run.Out);
		Assert.Contains("title: 퀘스트 자동 실행 설정하기", run.Out);
		// The joined newline requires the title and the 0/1 count to be adjacent lines of the same
		// achievement item.
		Assert.Contains("grid/ArchivementItem(Clone)/title: 영웅 1명 영입\ngrid/ArchivementItem(Clone)/count: 0/1", run.Out);
		Assert.Contains("count: 1/1", run.Out);                                 // a hero bought
		Assert.Contains("centerLabel: 업적 보상을 받았습니다.", run.Out);
		Assert.Contains("title: 영웅 2명 영입\ncount: 1/2", run.Out);           // the next step of the achievement
		// This text comes from the RewardInfo tooltip of achievement 8.
		Assert.Contains("text: 보석 20개", run.Out);
		Assert.Contains("defaultAsset/amount: 4a", run.Out);                   // 20 + 5,000 + 10 - 200 jewels
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void NeedAssetQuestionAsksBeforeSpending()
	{
		// The list change costs 200 jewels; with none held, PurchaseAsset only opens a message,
		// and the coupon then gives 5,000, so after paying 200 the asset list shows 5,000 − 200 =
		// 4,800.
		PlayRun run = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_WorldMap\nwait 1\ncall WorldMapUI.OnClick_ChangeStageOtherUser\nwait 1\nshow NeedAssetQuestion\n"
			+ "call NeedAssetQuestion.OnClick_PurchaseAsset\nwait 1\nshow SimpleOK\ncall MessageBoxManager.OnClick_Confirm\nwait 1\n" + Close + Coupon
			+ "call WorldMapUI.OnClick_ChangeStageOtherUser\nwait 1\nshow NeedAssetQuestion\ncall NeedAssetQuestion.OnClick_Purchase\nwait 1\ncall AssetUI.OnClick_Item\nwait 1\nshow MyAssetList\n",
			null, 0, Gift);

		Assert.Contains("title: 월드맵 유저 리스트 변경", run.Out);
		Assert.Contains("needAmountLabel: 200", run.Out);
		Assert.Contains("haveAmountLabel: 0\n", run.Out);
		Assert.Contains("message: [b]보석[/b]", run.Out);
		// The second NeedAssetQuestion shows the 5,000 jewels the coupon mail added.
		Assert.Contains("haveAmountLabel: 5,000", run.Out);
		Assert.Contains("grid/AssetListItem(Clone)/realAmount: 4,800", run.Out);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AlarmsPointAtMailAchievementsAndTheDailyQuest()
	{
		Server server = Server.Start(PlayRun.FreePort());
		try
		{
			PlayRun run = RunPrepared("wait 1\nshow DailyQuestAlramUI\ncall DailyQuestAlramUI.IsShow\ncall DailyQuestAlramUI.OnClick_Item\nwait 1\ncall DailyQuestAlramUI.IsShow\n"
				+ "call AlramIcon[1].OnClick_Icon\nwait 1\nshow Archivement\n" + Close + MailBox, account =>
				{
					PlayRun.FinishMissions(account);
					// The account is marked as attended today, so the attendance screen that the
					// next test opens after a wait does not appear here.
					account.attendanceDate = State.Today();
				}, server);

			Assert.Contains("title: 길드 연구를 완료했습니다.", run.Out);
			// The first IsShow comes before the tap and the second after it, so the two printed
			// values show the state change.
			Assert.Contains("> call DailyQuestAlramUI.IsShow\nTrue\n", run.Out);
			Assert.Contains("> call DailyQuestAlramUI.IsShow\nFalse\n", run.Out);   // a tap hides it
			Assert.Contains("title: 업적", run.Out);
			Assert.Contains("info: 받은 메일이 없습니다.", run.Out);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AttendanceRewardIsMailedOnceADay()
	{
		Server server = Server.Start(PlayRun.FreePort());
		try
		{
			// Passing FinishMissions as the callback leaves attendanceDate unset, which lets the
			// attendance screen open after the 12-second wait.
			PlayRun run = RunPrepared("wait 12\nshow AttendanceUI\ncall AttendanceUI.OnClick_Item\nwait 1\nshow AttendanceReward\ncall AttendanceReward.OnClick_Get\nwait 2\n"
				+ MailBox + Close + "wait 12\ncall AttendanceUI.IsShow\n", PlayRun.FinishMissions, server);

			Assert.Contains("title: 출석 보상을 받으세요.", run.Out);
			Assert.Contains("rewardLabel: 출석 1회 보상", run.Out);
			Assert.Contains("grid/MailBoxItem(Clone)/title: 출석 1회 보상", run.Out);
			Assert.Contains("> call AttendanceUI.IsShow\nFalse\n", run.Out);     // the next connection check: attended today
			// The server records today's date once the reward is claimed, and that is what closes
			// the screen on the next check.
			Assert.Equal(State.Today(), server.State.accounts[0].attendanceDate);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void MailIsReceivedOneByOneOrAllAndFromTheServer()
	{
		Server server = Server.Start(PlayRun.FreePort());
		try
		{
			// The coupon is registered on the server here, instead of through the settings map the
			// other tests pass.
			server.State.AddCoupon("GIFT01", 1);
			string data = PlayRun.NewDataPath();
			// The coupon script is cut before its single take, so both coupon mails stay in the
			// box for the tooltip and GetAll; the staff count at the end checks what one mailed
			// item gave.
			PlayRun first = PlayRun.Run(PlayRun.Boot + Coupon.Substring(0, Coupon.IndexOf("call MailBoxItem")) + "call MailBoxAssetItem[1].OnClick_Info\nwait 1\nshow ToolTip\n"
				+ "call MailBox.OnClick_GetAll\nwait 1\nshow MailBox\nshow AssetUI\n" + Close + "call InventoryManager.GetItemCount Staff\n", data, server.Port);
			MailInfoClass mail = new MailInfoClass() { title = "server mail" };
			mail.assetList.Add(new AssetInfoClass() { assetType = eAssetType.HonorPoint, amount = 50 });
			// One mail entry carries two B-grade bows at +7, so the inventory should gain two bows
			// and each should keep the reinforcement.
			mail.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Item, itemID = eItemID.Bow, itemQuility = eItemQuality.B, amount = 2, reinforce = 7 });
			// The mail is added between runs, so the second run finds it only after its 12-second
			// wait and then opens the box.
			server.State.AddMail(server.State.accounts[0].userNo, mail);
			PlayRun second = PlayRun.Run(PlayRun.Boot + "wait 12\n" + MailBox + "call MailBoxItem[0].OnClick_Get\nwait 1\nshow MailBox\n" + Close
				+ "call MainMenu.OnClick_Inventory\nwait 1\nshow InventoryManager\n", data, server.Port);

			Assert.Contains("grid/MailBoxItem(Clone)/itemList/assetAmountLabel: 5,000", first.Out);
			Assert.Contains("text: [BD00FF]암살자의 검[-]", first.Out);
			Assert.Contains("defaultAsset/amount: 5a", first.Out);
			Assert.Contains("info: 받은 메일이 없습니다.", first.Out);                 // both coupon mails taken at once
			Assert.Contains("GetItemCount Staff\n1\n", first.Out);                  // an item mailed without an amount is one item
			Assert.Contains("grid/MailBoxItem(Clone)/title: server mail", second.Out);
			// Counting starts from the last inventory dump, so +7 lines from earlier output are
			// not counted.
			Assert.Equal(2, Regex.Matches(second.Out.Substring(second.Out.LastIndexOf("> show InventoryManager")), "reinforce: \\+7\n").Count);  // both mailed bows keep their +7
			Assert.Empty(server.State.accounts[0].mails);                            // handed on, then deleted on the server
			Assert.Empty(first.Exceptions);
			Assert.Empty(second.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}
}
