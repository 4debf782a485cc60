using System.Collections.Generic;
using GameServer;
using Sysanex;
using Xunit;

// The inventory, the item detail and its screens, auto extract, the storage and the runes, each run from the start in Play
// on an account the test gives saved items and assets on its own server stand-in.
public class ItemTests
{
	/// <summary>
	/// Opens the inventory from the main menu and waits a second for it.
	/// </summary>
	const string Bag = "call MainMenu.OnClick_Inventory\nwait 1\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";

	// A saved item as ItemInfo.SetSaveData writes it: id, quality, reinforce level, count, lock, random seeds, socket count.
	static string Item(eItemID id, eItemQuality quality, int reinforce = 0, int count = 1, int seed = 1)
	{
		// The doubled braces are literal braces in the format, and `seed` fills both random-seed
		// places; lock and socket count are always 0. Item(eItemID.Sword, eItemQuality.C, seed:
		// 11) gives "a":[3,0,0,1,0,11,11,0] if, as the saved-bag checks read, Sword is 3 and C is
		// 0.
		return string.Format("{{\"i1\":{{\"a\":[{0},{1},{2},{3},0,{4},{4},0],\"b\":[0,0,0,0,0,0,0]}}}}", (int)id, (int)quality, reinforce, count, seed);
	}

