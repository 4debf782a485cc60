/*
 * Plays the world map in scripted runs and checks the printed UI for the NPC buildings and forge,
 * the worker, the mine and its miners, the world-map and infinity dungeons, and other players'
 * armies on the map. Most tests go through HeroTests.RunPrepared in one of two forms. One takes a
 * single setup step; the other plays two runs with a prepare step between them that edits the
 * player's Account on the Server. AddPlayers seeds the other players those features list, and
 * AssertClean is the common end check on a run.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Sysanex;
using Xunit;

// The world map, its NPC buildings, the mine, the world-map and infinity dungeons and the other players' armies, each run from the start in Play.
public class WorldMapTests
{
	const string WorldMap = "call MainMenu.OnClick_WorldMap\nwait 3\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	// the first run plays long enough for the account (its heroes) to be saved
	const string Saved = "wait 30\n";

	// Other players of the server, made from the player's saved heroes; `cleared` is the stages each cleared since the player last took its gold.
	static void AddPlayers(State state, Account me, int cleared, params string[] nicknames)
	{
		// The list is replaced, not appended, so entries the account already had are dropped;
		// passing no nicknames leaves it empty.
		me.otherStageUsers = new List<RequestArmyUserClearedStageInfoClass>();
		foreach (string nickname in nicknames)
		{
			// Each nickname gets a new server account, whose string argument is built from the
			// nickname so each one differs.
			Account other = state.CreateAccount(4, 0, 0, "player-" + nickname, "");
			// Copying the player's character data gives every other army the player's own saved
			// heroes, which is why first runs play until the account is saved.
			other.save.characterData = me.save.characterData;
			other.save.userSaveData.nickName = nickname;
			// Entries follow nickname order, which the army test relies on when it reads the
			// cleared counts back as {0, 5}.
			me.otherStageUsers.Add(new RequestArmyUserClearedStageInfoClass { userNo = other.userNo, clearedStage = cleared });
		}
		me.otherStageUsersTime = State.Now();
	}

	static void AssertClean(PlayRun run)
	{
		Assert.Empty(run.Exceptions);
		// The "\n! " pattern fails the run if any later output line starts with "! ".
		Assert.DoesNotContain("\n! ", run.Out);
	}

	[Fact]
	public void WorldMapShowsTheStagesAndArmiesGainsTheirGoldAndChangesTheUserList()
	{
		State state = null;
		Account player = null;
		// The setup lambda keeps the Server State so prepare can create accounts. player keeps the
		// Account object so its otherStageUsers can be inspected after the second run.
		List<PlayRun> runs = HeroTests.RunPrepared((server, me) => state = server.State,
			WorldMap + "call WorldMap.OnClick_EnterMine1\nwait 1\nshow SimpleOK\n" + Close + Saved,
			me =>
			{
				player = me;
				AddPlayers(state, me, 5, "Bora", "Chan", "Dami");
				HeroTests.SetAssets(me, (eAssetType.Jewel, 300));
				// Stage 600 passes the 500 the mine requires, which the first run was refused.
				me.save.userSaveData.realMaxStageLevel = 600;
			},
			WorldMap + "show WorldMap\ncall WorldMapUI.OnClick_MyArmy\nwait 2\ncall WorldMapUI.OnClick_GainAllGold\nwait 1\nshow Toast\n"
			+ "call WorldMap.OnClick_EnterMine1\nwait 1\ncall WorldMap.IsShow\ncall WorldMap.OnClick_ReturnWorldMap\nwait 1\ncall WorldMap.IsShow\n"
			+ "call WorldMapUI.OnClick_ChangeStageOtherUser\nwait 1\nshow NeedAssetQuestion\ncall NeedAssetQuestion.OnClick_Purchase\nwait 2\nshow AssetUI\n"
			+ "call WorldMapUI.OnClick_OpenStorage\nwait 1\ncall WorldMapUI.OnClick_Exit\nwait 1\ncall WorldMapUI.IsShow Storage\n");
		string second = runs[1].Out.Replace("\r", "");

		Assert.Contains("message: 500 스테이지를 클리어해야\n광산 입장이 가능합니다.", runs[0].Out.Replace("\r", ""));
		Assert.Contains("stageSpotContainer/StageSpotBossItem(Clone)/stageLabel: 4,500", second);
		Assert.Contains("stageOtherUserContainer/MapArmy(Clone)/nickname: Dami", second);
		// Three players with five cleared stages each give 300 gold, 20 per stage; the army gift
		// test's 100 gold for five stages fits the same rate.
		Assert.Contains("worldLabel: 골드 300개을 획득했습니다", second);
		Assert.Contains("> call WorldMap.IsShow\nFalse\n> call WorldMap.OnClick_ReturnWorldMap\n> wait 1\n> call WorldMap.IsShow\nTrue", second);
		// 300 jewels are shown as the amount held before the change, and 100 remain after it.
		Assert.Contains("haveAmountLabel: 300", second);
		Assert.Contains("defaultAsset/amount: 100", second);
		Assert.EndsWith("IsShow Storage\nFalse\n", second);
		Assert.All(player.otherStageUsers, entry => Assert.Equal(0, entry.clearedStage));   // chosen again, nothing cleared yet
		AssertClean(runs[1]);
	}

	[Fact]
	public void NpcBuildingsUpgradeTheGardenerAndOpenTheForgeShopsAndStorage()
	{
		PlayRun run = HeroTests.RunPrepared((server, me) =>
			{
				HeroTests.SetAssets(me, (eAssetType.HonorPoint, 300), (eAssetType.Jewel, 20));
				// metal in the bag, as stage drops bring it; ore in the storage, as the miner brings it
				me.save.inventoryData = "[{\"i1\":{\"a\":[" + (int)eItemID.Metal + ",0,0,10,0,1,1,0],\"b\":[0,0,0,0,0,0,0]}}]";
				// 45 ore, less the 40 one forge make takes, leaves the 5 that StorageManager
				// reports afterwards.
				me.save.storageData = "[{\"i1\":{\"a\":[" + (int)eItemID.Ore1 + ",0,0,45,0,1,1,0],\"b\":[0,0,0,0,0,0,0]}}]";
			},
			WorldMap + "call WorldMapNPC[1].DoTouch\nwait 1\nshow WorldMapNPCUpgrade\ncall WorldMapNPCUpgrade.OnClick_Upgrade\nwait 1\nshow WorldMapNPCUpgrade\n"
			+ "call WorldMapNPCUpgrade.OnClick_Upgrade\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + Close
			+ "call WorldMapUI.OnClick_Forge\nwait 1\nshow Smithy\ncall Smithy.OnClick_Make\nwait 1\nshow Smithy\nshow AssetUI\n"
			+ "call InventoryManager.GetItemCount ReinforcedMetal\ncall StorageManager.GetItemCount Ore1\ncall Smithy.OnClick_Make\nwait 1\nshow NotEnoughItemConfirm\n" + Close + Close + "call WorldMapUI.OnClick_OpenAlchemistShop\nwait 1\nshow AlchemistCamp\n" + Close
			+ "call WorldMapUI.OnClick_OpenSpecialMarket\nwait 1\nshow SpecialMarket\n" + Close + "call WorldMapUI.OnClick_OpenStorage\nwait 1\ncall WorldMapUI.IsShow Storage\n")[0];

		Assert.Contains("title: 2레벨로 업그레이드", run.Out);
		Assert.Contains("info: 정원사는 화단에서 연금술등의 재료로 쓰이는 꽃, 약초등을 채집합니다.", run.Out);
		Assert.Contains("progressInfo (1): 1분 28초->1분 26초", run.Out);
		Assert.Contains("message: 필요한 명예 점수가 부족합니다.", run.Out);
		Assert.Contains("title: 대장간", run.Out);
		// the bag's metal (stage drops may add some while it runs); made once: 10 metal, 40 ore and 15 jewels taken
		int[] metal = System.Text.RegularExpressions.Regex.Matches(run.Out, @"\nmaterialAmount: (\d+)/10").Select(match => int.Parse(match.Groups[1].Value)).ToArray();
		Assert.True(metal[0] >= 10 && metal[1] < metal[0], string.Join(",", metal));
		Assert.Contains("materialAmount (1): 5/40\njewelAmount: 15\nbuttonLabel: 제작\n> show AssetUI", run.Out.Replace("\r", ""));
		// 20 jewels less the 15 one make costs leaves 5.
		Assert.Contains("defaultAsset/amount: 5\n", run.Out);
		Assert.Contains("GetItemCount ReinforcedMetal\n1\n> call StorageManager.GetItemCount Ore1\n5\n", run.Out.Replace("\r", ""));
		Assert.Contains("needAmountLabel: 10\n", run.Out);               // the second time the metal is short
		Assert.Contains("title: 연금술사", run.Out);
		Assert.Contains("title: 특별 상점", run.Out);
		Assert.EndsWith("IsShow Storage\nTrue\n", run.Out.Replace("\r", ""));
		AssertClean(run);
	}

	[Fact]
	public void TheWorkerFetchesTheFullFlowerBoxIntoTheStorage()
	{
		// the flower box (object 2) fills in 4 x 90 seconds; then the worker walks to it and back with one flower
		PlayRun run = PlayRun.Run(PlayRun.Boot + WorldMap + "call StorageManager.GetEmptySlotCount\nwait 400\n"
			+ "call WorldMapNPC[0].GetNPCState\ncall WorldMapObjectItem[2].IsMaxStack\ncall StorageManager.GetEmptySlotCount\nshow StorageManager\n");

		// 14 empty storage slots before and 13 after, because the single flower takes one slot.
		Assert.Contains("GetEmptySlotCount\n14\n", run.Out.Replace("\r", ""));
		// After 400 seconds, which leaves 40 beyond the 360 fill time, the box is emptied (no
		// longer at max stack) and the worker is Idle again.
		Assert.EndsWith("GetNPCState\nIdle\n> call WorldMapObjectItem[2].IsMaxStack\nFalse\n> call StorageManager.GetEmptySlotCount\n13\n"
			+ "> show StorageManager\ngrid/GameObject/itemContainer/Item(Clone)/count: 1\n", run.Out.Replace("\r", ""));
		AssertClean(run);
	}

	[Fact]
	public void MineGivesTheWagonsOfflineGoldAndHiresAMiner()
	{
		PlayRun run = HeroTests.RunPrepared((server, me) =>
			{
				HeroTests.SetAssets(me, (eAssetType.Jewel, 250));
				me.save.userSaveData.realMaxStageLevel = 500;
				// a trainee miner hired, the game last saved an hour ago (the away reward shows first): 12 rounds of 5 minutes
				me.save.worldMapMinerData = "[{\"purchased\":true,\"mineLevel\":1,\"level\":1},{\"mineLevel\":1,\"level\":1},{\"mineLevel\":1,\"level\":1}]";
				// Local time in the save's text format, one hour back.
				me.save.userSaveData.lastSaveTime = System.DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
			},
			"call AutoBattleResult.OnClick_Get\nwait 1\n" + WorldMap + "call WorldMap.OnClick_EnterMine1\nwait 1\nshow WorldMapMine\ncall WorldMapMine.OnClick_Wagon\nwait 1\nshow Toast\ncall WorldMapMine.OnClick_Help\nwait 1\nshow SimpleOK\n" + Close
			+ "call MinerItem[2].OnClick_Button\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + "call MinerItem[1].OnClick_Button\nwait 1\nshow MinerItem[1]\nshow AssetUI\n")[0];

		Assert.Contains("grid/MinerItem(Clone)/title: 수습 광부 Lv 1", run.Out);
		Assert.Contains("grid/MinerItem(Clone)/desc: 5분당 / 8 골드 생산", run.Out);
		// 12 rounds of 8 gold from the trainee miner give the wagon's 96.
		Assert.Contains("worldLabel: 골드 96개을 획득했습니다", run.Out);
		Assert.Contains("message: 광부들은 채광 시 골드와 각종 원석을 채광할 수 있습니다.", run.Out);
		// The third miner asks for 500, more than the 250 jewels given.
		Assert.Contains("needAmountLabel: 500", run.Out);
		Assert.Contains("title: 일반 광부 Lv 1", run.Out);
		Assert.Contains("buttonLabel: 레벨업", run.Out);
		// 50 of the 250 jewels are left after the second miner is hired.
		Assert.Contains("defaultAsset/amount: 50", run.Out);
		AssertClean(run);
	}

	[Fact]
	public void WorldMapDungeonTabsPotionsResetAndBattleStart()
	{
		State state = null;
		Server stand = null;
		// stand keeps the Server because prepare receives only the account, while MailItems needs
		// the Server too.
		List<PlayRun> runs = HeroTests.RunPrepared((server, me) => { state = server.State; stand = server; },
			WorldMap + "call WorldMapUnit[0].DoTouch\nwait 1\ncall WorldMapDungeon.OnClick_BattleStart\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + Close + Saved,
			me =>
			{
				AddPlayers(state, me, 0, "Bora", "Chan", "Dami", "Eunji", "Hana", "Jiho");
				// Two dungeon tickets and one reset ticket. Dungeon 4's reset asks for 2 and is
				// refused; dungeon 0's reset goes through.
				HeroTests.SetAssets(me, (eAssetType.DungeonTicket, 2), (eAssetType.ResetTicket, 1));
				me.save.userSaveData.realMaxStageLevel = 600;
				WorldMapDungeonInfoClass[] dungeons = Enumerable.Range(0, 5).Select(i => new WorldMapDungeonInfoClass()).ToArray();
				// Dungeons 0 and 4 are cleared once just now, so they are on cooldown; dungeon 0's
				// label reads just under three days ("2일 23시").
				dungeons[0].clearedCount = dungeons[4].clearedCount = 1;
				dungeons[0].lastClearedTime = dungeons[4].lastClearedTime = State.Now();
				me.save.worldMapDungeonData = JsonFx.Json.JsonWriter.Serialize(dungeons);
				HeroTests.MailItems(stand, me, (eItemID.PortionAttackStamina, eItemQuality.A, 3));
			},
			HeroTests.GetMail + WorldMap + "call WorldMapUnit[4].DoTouch\nwait 1\ncall WorldMapDungeon.OnClick_DungeonReset\nwait 1\nshow NotEnoughAssetConfirm\n" + Close + Close
			+ "call WorldMapUnit[0].DoTouch\nwait 1\nshow WorldMapDungeon\ncall WorldMapDungeon.OnClick_DungeonReset\nwait 1\nshow WorldMapDungeon\n"
			+ "call WorldMapDungeon.OnClick_Tab2\nwait 1\nshow WorldMapDungeon\ncall WorldMapDungeon.OnClick_Tab3\nwait 1\nshow WorldMapDungeon\n"
			+ "call WorldMapDungeonRewardItem[3].OnClick_Item\nwait 1\nshow ToolTip\ncall WorldMapDungeon.OnClick_TicketInfo\nwait 1\nshow ToolTip\n"
			+ "call WorldMapDungeon.OnClick_Tab1\ncall WorldMapDungeon.OnClick_AutoSelectPotion\ncall WorldMapDungeon.OnClick_SetEmptyAllPotion\ncall SelectPotionItem[0].IsEmpty\n"
			+ "call WorldMapDungeon.OnClick_AutoSelectPotion\ncall SelectPotionItem[0].IsEmpty\ncall WorldMapDungeon.OnClick_BattleStart\nwait 3\nshow GameManager\n"
			+ "call PotionBuffItem[0].OnClick_ItemInfo\nwait 1\nshow ToolTip\nshow AssetUI\n");
		string second = runs[1].Out.Replace("\r", "");
		// afterReset starts at the output of dungeon 0's reset, so the refused dungeon 4 screen
		// does not count toward the checks below.
		string afterReset = second.Substring(second.IndexOf("OnClick_DungeonReset\n> wait 1\n> show WorldMapDungeon"));

		Assert.Contains("message: 필요한 던전 티켓이 부족합니다.", runs[0].Out);
		Assert.Contains("needAmountLabel: 2\nhaveAmountLabel: 1\nmessage: 필요한 재화가 부족합니다.", second);
		Assert.Contains("buttonsContainer (2)/buttonLabels (2): 남은 시간: 2일 23시", second);
		Assert.Contains("tabContent/grid/DungeonFriendItem(Clone)/nickname: Dami", afterReset);
		// Splitting on the nickname label gives one more piece than there are items, and only text
		// before Tab2 is counted.
		Assert.Equal(5, afterReset.Substring(0, afterReset.IndexOf("OnClick_Tab2")).Split("DungeonFriendItem(Clone)/nickname: ").Length - 1);   // five of the six players at most
		Assert.Contains("buttonsContainer/buttonLabels: 전투 시작", afterReset);
		Assert.Contains("tabContent (1)/grid (1)/DungeonMonsterInfoItem(Clone)/unitName: 거대 조개", afterReset);
		Assert.Contains("tabContent (2)/grid (2)/WorldMapDungeonRewardItem(Clone)/description: 드롭 확률: 100%, 드롭량: 1개", afterReset);
		Assert.Contains("text: [FFDB00]축복의 보석[-]", afterReset);
		Assert.Contains("text: 던전 티켓", afterReset);
		// Emptying every slot and then auto-selecting fills slot 0 again from the mailed potions.
		Assert.Contains("IsEmpty\nTrue\n> call WorldMapDungeon.OnClick_AutoSelectPotion\n> call SelectPotionItem[0].IsEmpty\nFalse", afterReset);
		Assert.Contains("stage: WORLDMAP DUNGEON", afterReset);
		Assert.Contains("text: [FFFFFF]힘의 포션(하급)[-]", afterReset);
		AssertClean(runs[1]);
	}

	[Fact]
	public void InfinityDungeonTabsPotionsAndBattleStart()
	{
		PlayRun run = HeroTests.RunPrepared((server, me) =>
			{
				me.save.userSaveData.realMaxStageLevel = 500;
				// The potions are only mailed, so the first auto-select, made before GetMail,
				// finds the storage empty and says so in a toast.
				HeroTests.MailItems(server, me, (eItemID.PortionDefence, eItemQuality.A, 2));
			},
			WorldMap + "call WorldMap.OnClick_EnterInfinityDungeon1\nwait 1\ncall WorldMapInfinityDungeon.OnClick_AutoSelectPotion\nwait 1\nshow Toast\n" + Close + HeroTests.GetMail
			+ WorldMap + "call WorldMap.OnClick_EnterInfinityDungeon1\nwait 1\nshow WorldMapInfinityDungeon\ncall WorldMapInfinityDungeon.OnClick_Tab2\nwait 1\nshow WorldMapInfinityDungeon\n"
			+ "call WorldMapInfinityDungeon.OnClick_Tab1\ncall WorldMapInfinityDungeon.OnClick_AutoSelectPotion\ncall WorldMapInfinityDungeon.OnClick_SetEmptyAllPotion\ncall SelectPotionItem[0].IsEmpty\n"
			+ "call WorldMapInfinityDungeon.OnClick_AutoSelectPotion\ncall SelectPotionItem[0].IsEmpty\ncall WorldMapInfinityDungeon.OnClick_BattleStart\nwait 3\nshow GameManager\n"
			+ "call PotionBuffItem[0].OnClick_ItemInfo\nwait 1\nshow ToolTip\n")[0];
		string shown = run.Out.Replace("\r", "");
		// tab2 starts at the Tab2 click. The rewardInfo and buffInfo checks use the text before
		// and after it to tell the two tabs apart.
		string tab2 = shown.Substring(shown.IndexOf("OnClick_Tab2"));

		Assert.Contains("worldLabel: 왕국 창고에 포션이 없습니다.", shown);
		Assert.Contains("buffInfo: * 버프 물약 선택(옵션)", shown);
		Assert.DoesNotContain("rewardInfo", shown.Substring(0, shown.IndexOf("OnClick_Tab2")));
		Assert.Contains("rewardInfo: 무한 던전 클리어 마다 골드 보상이 누적되며,", tab2);
		Assert.DoesNotContain("buffInfo", tab2.Substring(0, tab2.IndexOf("OnClick_Tab1")));
		Assert.Contains("IsEmpty\nTrue\n> call WorldMapInfinityDungeon.OnClick_AutoSelectPotion\n> call SelectPotionItem[0].IsEmpty\nFalse", shown);
		Assert.Contains("stage: DUNGEON 1", shown);
		AssertClean(run);
	}

	[Fact]
	public void OtherPlayersArmiesGiveTheirGoldAndShowTheirInfo()
	{
		State state = null;
		Account player = null;
		List<PlayRun> runs = HeroTests.RunPrepared((server, me) => state = server.State, Saved,
			me =>
			{
				player = me;
				// Two players with five cleared stages each.
				AddPlayers(state, me, 5, "Bora", "Chan");
			},
			WorldMap + "show MapArmy[1]\ncall MapArmy[1].OnClick_GetGift\nwait 1\nshow Toast\ncall MapArmy[2].OnClick_UserInfo\ncall MessageBoxManager.IsActiveMessageBox\n"
			+ "wait 5\ncall MapArmy[2].OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n" + Close + "wait 15\n");
		string second = runs[1].Out.Replace("\r", "");

		Assert.Contains("nickname: Bora", second);
		Assert.Contains("worldLabel: 골드 100개을 획득했습니다", second);
		Assert.Contains("IsActiveMessageBox\nFalse", second);                      // a tap right after a gift is not taken
		Assert.Contains("userNickname: [토니 서버] Chan", second);
		// the gift taken is reported to the server: Bora starts again from nothing, Chan keeps the gold not taken
		Assert.Equal(new[] { 0, 5 }, player.otherStageUsers.Select(entry => entry.clearedStage).ToArray());
		AssertClean(runs[1]);
	}

	[Fact]
	public void TheWorldMapDungeonNeedsThreePlayersAndTheInfinityDungeonOpensOnceADay()
	{
		State state = null;
		List<PlayRun> runs = HeroTests.RunPrepared((server, me) => state = server.State, Saved,
			me =>
			{
				// Only two players, one fewer than the three the world-map dungeon asks for.
				AddPlayers(state, me, 0, "Bora", "Chan");
				// With a ticket in hand, the toast asserted below is the one about the players.
				HeroTests.SetAssets(me, (eAssetType.DungeonTicket, 1));
				me.save.userSaveData.realMaxStageLevel = 600;
				// The daily date lies 5.5 hours ahead, which the label shows as "5시" remaining,
				// and the screen offers no battle start.
				me.save.userSaveData.dailyInfinityDungeonDate = System.DateTime.Now.AddHours(5.5).ToString("yyyy-MM-dd HH:mm:ss");
			},
			WorldMap + "call WorldMapUnit[0].DoTouch\nwait 1\ncall WorldMapDungeon.OnClick_BattleStart\nwait 1\nshow Toast\ncall GameManager.GetCurrentGameType\n" + Close
			+ "call WorldMap.OnClick_EnterInfinityDungeon1\nwait 1\nshow WorldMapInfinityDungeon\n");
		string second = runs[1].Out.Replace("\r", "");

		Assert.Contains(": 전투를 함께할 플레이어 3명을 선택해 주세요.", second);
		// The refused start leaves the game type at Stage.
		Assert.Contains("GetCurrentGameType\nStage", second);
		Assert.Contains("buttonsContainer (1)/buttonLabels (1): 남은 시간: 5시", second);
		Assert.DoesNotContain("전투 시작", second.Substring(second.IndexOf("OnClick_EnterInfinityDungeon1")));
		AssertClean(runs[1]);
	}
}
