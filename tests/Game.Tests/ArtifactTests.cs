/*
 * Drives the game through scripted button calls and checks the printed UI text. Each test builds a
 * script of call, wait and show lines, and Run prepares the account with jewels, gold and mailed
 * items before playing it. The asserts then search run.Out for label lines such as title: or
 * amount:. Where only a later state matters, the output is cut at the last dump of a screen, so
 * earlier dumps cannot satisfy the check.
 */
using System.Collections.Generic;
using GameServer;
using Sysanex;
using Xunit;

// Artifacts, the artifact shop and the magic cube, each run from the start in Play on a prepared account (see HeroTests.RunPrepared).
public class ArtifactTests
{
	/// <summary>
	/// Script pieces reused by the tests: Close presses the message box's close button, Shop opens
	/// the artifact screen and then its shop, each call followed by wait 1.
	/// </summary>
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	const string Shop = "call MainMenu.OnClick_Artifact\nwait 1\ncall ArtifactUI.OnClick_ArtifactShop\nwait 1\n";

	/// <summary>
	/// The gold is fixed while the jewels and mailed items vary per test, and only the first
	/// PlayRun that RunPrepared returns is used.
	/// </summary>
	static PlayRun Run(long jewels, string script, params (eItemID id, eItemQuality quality, long amount)[] items)
	{
		return HeroTests.RunPrepared((server, account) =>
		{
			HeroTests.SetAssets(account, (eAssetType.Jewel, jewels), (eAssetType.Gold, 500000));
			HeroTests.MailItems(server, account, items);
		}, HeroTests.GetMail + script)[0];
	}

	/// <summary>
	/// A run fails here on any exception or on any output line after the first that begins with "!
	/// ".
	/// </summary>
	static void AssertClean(PlayRun run)
	{
		Assert.Empty(run.Exceptions);
		Assert.DoesNotContain("\n! ", run.Out);
	}

	[Fact]
	public void ArtifactShopShowsTheMaterialAndSellsForIt()
	{
		// With 10 eggs and 20 teeth, buying item 0 and then item 1 succeeds, and a further
		// purchase at index 0 must open NotEnoughItemConfirm.
		PlayRun run = Run(0, Shop + "show ArtifactShop\ncall ArtifactShopItem[0].OnClick_MaterialInfo\nwait 1\nshow ToolTip\n"
			+ "call ArtifactShopItem[0].OnClick_Purchase\nwait 1\ncall ArtifactShopItem[1].OnClick_Purchase\nwait 1\nshow Toast\n"
			+ "call ArtifactShopItem[0].OnClick_Purchase\nwait 1\nshow NotEnoughItemConfirm\n" + Close + "show ArtifactShop\n",
			(eItemID.StrangeEgg, eItemQuality.B, 10), (eItemID.DragonTeeth, eItemQuality.B, 20));

		Assert.Contains("title: 고대 문서", run.Out);
		Assert.Contains("text: [00FF00]이상한 알[-]", run.Out);
		Assert.Contains("centerLabel: 유물 아이템을 구매했습니다.", run.Out);
		Assert.Contains("needAmountLabel: 10\nhaveAmountLabel: 0", run.Out);     // the 10 eggs went on the scroll, the book needs 10 more
		// Cut at the final shop dump, so only the state after both purchases is checked: the two
		// bought artifacts are gone and another is offered.
		string after = run.Out.Substring(run.Out.LastIndexOf("show ArtifactShop"));
		Assert.DoesNotContain("고대 문서", after);
		Assert.DoesNotContain("마법의 시계", after);
		Assert.Contains("부활의 서", after);
		AssertClean(run);
	}