	// A first run makes the account and saves it; the test gives it the bag, storage and assets, and the second run plays the script.
	static PlayRun Run(string script, List<string> bag, long gold = 0, long jewel = 0, List<string> storage = null, System.Action<Account> saved = null)
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// The first run only boots and waits, so the account exists and is saved before the
			// test edits it.
			PlayRun.Run(PlayRun.Boot + "wait 35\n", data, port);
			Account me = server.State.accounts[0];
			// The listed items replace the saved bag as a JSON array; an empty list gives "[]".
			me.save.inventoryData = "[" + string.Join(",", bag) + "]";
			// A missing storage list saves an empty storage.
			me.save.storageData = "[" + string.Join(",", storage ?? new List<string>()) + "]";
			// Gold and jewels are written even when 0, so the script starts with exactly these
			// amounts.
			me.save.userSaveData.asset[(int)eAssetType.Gold] = gold;
			me.save.userSaveData.asset[(int)eAssetType.Jewel] = jewel;
			// The second run shares the data path, so it starts with the first run's PlayerPrefs
			// on the edited account.
			PlayRun run = PlayRun.Run(PlayRun.Boot + script, data, port);
			// Runs after Play has exited, so it sees what the second run saved.
			if (saved != null)
				saved(me);
			return run;
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void CharacterInventoryEquipsUnequipsAndAutoEquipsTheHeroes()
	{
		// 28 items fill the bag (no drop gets in): B sword, chain hat, armor and pants, 24 C swords; the open character inventory pauses the battle.
		List<string> bag = new List<string> { Item(eItemID.Sword, eItemQuality.B), Item(eItemID.ChainHat, eItemQuality.B), Item(eItemID.ChainArmor, eItemQuality.B), Item(eItemID.ChainPants, eItemQuality.B) };
		// The seeds 100 to 123 make the 24 swords differ from each other; with the four B items
		// they fill 28 places.
		for (int i = 0; i < 24; i++)
			bag.Add(Item(eItemID.Sword, eItemQuality.C, seed: 100 + i));

		PlayRun run = Run(Bag + "call CharacterInventoryUI.ShowOrHide\nwait 1\n"
			+ "call CharacterInventoryUI.OnClick_Next\nshow CharacterInventoryUI\ncall CharacterInventoryUI.OnClick_AutoEquip\nwait 1\nshow AutoEquipItem\ncall CharacterInventoryUI.OnClick_Prev\n"
			+ "call Item[12].OnClick_Item\ncall DetailItemInfo[0].OnClick_Button2\nshow Toast\nshow CharacterInventoryUI\n"
			+ "call CharacterInventoryItem[0].OnClick_Item\ncall Item[3].OnClick_Item\nshow DetailItemInfo[0]\ncall DetailItemInfo[0].OnClick_Button2\nshow Toast\n"
			+ "call CharacterInventoryUI.OnClick_AutoEquip\nwait 1\nshow AutoEquipItem\ncall AutoEquipItem.OnClick_Equip\nwait 1\nshow CharacterInventoryUI\n"
			+ "call CharacterInventoryUI.OnClick_Slot2\nshow CharacterInventoryUI\ncall CharacterInventoryUI.OnClick_Slot1\n"
			+ "call CharacterInventoryUI.OnClick_AllUnEquip\nshow CharacterInventoryUI\ncall CharacterInventoryItem[1].OnClick_Item\nshow CharacterInventoryUI\ncall CharacterInventoryUI.OnClick_Hide\nwait 1\n", bag);

		// The output before the Prev call is the part where Next shows the second hero.
		string mage = run.Out.Substring(0, run.Out.IndexOf("> call CharacterInventoryUI.OnClick_Prev"));
		Assert.Contains("characterInfoItem/heroName: 테르스미스", mage);
		Assert.Contains("! No active component AutoEquipItem", mage);      // the mage can use no sword or chain
		Assert.Contains("normalLabel: 아이템을 장착 했습니다.", run.Out);
		Assert.Contains("characterInfoItem/battlePowerValue: 1,094", run.Out);  // 59 and the B chain pants
		Assert.Contains("button2Label: 장착 해제", run.Out);
		Assert.Contains("normalLabel: 아이템을 장착 해제 했습니다.", run.Out);
		Assert.Contains("okLabel: 장착", run.Out);
		Assert.Contains("characterInfoItem/battlePowerValue: 3,464", run.Out); // the four B items
		// The slice between the Slot2 and Slot1 calls holds only what the second slot showed.
		string slot2 = run.Out.Substring(run.Out.IndexOf("> call CharacterInventoryUI.OnClick_Slot2"));
		Assert.Contains("characterInfoItem/battlePowerValue: 59", slot2.Substring(0, slot2.IndexOf("> call CharacterInventoryUI.OnClick_Slot1")));
		// The output after the AllUnEquip call shows the hero with every item taken off.
		string unequipped = run.Out.Substring(run.Out.IndexOf("> call CharacterInventoryUI.OnClick_AllUnEquip"));
		Assert.Contains("characterInfoItem/battlePowerValue: 59", unequipped);
		Assert.Contains("characterInfoItem/heroName: 테르스미스", unequipped);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ItemDetailConvertsReinforcesPromotesAndSocketsAndTheBagIsSaved()
	{
		// The sword is the item reinforced, locked and socketed. The bow, at C +5, is promoted.
		// The metal is converted and the essence feeds the reinforce.
		List<string> bag = new List<string> { Item(eItemID.EpicJewel0, eItemQuality.A, seed: 17), Item(eItemID.Essence, eItemQuality.C, count: 20),
			Item(eItemID.Metal, eItemQuality.C, count: 26), Item(eItemID.PromotionStone, eItemQuality.C, count: 8),
			Item(eItemID.Bow, eItemQuality.C, 5, seed: 21), Item(eItemID.Sword, eItemQuality.C, seed: 11) };
		// Set by the `saved` callback after the run, and read by the checks at the end.
		string savedBag = null;

		PlayRun run = Run(Bag + "call Item[4].OnClick_Item\ncall DetailItemInfo[0].OnClick_Convert\nwait 1\ncall ConvertItem[0].OnClick_Convert\nwait 1\nshow ItemConvert\ncall ConvertItem[0].OnClick_ConvertAll\nwait 1\nshow ItemConvert\n"
			+ "call ConvertItem[0].OnClick_UpperItemPurchase\nwait 1\nshow ItemShop\n" + Close + Close + "call DetailItemInfo[0].OnClick_Close\n"
			+ "call Item[7].OnClick_Item\ncall DetailItemInfo[0].OnClick_Promote\nshow Toast\ncall DetailItemInfo[0].OnClick_ItemLock\ncall DetailItemInfo[0].OnClick_UpgradeInfo\nwait 1\nshow ItemUpgradeInfo\n" + Close
			+ "call DetailItemInfo[0].OnClick_Reinforce\nwait 1\nshow ItemReinforce\ncall ItemReinforce.OnClick_Reinforce\nwait 2\nshow ReinforceProgress\ncall MessageBoxManager.OnClick_Confirm\nwait 1\n"
			+ "call ItemReinforce.OnClick_Reinforce\nwait 0.2\ncall ReinforceProgress.OnClick_Cancel\nwait 1\nshow ItemReinforce\n" + Close + "call DetailItemInfo[0].OnClick_Close\n"
			+ "call Item[6].OnClick_Item\ncall DetailItemInfo[0].OnClick_Promote\nwait 1\ncall ItemPromotion.OnClick_Promotion\nwait 2\nshow ItemPromotionProgress\ncall ItemPromotionProgress.OnClick_Confirm\nwait 1\n"
			+ "call ItemPromotion.OnClick_Close\nwait 1\nshow DetailItemInfo[0]\ncall DetailItemInfo[0].OnClick_Close\n"
			+ "call Item[7].OnClick_Item\ncall DetailItemInfo[0].OnClick_CreateSocket\nwait 1\ncall NeedAssetQuestion.OnClick_Purchase\nwait 1\ncall DetailItemInfo[0].OnClick_EquipSocket\nwait 1\n"
			+ "call Item[0].OnClick_Item\nwait 1\nshow DetailItemInfo[0]\ncall DetailItemInfo[0].OnClick_ReinforceJewelry\nwait 1\nshow ItemReinforce\n",
			bag, 100000, 5000, saved: me => savedBag = me.save.inventoryData);

		Assert.Contains("grid/ConvertItem(Clone)/baseItem/count: 16", run.Out);  // 10 C metal into one B
		Assert.Contains("grid/ConvertItem(Clone)/upperItem/count: 1", run.Out);
		Assert.Contains("grid/ConvertItem(Clone)/baseItem/count: 6", run.Out);   // all: 10 more into a second B
		Assert.Contains("grid/ConvertItem(Clone)/upperItem/count: 2", run.Out);
		Assert.Contains("itemName: [00FF00]강철 주괴[-]", run.Out);
		Assert.Contains("normalLabel: 승급하기 위한 강화 레벨이 부족합니다.(강화 레벨 +5 필요)", run.Out);
		Assert.Contains("grid/ItemUpgradeInfoItem(Clone)/title: [BD00FF]성기사의 검 [-]", run.Out);
		// After the two conversions, 6 metal are left for a reinforce that needs 2.
		Assert.Contains("materialAmount: 6/2", run.Out);
		// The first reinforce uses 4 of the 20 essence, leaving the 16 checked below.
		Assert.Contains("essenceAmount: 20/4", run.Out);
		Assert.Contains("result: 아이템 강화가 성공했습니다.", run.Out);
		Assert.Contains("reinforceLevel: +1 > +2", run.Out);
		Assert.Contains("essenceAmount: 16/5", run.Out);                   // the cancelled second reinforce took nothing
		Assert.Contains("result: 아이템 승급이 성공했습니다.", run.Out);
		// The bow goes from C to B, and the promotion uses 4 of the 8 stones.
		Assert.Contains("아이템 품질 등급: [00FF00]B[-] 등급", run.Out);
		Assert.Contains("소켓: [FFDB00]파워의 보석[-]", run.Out);
		Assert.Contains("itemName: [FFDB00]파워의 보석[-]", run.Out);
		Assert.Contains("{\"a\":[3,0,1,1,1,", savedBag);                  // the sword: +1 and locked
		Assert.Contains("{\"a\":[1,1,5,1,0,", savedBag);                  // the bow: B +5
		Assert.Contains("{\"a\":[48,0,0,4,0,", savedBag);                 // 4 promotion stones left
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AutoExtractExtractAndTheNotEnoughItemBox()
	{
		// Two Plus taps ask for 3 hours at 45,000 gold, which the 20,000 refuse. Two Minus taps
		// bring it back to 1 hour at 15,000.
		PlayRun run = Run(Bag + "call InventoryUI.OnClick_AutoExtract\nwait 1\ncall AutoExtract.OnClick_Plus\ncall AutoExtract.OnClick_Plus\nshow AutoExtract\ncall AutoExtract.OnClick_Start\nwait 1\nshow NotEnoughAssetConfirm\n" + Close
			+ "call AutoExtract.OnClick_Minus\ncall AutoExtract.OnClick_Minus\nshow AutoExtract\ncall AutoExtract.OnClick_Start\nwait 1\nshow Toast\nshow AssetUI\n"
			+ "call Item[3].OnClick_Item\ncall DetailItemInfo[0].OnClick_Reinforce\nwait 1\ncall ItemReinforce.OnClick_Reinforce\nwait 1\nshow NotEnoughItemConfirm\n"
			+ "call NotEnoughItemConfirm.OnClick_Asset1\nframes 3\nshow ToolTip\ncall NotEnoughItemConfirm.OnClick_Asset2\ncall NotEnoughItemConfirm.OnClick_PurchaseItem\nwait 1\nshow ItemShop\n" + Close + Close
			+ "call DetailItemInfo[0].OnClick_Close\ncall Item[2].OnClick_Item\ncall DetailItemInfo[0].OnClick_Button1\nwait 1\nshow SingleItemSell\ncall SingleItemSell.OnClick_Extract\nwait 1\nshow Toast\n"
			+ "call Item[2].OnClick_Item\nshow DetailItemInfo[0]\n",
			new List<string> { Item(eItemID.Bow, eItemQuality.C, seed: 21), Item(eItemID.Sword, eItemQuality.C, seed: 11) }, 20000);

		Assert.Contains("time: 3 시간", run.Out);
		Assert.Contains("needAmountLabel: 45,000", run.Out);
		Assert.Contains("time: 1 시간", run.Out);
		Assert.Contains("normalLabel: 자동 아이템 분해가 활성화 되었습니다.", run.Out);
		Assert.Contains("defaultAsset (1)/amount: 5a", run.Out);           // 20,000 - 15,000 gold
		Assert.Contains("message: 필요한 아이템이 부족합니다.", run.Out);
		// The sword's reinforce is refused, and the box leads on to a tooltip and to the shop.
		Assert.Contains("needAmountLabel: 2", run.Out);                    // metal for the sword's first reinforce
		Assert.Contains("tooltipObject/text: [FFFFFF]철 주괴[-]", run.Out);
		Assert.Contains("itemName: [FFFFFF]철 주괴[-]", run.Out);          // the shop the box leads to
		Assert.Contains("sellItem/itemName: [FFFFFF]사냥꾼의 활[-]", run.Out);
		Assert.Contains("normalLabel: 아이템을 분해 했습니다.", run.Out);
		// Extracting the bow from the sell box is what adds this essence.
		Assert.Contains("title: 정수(1 개)", run.Out);                     // what the bow gave
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void StorageGivesTheAlchemistItsMaterialsAndKeepsThePotion()
	{
		// The bag and gold are empty and 100 jewels are given. Each material starts at 25 in
		// storage, and one potion takes 20 of each.
		PlayRun run = Run("call MainMenu.OnClick_WorldMap\nwait 2\ncall WorldMapUI.OnClick_OpenStorage\nwait 1\nshow StorageManager\n"
			+ "call WorldMapUI.OnClick_OpenAlchemistShop\nwait 1\ncall AlchemistCamp.OnClick_Make\nwait 1\nshow Toast\nshow StorageManager\n"
			+ "call AlchemistCamp.OnClick_Make\nwait 1\nshow NotEnoughItemConfirm\n" + Close + Close
			+ "call Item[30].OnClick_Item\nwait 1\nshow DetailItemInfo[1]\ncall DetailItemInfo[1].OnClick_Button2\nwait 1\ncall MessageBoxManager.OnClick_Confirm\nwait 1\nshow StorageManager\n",
			new List<string>(), 0, 100, new List<string> { Item(eItemID.Lumber2, eItemQuality.C, count: 25), Item(eItemID.Flower4, eItemQuality.C, count: 25, seed: 3) });

		Assert.Contains("worldLabel: 힘의 포션(하급)을 만들었습니다.", run.Out);
		// Starts at the first made-potion label so the earlier storage listing is not counted.
		string made = run.Out.Substring(run.Out.IndexOf("worldLabel:"));
		// Counts only up to the second Make call, while the storage shows the two leftovers and
		// the potion.
		Assert.Equal(3, Count(made.Substring(0, made.IndexOf("> call AlchemistCamp.OnClick_Make")), "itemContainer/Item(Clone)/count:"));  // 5, 5 and the potion
		Assert.Contains("haveAmountLabel: 5", run.Out);                    // the storage's count, too few for a second potion
		Assert.Contains("title: 태양초(5 개)", run.Out);
		// The last storage listing follows the confirmed throw-away of the storage item at index
		// 30, so two entries remain.
		string thrown = run.Out.Substring(run.Out.LastIndexOf("> show StorageManager"));
		Assert.Equal(2, Count(thrown, "itemContainer/Item(Clone)/count:"));
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void AutoEquipPutsTwoRingsOnTheTwoRingSlots()
	{
		// Two dealer rings, B +3 and C +2, with different seeds so they are two items.
		PlayRun run = Run(Bag + "call CharacterInventoryUI.ShowOrHide\nwait 1\ncall CharacterInventoryUI.OnClick_AutoEquip\nwait 1\ncall AutoEquipItem.OnClick_Equip\nwait 1\nshow CharacterInventoryUI\n",
			new List<string> { Item(eItemID.RingDealer, eItemQuality.B, 3), Item(eItemID.RingDealer, eItemQuality.C, 2, seed: 3) });

		Assert.Contains("characterInfoItem/slot (8)/Item(Clone)/reinforce: +3", run.Out);   // the stronger ring on the first ring slot
		Assert.Contains("characterInfoItem/slot (9)/Item(Clone)/reinforce: +2", run.Out);   // the other one on the second
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void RunesFillTheTwoRuneSlotsAndSumTheirStats()
	{
		// Item 12 is equipped twice. The third try finds no empty rune slot, and item 11 is then
		// unequipped. The later user-info screen shows the rune that stayed equipped.
		PlayRun run = Run(Bag + "call CharacterInventoryUI.ShowOrHide\nwait 1\n"
			+ "call Item[12].OnClick_Item\ncall DetailItemInfo[0].OnClick_Button2\nshow Toast\ncall Item[12].OnClick_Item\ncall DetailItemInfo[0].OnClick_Button2\n"
			+ "call Item[12].OnClick_Item\ncall DetailItemInfo[0].OnClick_Button2\nshow Toast\ncall DetailItemInfo[0].OnClick_Close\nshow CharacterInventoryUI\n"
			+ "call Item[11].OnClick_Item\nshow DetailItemInfo[0]\ncall DetailItemInfo[0].OnClick_Button2\nshow Toast\ncall CharacterInventoryUI.OnClick_Hide\nwait 1\n"
			+ "call InventoryUI.OnClick_RuneStatInfo\nwait 1\nshow RuneStatInfo\ncall RuneStatInfoItem[0].OnClick_Help\nwait 1\nshow SimpleOK\n" + Close + Close
			+ "wait 35\ncall MainMenu.OnClick_PvP\nwait 1\ncall PvPUI.OnClick_UserInfo\nwait 2\ncall UserInfoRuneItem[0].OnClick_Item\nframes 3\nshow ToolTip\n",
			new List<string> { Item(eItemID.RareRune0, eItemQuality.B), Item(eItemID.RareRune1, eItemQuality.B, seed: 3), Item(eItemID.RareRune16, eItemQuality.B, seed: 5) });

		Assert.Contains("normalLabel: 룬을 장착 했습니다.", run.Out);
		Assert.Contains("normalLabel: 비어있는 룬 슬롯이 없습니다.", run.Out);
		Assert.Contains("characterInfoItem/battlePowerValue: 384", run.Out);  // the two runes count for every hero
		Assert.Contains("button2Label: 장착 해제", run.Out);
		Assert.Contains("normalLabel: 룬을 장착 해제 했습니다.", run.Out);
		// Both values come from the one rune still equipped.
		Assert.Contains("grid/RuneStatInfoItem(Clone)/realValue: 75", run.Out);   // the rune left: attack 75, health 150
		Assert.Contains("grid/RuneStatInfoItem(Clone)/realValue: 150", run.Out);
		Assert.Contains("message: 공격력은 공격 시 상대의 방어도에 차감되어 데미지로 적용됩니다.", run.Out);
		Assert.Contains("tooltipObject/text: [00FF00]룬[-]", run.Out);      // the saved rune in my user info
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ReinforceAndConvertRefuseWhatTheItemGoldOrBagCannotPay()
	{
		// Four refusals in a row: the bow at its cap, the sword's synthesis, the reinforce without
		// gold and the conversion without enough metal.
		PlayRun run = Run(Bag + "call Item[4].OnClick_Item\ncall DetailItemInfo[0].OnClick_Reinforce\nshow Toast\ncall DetailItemInfo[0].OnClick_Close\n"
			+ "call Item[5].OnClick_Item\ncall DetailItemInfo[0].OnClick_Synthesis\nshow Toast\ncall DetailItemInfo[0].OnClick_Reinforce\nwait 1\ncall ItemReinforce.OnClick_Reinforce\nwait 1\nshow NotEnoughAssetConfirm\n"
			+ Close + Close + "call DetailItemInfo[0].OnClick_Close\n"
			+ "call Item[3].OnClick_Item\ncall DetailItemInfo[0].OnClick_Convert\nwait 1\ncall ConvertItem[0].OnClick_Convert\nshow Toast\nshow ItemConvert\n",
			new List<string> { Item(eItemID.Essence, eItemQuality.C, count: 20), Item(eItemID.Metal, eItemQuality.C, count: 5),
				Item(eItemID.Bow, eItemQuality.C, 5, seed: 21), Item(eItemID.Sword, eItemQuality.C, seed: 11) });

		Assert.Contains("normalLabel: 강화 레벨이 최대치입니다.", run.Out);            // the bow is at C's +5
		Assert.Contains("normalLabel: 합성하기 위한 강화 레벨이 부족합니다.(강화 레벨 +5 필요)", run.Out);  // the sword at +0
		// The gold starts at 0, so the 10,000 for the reinforce cannot be paid.
		Assert.Contains("needAmountLabel: 10,000", run.Out);               // metal and essence there, the gold not
		Assert.Contains("centerLabel: 재료가 부족합니다.", run.Out);        // 5 metal of 10
		// The refused conversion leaves all 5 metal in the bag.
		Assert.Contains("grid/ConvertItem(Clone)/baseItem/count: 5", run.Out);
		Assert.Empty(run.Exceptions);
	}

	/// <summary>
	/// Counts matches from each start found, moving one character on, so overlapping matches each
	/// count; no match returns 0.
	/// </summary>
	static int Count(string text, string part)
	{
		int n = 0;
		for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + 1))
			n++;
		return n;
	}
}
