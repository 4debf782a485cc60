/*
 * Drives the game through scripted Play runs and checks the printed UI text for store purchases in
 * in-game currency, a declined real-money purchase, a random box, the special market, asset gain
 * and spend effects, buffs and potions. Each script joins the command constants below with
 * test-specific steps, always behind PlayRun.Boot. The steps are call, wait, show and frames
 * lines. Tests that need a seeded account go through RunPrepared. It plays twice on one data path
 * and one local Server, and edits the account in the Server's state between the two runs.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameServer;
using Sysanex;
using Xunit;

// The store, assets, billing, random boxes, the special market, potions and buffs, each run from the start in Play.
public class StoreTests
{
	const string Store = "call MainMenu.OnClick_Store\nwait 1\n";
	/// <summary>
	/// Buy shows PurchaseConfirm before pressing its purchase button, which is where the "content:
	/// … 을 구입할까요?" lines asserted below are printed.
	/// </summary>
	const string Buy = "wait 1\nshow PurchaseConfirm\ncall PurchaseConfirm.OnClick_Purchase\nwait 1\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	const string MailBox = "call AlramIcon[0].OnClick_Icon\nwait 1\nshow MailBox\n";
	/// <summary>
	/// The special market is reached through the world map; the random box test reuses this text
	/// without its final show line.
	/// </summary>
	const string SpecialMarket = "call MainMenu.OnClick_WorldMap\nwait 1\ncall WorldMapUI.OnClick_OpenSpecialMarket\nwait 1\nshow SpecialMarket\n";

	// A first run makes the account (and may look around); the test prepares the account on its own server stand-in
	// and gives the second run's script.
	static PlayRun RunPrepared(string first, System.Func<Account, PlayRun, string> prepare)
	{
		// Each call gets a fresh free port and data path. Both runs share them, so the second run
		// reads the save the first one left and talks to the same Server whose state prepare
		// edited.
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			PlayRun look = PlayRun.Run(PlayRun.Boot + first, data, port);
			// prepare receives the first account the Server holds and the first run's output. Its
			// edits land in server memory before the second run starts, and it returns the second
			// script without Boot, which is added here.
			string second = prepare(server.State.accounts[0], look);
			return PlayRun.Run(PlayRun.Boot + second, data, port);
		}
		finally
		{
			// In finally, so the Server stops even when a run or prepare throws.
			server.Stop();
		}
	}

	[Fact]
	public void StoreSellsForInGameCurrencyAndTellsWhatIsMissing()
	{
		// Buys default-tab item 1, then GoldShop item 1, then GoldShop item 0, which the account
		// cannot pay for, so NotEnoughAssetConfirm opens. Its asset button shows a tooltip and its
		// purchase-asset button a SimpleOK; the three Close steps dismiss them before the asset
		// list is checked.
		PlayRun run = PlayRun.Run(PlayRun.Boot + Store + "call StoreItem[1].OnClick_Purchase\n" + Buy + "show StoreUI\n"
			+ "call StoreUI.ShowTab GoldShop\nwait 1\ncall StoreItem[1].OnClick_Purchase\n" + Buy
			+ "call StoreItem[0].OnClick_Purchase\n" + Buy + "show NotEnoughAssetConfirm\ncall NotEnoughAssetConfirm.OnClick_Asset1\nwait 1\nshow ToolTip\n"
			+ "call NotEnoughAssetConfirm.OnClick_PurchaseAsset\nwait 1\nshow SimpleOK\n" + Close + Close + Close
			+ "call AssetItem[1].OnClick_Info\nwait 1\nshow ToolTip\ncall AssetUI.OnClick_Item\nwait 1\nshow MyAssetList\ncall AssetListItem[6].OnClick_Plus\nwait 1\nshow SimpleOK\n" + Close + Close
			+ MailBox);

		Assert.Contains("content: 골드 100개을 구입할까요?", run.Out);
		// The pattern also accepts 29 because a minute may pass between the purchase and the
		// listing being printed.
		Assert.Matches(@"grid/StoreItem\(Clone\)/price: (30|29)분", run.Out);   // the free gold waits 30 minutes for the next time
		Assert.Contains("content: 실버 1,000개을 구입할까요?", run.Out);
		Assert.Contains("needAmountLabel: 10,000", run.Out);               // 100 stage jumps cost 10,000 gold
		Assert.Contains("message: 필요한 재화가 부족합니다.", run.Out);
		Assert.Contains("text: 골드", run.Out);
		Assert.Contains("message: [b]골드[/b]", run.Out);
		Assert.Contains("grid/AssetListItem(Clone)/title: 명예 점수", run.Out);
		Assert.Contains("message: [b]명예 점수[/b]", run.Out);
		Assert.Contains("grid/MailBoxItem(Clone)/title: 골드 100개", run.Out);
		Assert.Contains("grid/MailBoxItem(Clone)/title: 실버 1,000개", run.Out);
		// Sliced from the mailbox's own show line, so only mail titles are checked: the unpaid
		// stage jump must not have been mailed.
		Assert.DoesNotContain("+100 스테이지 점프", run.Out.Substring(run.Out.IndexOf("show MailBox")));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void RealMoneyPurchaseIsDeclinedAndGivesNothing()
	{
		// CashShop item 5 goes through the platform purchase flow, which declines payment. The
		// confirm is shown again afterwards to check that it still offers the same product.
		PlayRun run = PlayRun.Run(PlayRun.Boot + Store + "call StoreUI.ShowTab CashShop\nwait 1\nshow StoreUI\ncall StoreItem[5].OnClick_Purchase\n" + Buy
			+ "show PurchaseConfirm\nshow AssetUI\n" + Close + MailBox);

		Assert.Contains("grid/StoreItem(Clone)/title: 보석 100개+20개", run.Out);
		// The failure reason is read from the error stream, not from Out.
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.DefaultCompany.Game.jewel1', PurchaseFailureReason: PaymentDeclined", run.Err);
		Assert.Contains("content: 보석 100개+20개을 구입할까요?", run.Out.Substring(run.Out.LastIndexOf("show PurchaseConfirm")));
		// Nothing is granted: the default asset amount stays 0 and the mailbox reports no mail.
		Assert.Contains("defaultAsset/amount: 0\n", run.Out);
		Assert.Contains("info: 받은 메일이 없습니다.", run.Out);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void RandomBoxOpensIntoAMailedItemAndTheSpecialMarketSellsTodaysGoods()
	{
		string title = null;
		PlayRun run = RunPrepared(SpecialMarket, (account, look) =>
		{
			// today's goods: buy the first one not sold for real money
			MatchCollection prices = Regex.Matches(look.Out, @"^price(?: \((\d)\))?: ([^\n$]+)$", RegexOptions.Multiline);
			System.Text.RegularExpressions.Match price = prices[0];
			// No suffix means the unsuffixed object, slot 0. For "price (2): …" the slot is 2, and
			// the title is then read from "itemTitle (2)".
			int slot = price.Groups[1].Success ? int.Parse(price.Groups[1].Value) : 0;
			title = Regex.Match(look.Out, "^itemTitle" + (slot == 0 ? "" : @" \(" + slot + @"\)") + ": (.+)$", RegexOptions.Multiline).Groups[1].Value;
			// Ample jewels and gold so that both the random box and the chosen market good can be
			// paid for in the second run.
			account.save.userSaveData.asset[(int)eAssetType.Jewel] = 100000;
			account.save.userSaveData.asset[(int)eAssetType.Gold] = 10000000;
			// JewelShop item 3 opens a random box whose Get button sends the item by mail. The
			// market purchase then uses the slot found above.
			return Store + "call StoreUI.ShowTab JewelShop\nwait 1\ncall StoreItem[3].OnClick_Purchase\n" + Buy + "show RandomBoxOpen\ncall RandomBoxOpen.OnClick_Get\nwait 1\n"
			+ SpecialMarket.Replace("show SpecialMarket\n", "") + "call SpecialMarket.OnClick_Purchase " + slot + "\n" + Buy + "show SpecialMarket\n" + Close + MailBox;
		});

		Assert.Contains("content: A 등급 획득 확율: 70%", run.Out);
		// The item name sits between a six-hex-digit color tag and "[-]". The NotEqual guard stops
		// an empty match from making the Contains check below pass on any mail title.
		string item = Regex.Match(run.Out, @"^itemName: \[[0-9A-F]{6}\](.+)\[-\]$", RegexOptions.Multiline).Groups[1].Value;
		Assert.NotEqual(string.Empty, item);
		Assert.Contains("ok: 메일로 받기", run.Out);
		Assert.Contains("grid/MailBoxItem(Clone)/title: " + item, run.Out);
		Assert.Contains("grid/MailBoxItem(Clone)/title: " + title, run.Out);
		// The slice runs from the last market listing up to the mailbox, so the bought good must
		// be gone from the market after the purchase.
		Assert.DoesNotContain(": " + title, run.Out.Substring(run.Out.LastIndexOf("show SpecialMarket"), run.Out.IndexOf("show MailBox") - run.Out.LastIndexOf("show SpecialMarket")));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AssetGainsAndSpendingShowAsEffects()
	{
		// The first purchase is mailed, and taking the mail should show a +100 effect. A GoldShop
		// purchase confirmed directly then shows -10. Each show follows 10 frames rather than a
		// wait.
		PlayRun run = PlayRun.Run(PlayRun.Boot + Store + "call StoreItem[1].OnClick_Purchase\n" + Buy + MailBox + "call MailBoxItem[0].OnClick_Get\nframes 10\nshow UIManager\nwait 1\n" + Close
			+ "call StoreUI.ShowTab GoldShop\nwait 1\ncall StoreItem[1].OnClick_Purchase\nwait 1\ncall PurchaseConfirm.OnClick_Purchase\nframes 10\nshow UIManager\n");

		Assert.Contains("uiEffectContainer/AssetUpdateEffect(Clone)/amount: +100", run.Out);
		Assert.Contains("uiEffectContainer/AssetUpdateEffect(Clone)/amount: -10", run.Out);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void BuffsTurnOnAndOffAndPotionsGoIntoADungeonBattle()
	{
		PlayRun run = RunPrepared(string.Empty, (account, look) =>
		{
			// a player past stage 500, whom the operator sent three potions
			account.save.userSaveData.realMaxStageLevel = 500;
			// The mail is put straight into the account's server-side list; the second run
			// collects it after the buff steps.
			MailInfoClass mail = new MailInfoClass() { title = "potions" };
			mail.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Item, itemID = eItemID.PortionDefence, itemQuility = eItemQuality.C, amount = 3 });
			account.mails.Add(mail);
			// StoreItem[0] buys the double-speed buff. BuffItem[0] turns it off and then on again
			// through BuffItemControl. BuffItem[1] is tapped twice, and its first tap pauses the
			// game, as asserted.
			return Store + "call StoreItem[0].OnClick_Purchase\n" + Buy + "show BuffManager\ncall BuffItem[0].OnClick_Item\nwait 1\nshow BuffItemControl\n"
			+ "call BuffItemControl.OnClick_Disable\nwait 1\nshow Toast\ncall BuffItem[0].OnClick_Item\nwait 1\ncall BuffItemControl.OnClick_Enable\nwait 1\nshow Toast\n"
			+ "call BuffItem[1].OnClick_Item\nwait 1\nshow Toast\ncall BuffItem[1].OnClick_Item\nwait 1\n"
			+ "wait 10\n" + MailBox + "call MailBoxItem[0].OnClick_Get\nwait 1\n" + Close
			+ "call MainMenu.OnClick_WorldMap\nwait 1\ncall WorldMap.OnClick_EnterInfinityDungeon1\nwait 1\ncall SelectPotionItem[0].OnClick_ItemInfo\nwait 1\nshow SelectPotionUI\n"
			+ "call Item[0].OnClick_Item\nwait 1\ncall SelectPotionItem[0].OnClick_ItemInfo\nwait 1\nshow ToolTip\ncall SelectPotionItem[0].OnClick_Remove\nwait 1\n"
			+ "call SelectPotionItem[0].OnClick_ItemInfo\nwait 1\nshow SelectPotionUI\ncall Item[0].OnClick_Item\nwait 1\n"
			+ "call WorldMapInfinityDungeon.OnClick_BattleStart\nwait 3\ncall PotionBuffItem.OnClick_ItemInfo\nwait 1\nshow ToolTip\n";
		});

		Assert.Contains("info: 종류: 게임속도 2배속", run.Out);
		Assert.Contains("normalLabel: 게임 속도 2배속이 비활성화 되었습니다.", run.Out);
		Assert.Contains("normalLabel: 게임 속도 2배속이 활성화 되었습니다.", run.Out);
		Assert.Contains("normalLabel: 게임이 일시 정지 되었습니다.", run.Out);
		Assert.Contains("grid/MailBoxItem(Clone)/title: potions", run.Out);
		Assert.Equal(2, Regex.Matches(run.Out, "title: 버프 포션 선택").Count);         // removed from its slot, chosen again
		Assert.Contains("grid/Item(Clone)/count: 3", run.Out);
		// Sliced to the last tooltip so the potion name comes from the in-battle buff item, not
		// from the earlier selection tooltip.
		Assert.Contains("text: [FFFFFF]불굴의 포션(하급)[-]", run.Out.Substring(run.Out.LastIndexOf("call PotionBuffItem.OnClick_ItemInfo")));
		Assert.Empty(run.Exceptions);
	}
}