	[Fact]
	public void ArtifactsAreAllocatedLevelledAndGetMoreSlotsForJewels()
	{
		// Of the 30 eggs, 10 buy the first artifact and 10 take it to Lv.2, so the second level-up
		// finds 10 of the 20 it needs; the 150 jewels cover the 100 for the fourth slot.
		PlayRun run = Run(150, Shop + "call ArtifactShopItem[0].OnClick_Purchase\nwait 1\ncall ArtifactShopItem[1].OnClick_Purchase\nwait 1\n" + Close
			+ "call ArtifactUI.OnClick_ShowMyArtifactList\nwait 1\nshow MyArtifactList\ncall MyArtifactItem[0].OnClick_Allocate\nwait 1\n"
			+ "call ArtifactItem[1].OnClick_Icon\nwait 1\ncall MyArtifactItem[0].OnClick_Allocate\nwait 1\nshow ArtifactUI\n"
			+ "call ArtifactItem[0].OnClick_Button\nwait 1\ncall ArtifactItem[0].OnClick_Info\ncall ArtifactItem[0].OnClick_Icon1\nwait 1\nshow ToolTip\nshow ArtifactItem[0]\n"
			+ "call ArtifactItem[0].OnClick_Button\nwait 1\nshow NotEnoughItemConfirm\n" + Close
			+ "call ArtifactItem[1].OnClick_Empty\ncall ArtifactUI.OnClick_ShowMyArtifactList\nwait 1\nshow MyArtifactList\n" + Close
			+ "call ArtifactUI.OnClick_AddSlot\nwait 1\ncall NeedAssetQuestion.OnClick_Purchase\nwait 1\nshow ArtifactUI\n",
			(eItemID.StrangeEgg, eItemQuality.B, 30), (eItemID.DragonTeeth, eItemQuality.B, 20));

		Assert.Contains("title: 고대 문서 Lv.1", run.Out);
		Assert.Contains("defaultSlot (1)/title: 마법의 시계 Lv.1", run.Out);
		Assert.Contains("text: [00FF00]이상한 알[-]", run.Out);
		Assert.Contains("title: 고대 문서 Lv.2\ncontent: 스테이지 클리어 시 체력 3.5% 회복\namount: x20", run.Out);
		Assert.Contains("needAmountLabel: 20\nhaveAmountLabel: 10", run.Out);       // Lv. 3 needs 20 eggs
		// The last list is dumped after OnClick_Empty on slot 1, so the artifact placed in
		// defaultSlot (1) must be back in it.
		Assert.Contains("grid/MyArtifactItem(Clone)/title: 마법의 시계 Lv.1", run.Out.Substring(run.Out.LastIndexOf("show MyArtifactList")));
		Assert.Contains("grid/ArtifactItem3/info: 유물 아이템을 배치해주세요.", run.Out);  // a fourth slot for 100 jewels
		Assert.Contains("expandAmount: 200", run.Out);
		AssertClean(run);
	}

	[Fact]
	public void MagicCubeTurnsPickedOrAutoSelectedMaterialsIntoProducts()
	{
		// The first run with nothing chosen gives the not-enough toast; material slot 0 is then
		// filled by hand and cleared before auto-select fills it, and product 2 is run, cancelled
		// and run again.
		PlayRun run = Run(0, "call MainMenu.OnClick_Inventory\nwait 1\ncall InventoryUI.OnClick_MagicCube\nwait 1\nshow MagicCube\n"
			+ "call MagicCube.OnClick_Run\nwait 1\nshow Toast\ncall MagicCubeProductMaterialItem[0].OnClick_Item\nwait 1\nshow CubeItemSelect\n"
			+ "call CubeItemSelectItem[0].OnClick_SelectItem\nwait 1\ncall MagicCubeProductMaterialItem[0].OnClick_Remove\ncall MagicCube.OnClick_AutoSelectMaterial\n"
			+ "call MagicCube.OnClick_Run\nwait 4\nshow MagicCubeProgress\n" + Close
			+ "call MagicCubeProductItem[2].OnClick_SetSelect\nwait 1\ncall MagicCube.OnClick_AutoSelectMaterial\nshow MagicCube\n"
			+ "call MagicCube.OnClick_Run\nwait 1\ncall MagicCubeProgress.OnClick_Cancel\nwait 1\ncall MagicCube.OnClick_Run\nwait 4\nshow MagicCubeProgress\nshow AssetUI\n",
			(eItemID.EpicJewel0, eItemQuality.A, 1), (eItemID.EpicJewel1, eItemQuality.A, 1), (eItemID.EpicJewel2, eItemQuality.A, 1),
			(eItemID.EpicJewel3, eItemQuality.A, 1), (eItemID.EpicJewel4, eItemQuality.A, 1), (eItemID.PromotionStone, eItemQuality.A, 3));

		Assert.Contains("productTitle: S급 소켓 보석 뽑기 A", run.Out);
		Assert.Contains("centerLabel: 재료가 부족합니다.", run.Out);
		Assert.Equal(5, run.Out.Split("select: 선택").Length - 1);             // the five A jewels to pick from
		Assert.Contains("itemContainer/count: 1", run.Out);                     // one S jewel for four A jewels
		Assert.Contains("productTitle: 영혼의 가루 변환", run.Out);
		// The three promotion stones taken by auto-select for the dust product.
		Assert.Contains("amount: x3", run.Out);
		Assert.Contains("itemContainer/count: 6", run.Out);                     // 2 dust a stone, after a cancel that kept the stones
		Assert.Contains("defaultAsset (1)/amount: 281a", run.Out);              // 200,000 + 20,000 gold taken, 1,000 and more won in the stages
		AssertClean(run);
	}
}
