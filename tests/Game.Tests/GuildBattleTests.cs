/*
 * GuildBattleWorld builds two guilds once per test class through IClassFixture. Alpha has the five
 * members a representative battle needs and Bravo has two. Each member plays 30 seconds so that
 * their heroes are saved. Every test shares that world and its Server. Tests either restore what
 * they change in a finally block, or read values first and assert relative to them, so the outcome
 * does not depend on test order. Scripts run as a named player through world.Run, and results are
 * checked both on screen and on the live Guild and Account objects.
 */
using System.Linq;
using GameServer;
using Sysanex;
using Xunit;

// The guilds that fight: Alice's Alpha with Bob, Dave, Eve and Finn (five members, the fewest a representative hero battle takes) and Carol's Bravo
// with Gina; each joined in the game and played on long enough for the game to save their heroes, which the other guild fights.
public class GuildBattleWorld : GuildWorld
{
	public GuildBattleWorld() : base("Alice", "Bob", "Dave", "Eve", "Finn", "Carol", "Gina")
	{
		// Both guild founders get 1000 jewels before Create is run for them.
		this["Alice"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
		this["Carol"].save.userSaveData.asset[(int)eAssetType.Jewel] = 1000;
		Run("Alice", Create("Alpha", "Welcome_to_alpha", 4) + "wait 30\n");
		// Four joins give Alpha five members, Alice included.
		foreach (string name in new[] { "Bob", "Dave", "Eve", "Finn" })
			Run(name, Join("Alpha") + "wait 30\n");
		// Bravo ends with only Carol and Gina, too few for a representative battle search.
		Run("Carol", Create("Bravo", "Bravo_guild_welcomes_all", 9) + "wait 30\n");
		Run("Gina", Join("Bravo") + "wait 30\n");
	}
}

// Guild battles (menu, formation, elite squad, search and fight, logs and activity, rewards and ranking), each run from the start in Play.
public class GuildBattleTests : IClassFixture<GuildBattleWorld>
{
	/// <summary>
	/// Enters the guild screen and opens its battle tab, the starting point of every test.
	/// </summary>
	const string Battle = GuildWorld.Enter + "call WorldMapGuild.OnClick_Tab4\nwait 2\n";
	// the representative hero battle: the formation set automatically, an opponent searched and fought to the end
	const string Fight = "call GuildBattleItem[0].OnClick_Search\nwait 1\ncall GuildBattleSearch.OnClick_Auto\nshow GuildBattleSearch\ncall GuildBattleSearch.OnClick_Search\nwait 60\nshow GuildMenuBattle\n";

	GuildBattleWorld world;

	public GuildBattleTests(GuildBattleWorld world)
	{
		this.world = world;
	}

	/// <summary>
	/// Read through the world on each access, so it always reflects the guild's current server
	/// state.
	/// </summary>
	Guild Alpha
	{
		get { return world.GuildOf("Alice"); }
	}

	[Fact]
	public void BattleMenuRefreshesAndShowsItsHelpTicketsAndActivityLog()
	{
		PlayRun run = world.Run("Alice", Battle + "show GuildMenuBattle\ncall GuildBattleItem[0].OnClick_Refresh\nwait 1\ncall GuildBattleItem[0].OnClick_Help\nwait 1\nshow SimpleOK\n" + GuildWorld.Close
			+ "call GuildBattleItem[1].OnClick_Help\nwait 1\nshow SimpleOK\n" + GuildWorld.Close + "call GuildMenuBattle.OnClick_GuildBattleTicketInfo\nshow Toast\n"
			+ "call GuildMenuBattle.OnClick_Help\nwait 1\nshow GuildBattleHelp\ncall GuildBattleHelp.OnClick_Next\nshow GuildBattleHelp\ncall GuildBattleHelp.OnClick_Prev\nshow GuildBattleHelp\n" + GuildWorld.Close
			+ "call GuildMenuBattle.OnClick_GuildBattleTicketLog\nwait 1\nshow GuildBattleActivityLog\n");

		Assert.Contains("battleItem/title: 대표 영웅전 20 vs 20", run.Out);
		Assert.Contains("battleItem (1)/title: 길드 엘리트전 4 vs 4", run.Out);
		Assert.Contains("battleItem (2)/title: 주간 길드 경험치", run.Out);
		Assert.Contains("message: 길드 대표 영웅전은 각 길드원이 설정한 대표 캐릭터들로 전투가 진행되며 시즌당 3일간 진행됩니다.", run.Out);
		Assert.Contains("message: 길드 마스터가 길드 마스터 포함 길드 정예전을 함께할 길드 정예 멤버 3명을 선택하고", run.Out);
		Assert.Contains("worldLabel: 티켓은 매일 모든 길드원들에게 5장씩 생성됩니다.", run.Out);
		// Part 1 is the first help page, part 2 comes after Next, and part 3 after Prev returns to
		// the first page.
		string[] help = run.Out.Split("> show GuildBattleHelp");
		Assert.Contains("message: 내 대표 영웅 설정", help[1]);
		Assert.Contains("message: 길드 기본 방어 진형 설정", help[2]);
		Assert.Contains("message: 내 대표 영웅 설정", help[3]);
		Assert.Contains("nickname: Alice\ngrid/GuildBattleActivityLogItem(Clone)/info: 길드 마스터", run.Out);
		Assert.Contains("nickname: Finn\ngrid/GuildBattleActivityLogItem(Clone)/info: 길드원", run.Out);
	}

	[Fact]
	public void DefenceFormationIsSetAutomaticallyThenByHandAndSaved()
	{
		PlayRun run = world.Run("Alice", Battle + "call GuildMenuBattle.OnClick_BattleFormation\nwait 1\nshow GuildBattleFormation\ncall GuildBattleFormation.OnClick_Setting\nshow Toast\n"
			+ "call GuildBattleFormation.OnClick_Auto\ncall GuildBattleHeroPositionItem[0].OnClick_Item\ncall GuildBattleHeroItem[0].OnClick_Item\ncall GuildBattleHeroPositionItem[5].OnClick_Item\n"
			+ "call GuildBattleHeroItem[0].OnClick_JobInfo\nwait 1\nshow ToolTip\nshow GuildBattleFormation\ncall GuildBattleFormation.OnClick_Setting\nwait 1\n");

		Assert.Contains("grid/GuildBattleHeroItem(Clone)/heroName: Alice", run.Out);
		Assert.Contains("grid/GuildBattleHeroItem(Clone)/heroName: Finn", run.Out);
		// Setting the formation before auto-placing is refused because fewer than five heroes are
		// placed.
		Assert.Contains("centerLabel: 5명 이상을 배치해야합니다.", run.Out);
		Assert.Contains("tooltipObject/text: 나이트", run.Out);          // Alice's head hero's job
		Assert.Contains("positionList (1)/nickname: Bob", run.Out);
		// After the manual moves, Alice's hero sits in position 5.
		Assert.Contains("positionList (5)/level: Lv.1\npositionList (5)/nickname: Alice", run.Out);
		int[] members = Alpha.members.ToArray();
		// Alice (members[0]) was taken out of slot 0 and placed in slot 5. The other members keep
		// slots 1 to 4, and the remaining slots of the 11 stay 0.
		Assert.Equal(new[] { 0, members[1], members[2], members[3], members[4], members[0], 0, 0, 0, 0, 0 }, Alpha.defencePosition);
	}

	[Fact]
	public void EliteSquadIsChosenByTheMasterFightsAndNeedsATicket()
	{
		PlayRun master = world.Run("Alice", Battle + "call GuildBattleItem[1].OnClick_Team\nwait 1\nshow GuildEliteBattleSquad\n" + GuildWorld.Close
			+ "call GuildBattleItem[1].OnClick_Search\nwait 1\nshow GuildEliteBattleSelectMember\ncall GuildEliteBattleSelectMember.OnClick_Setting\nshow Toast\n"
			+ "call GuildEliteBattleSelectMemberItem[0].OnClick_UserInfo\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close
			+ "call UIToggle[0].set_value true\ncall UIToggle[1].set_value true\ncall UIToggle[3].set_value true\ncall GuildEliteBattleSelectMember.OnClick_Setting\nwait 60\nshow GuildMenuBattle\n");
		PlayRun member = world.Run("Bob", Battle + "call GuildBattleItem[1].OnClick_Team\nwait 1\nshow GuildEliteBattleSquad\ncall GuildEliteBattleSquadItem[3].OnClick_UserInfo\nwait 1\nshow ShowUserInfo\n");

		Account alice = world["Alice"];
		// With five tickets used, Alice has none left. The finally block restores the count so
		// later tests can still fight.
		int used = alice.usedTickets;
		alice.usedTickets = 5;
		PlayRun refused;
		try
		{
			refused = world.Run("Alice", Battle + "call GuildBattleItem[0].OnClick_Search\nshow Toast\ncall GuildBattleItem[1].OnClick_Search\nwait 1\nshow SearchGuildBattleProgress\n"
				+ "call SearchGuildBattleProgress.OnClick_Close\nwait 1\nshow GuildMenuBattle\n");
		}
		finally
		{
			alice.usedTickets = used;
		}

		Assert.Contains("info2: 길드 마스터가 아직 설정하지 않았습니다.", master.Out);
		Assert.Contains("grid/GuildEliteBattleSelectMemberItem(Clone)/nickname: Bob\ngrid/GuildEliteBattleSelectMemberItem(Clone)/stage: 최고 클리어 스테이지: 100", master.Out);
		Assert.Contains("centerLabel: 길드 정예전 멤버 3명을 선택해주세요.", master.Out);
		Assert.Matches("userNickname: \\[.+\\] Bob\n", master.Out);
		Assert.Contains("battleItem (1)/info: 현재 길드 순위: 1st", master.Out);
		int[] members = Alpha.members.ToArray();
		// Toggles 0, 1 and 3 map to members[1], [2] and [4], with the master members[0] first:
		// toggle i picks members[i + 1].
		Assert.Equal(new[] { members[0], members[1], members[2], members[4] }, Alpha.eliteSquad);
		// Rating 5, the amount a won battle gives, as the representative battle shows with its +5.
		Assert.Equal(5, Alpha.rating[(int)eGuildBattleType.Elite]);          // won against Bravo's members
		Assert.Contains("nickname: Alice\ngrid/GuildEliteBattleSquadItem(Clone)/stage: 최고 클리어 스테이지: 100\ngrid/GuildEliteBattleSquadItem(Clone)/nickname: Bob", member.Out);
		Assert.Matches("userNickname: \\[.+\\] Finn\n", member.Out);
		Assert.Contains("worldLabel: 길드 전투 참여 티켓이 없습니다.", refused.Out);
		Assert.Contains("complete: 길드 배틀 티켓이 없습니다.", refused.Out);
		Assert.Contains("ticketCount: 0", refused.Out);
	}

	[Fact]
	public void EliteSquadHoldsTheNewMasterOnceTheGuildIsHandedOver()
	{
		// Saves the squad, the master, and Bob's tickets and date so they can be restored
		// afterwards.
		Account bob = world["Bob"];
		(int[] squad, int master, int used, string date) = (Alpha.eliteSquad, Alpha.masterNo, bob.usedTickets, bob.ticketDate);
		(Alpha.eliteSquad, Alpha.masterNo, bob.usedTickets, bob.ticketDate) = (new int[0], bob.userNo, 5, State.Today());     // no ticket: the search after the setting is refused
		try
		{
			world.Run("Bob", Battle + "call GuildBattleItem[1].OnClick_Search\nwait 1\ncall UIToggle[0].set_value true\ncall UIToggle[1].set_value true\ncall UIToggle[2].set_value true\n"
				+ "call GuildEliteBattleSelectMember.OnClick_Setting\nwait 2\n");
			// After Bob, as master, sets the squad, he fills its first slot.
			Assert.Equal(bob.userNo, Alpha.eliteSquad[0]);
		}
		finally
		{
			(Alpha.eliteSquad, Alpha.masterNo, bob.usedTickets, bob.ticketDate) = (squad, master, used, date);
		}
	}

	[Fact]
	public void RepresentativeBattleSearchesAnOpponentFightsAndSendsTheWin()
	{
		// Read before the fight, because earlier tests on the shared world may already have raised
		// them.
		int rating = Alpha.rating[(int)eGuildBattleType.RepresentativeHero];
		int wins = Alpha.totalWin;
		int exp = Alpha.exp;
		int used = world["Alice"].usedTickets;
		// The first search, without auto-placing, is refused and the box is closed. Fight then
		// searches properly.
		PlayRun run = world.Run("Alice", Battle + "call GuildBattleItem[0].OnClick_Search\nwait 1\ncall GuildBattleSearch.OnClick_Search\nshow Toast\n" + GuildWorld.Close + Fight);

		Assert.Contains("centerLabel: 5명 이상을 배치해야합니다.", run.Out);
		Assert.Contains("positionList/level: Lv.1\npositionList/nickname: Alice\npositionList (1)/level: Lv.1\npositionList (1)/nickname: Bob", run.Out);
		Assert.Contains("positionList (4)/nickname: Finn", run.Out);
		Assert.Contains("battleItem/info: 현재 길드 순위: 1st", run.Out);
		// One win adds 5 rating, one total win, the member-win experience and one used ticket.
		Assert.Equal(rating + 5, Alpha.rating[(int)eGuildBattleType.RepresentativeHero]);
		Assert.Equal(wins + 1, Alpha.totalWin);
		Assert.Equal(exp + CommonDefinition.GetGuildIncreaseExpAmount(eGuildExperienceLogType.MemberGuildBattleWin), Alpha.exp);
		Assert.Equal(used + 1, world["Alice"].usedTickets);
		// Auto placement put the five members in join order into the 11 slots, with 6 empty.
		Assert.Equal(Alpha.members.Concat(new int[6]).ToArray(), world["Alice"].battlePosition);
	}

	[Fact]
	public void BattleLogsShowTheAttackToBothGuildsAndTheActivityTheAttackersFormation()
	{
		// Dave fights, opens the attack log, the attacker's info and the defending guild, switches
		// the log tabs, then opens his activity entry's formation and user info.
		PlayRun dave = world.Run("Dave", Battle + Fight + "call GuildMenuBattle.OnClick_BattleLog\nwait 1\nshow GuildBattleLog\n"
			+ "call GuildBattleLogItem[0].OnClick_Attacker\nwait 1\nshow ShowUserInfo\n" + GuildWorld.Close + "call GuildBattleLogItem[0].OnClick_GuildInfo\nwait 1\nshow GuildDetailInfo\n" + GuildWorld.Close
			+ "call GuildBattleLog.OnClick_Tab2\nwait 1\nshow GuildBattleLog\ncall GuildBattleLog.OnClick_Tab1\nwait 1\nshow GuildBattleLog\n" + GuildWorld.Close
			+ "call GuildMenuBattle.OnClick_GuildBattleTicketLog\nwait 1\nshow GuildBattleActivityLog\ncall GuildBattleActivityLogItem[2].OnClick_Formation\nwait 1\nshow GuildMemberBattleFormation\n" + GuildWorld.Close
			+ "call GuildBattleActivityLogItem[2].OnClick_Item\nwait 1\nshow ShowUserInfo\n");
		// Carol tries a search with a two-member guild, then opens Bravo's defence log.
		PlayRun carol = world.Run("Carol", Battle + "call GuildBattleItem[0].OnClick_Search\nshow Toast\ncall GuildMenuBattle.OnClick_BattleLog\nwait 1\ncall GuildBattleLog.OnClick_Tab2\nwait 1\nshow GuildBattleLog\n");

		Assert.Contains("grid/GuildBattleLogItem(Clone)/nickname: Bravo\ngrid/GuildBattleLogItem(Clone)/attacker: 공격자: Dave\ngrid/GuildBattleLogItem(Clone)/description: 대표 영웅전(", dave.Out);
		Assert.Contains("result: 승리\ngrid/GuildBattleLogItem(Clone)/rating: +5", dave.Out);
		Assert.Matches("userNickname: \\[.+\\] Dave\n", dave.Out);
		Assert.Contains("guildName: Bravo", dave.Out.Split("> show GuildDetailInfo")[1]);
		// Index 2 is the dump after Tab2 and index 3 the dump after Tab1.
		string[] logs = dave.Out.Split("> show GuildBattleLog");
		Assert.Contains("tabLabel (1): 방어 로그\n", logs[2]);
		Assert.Contains("attacker: 공격자: Dave", logs[3]);
		Assert.Contains("nickname: Dave\ngrid/GuildBattleActivityLogItem(Clone)/info: 길드원\ngrid/GuildBattleActivityLogItem(Clone)/ticket: 1", dave.Out);
		Assert.Contains("positionList/level: Lv.1\npositionList/nickname: Dave\npositionList (1)/level: Lv.1\npositionList (1)/nickname: Alice", dave.Out.Split("> show GuildMemberBattleFormation")[1]);     // his own hero first
		// Bravo's search is refused for having fewer than five members.
		Assert.Contains("worldLabel: 길드원 5명 이상이 필요합니다.", carol.Out);
		Assert.Contains("nickname: Alpha\ngrid/GuildBattleLogItem(Clone)/attacker: 공격자: Dave", carol.Out);
		Assert.Contains("result: 패배\ngrid/GuildBattleLogItem(Clone)/rating: 0", carol.Out);
		Assert.Contains("tabLabel (1): 방어 로그(방어 성공률: 0%)", carol.Out);
	}

	[Fact]
	public void RewardsAndTheGuildRankingByBattleTypeAndSeason()
	{
		// what the operators give the server: this season (the third) ends in two days, and its rewards
		State state = world.server.State;
		// Every battle type is put in season 3, ending two days from now.
		for (int i = 0; i < state.guildBattleInfo.seasonCount.Length; i++)
		{
			state.guildBattleInfo.seasonCount[i] = 3;
			state.guildBattleInfo.seasonFinishDate[i] = System.DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss");
		}
		// The reward lists are indexed by battle type minus one.
		state.guildBattleReward.rankingList[(int)eGuildBattleType.RepresentativeHero - 1].rewardItem = new[]
		{
			new GuildBattleRewardAsset { tier = 1, guildPointAmount = 500, asset = new[] { eAssetType.Jewel }, amount = new long[] { 300 } },
			new GuildBattleRewardAsset { tier = 2, guildPointAmount = 300, asset = new[] { eAssetType.Jewel }, amount = new long[] { 200 } },
		};
		state.guildBattleReward.rankingList[(int)eGuildBattleType.Elite - 1].rewardItem = new[]
		{
			new GuildBattleRewardAsset { tier = 1, guildPointAmount = 800, asset = new[] { eAssetType.Item }, amount = new long[] { 5 } },
		};
		// Fixed experience values, so the ranking numbers below are exact.
		Alpha.exp = 120;
		world.GuildOf("Carol").exp = 340;
		PlayRun run = world.Run("Eve", Battle + Fight + "call GuildMenuBattle.OnClick_Reward\nwait 1\nshow GuildBattleReward\ncall GuildBattleReward.OnClick_SelectPvP\ncall SelectUIItem[1].OnClick_Item\nwait 1\nshow GuildBattleReward\n" + GuildWorld.Close
			+ "call GuildMenuBattle.OnClick_Ranking\nwait 1\nshow GuildRanking\ncall GuildRanking.OnClick_SeleceBattleType\ncall SelectUIItem[1].OnClick_Item\nwait 1\nshow GuildRanking\n"
			+ "call GuildRankingItem[0].OnClick_GradeInfo\nwait 1\nshow ToolTip\ncall GuildRankingItem[1].OnClick_Item\nwait 1\nshow GuildDetailInfo\n" + GuildWorld.Close
			+ "call GuildRanking.OnClick_Next\nwait 1\nshow GuildRanking\ncall GuildRanking.OnClick_Prev\nwait 1\ncall GuildRanking.OnClick_SeleceSeason\ncall SelectUIItem[1].OnClick_Item\nwait 1\nshow GuildRanking\n");

		// Two days minus the seconds spent so far shows 1 day 23 hours.
		Assert.Contains("남은 시간: 1일 23시", run.Out);
		// Index 1 is the representative reward list and index 2 the elite list, picked through
		// SelectUIItem[1].
		string[] rewards = run.Out.Split("> show GuildBattleReward");
		Assert.Contains("currentPvPReward: 대표 영웅전\ngrid/GuildBattleRewardItem(Clone)/ranking: 1st\ngrid/GuildBattleRewardItem(Clone)/guildPoint: 길드 포인트 500점\ngrid/GuildBattleRewardItem(Clone)/assetAmount: 보석 300개", rewards[1]);
		// The tier-2 label breaks its line with CRLF, kept here as "\r\n".
		Assert.Contains("ranking: 2~\r\n3rd\ngrid/GuildBattleRewardItem(Clone)/guildPoint: 길드 포인트 300점", rewards[1]);
		Assert.Contains("currentPvPReward: 길드 엘리트전\ngrid/GuildBattleRewardItem(Clone)/ranking: 1st\ngrid/GuildBattleRewardItem(Clone)/guildPoint: 길드 포인트 800점\ngrid/GuildBattleRewardItem(Clone)/assetAmount: 축복의 보석 5개", rewards[2]);
		Assert.DoesNotContain("SelectUIItem(Clone)", rewards[1]);             // the type list opens on the tap
		string[] ranking = run.Out.Split("> show GuildRanking")[1..];     // [0]: as opened, no type picked
		Assert.Contains("pvpTypeLabel: 길드 경험치\n", ranking[0]);          // opened on its default type, Normal: the guilds by experience
		Assert.Contains("rank: 2\ngrid/GuildRankingItem(Clone)/guildName: Alpha\ngrid/GuildRankingItem(Clone)/rating: 170\n", ranking[0]);   // own guild listed first; 120 and the won battle's 50
		Assert.Contains("rank: 1\ngrid/GuildRankingItem(Clone)/guildName: Bravo\ngrid/GuildRankingItem(Clone)/rating: 340\n", ranking[0]);
		// Index 1 follows picking the representative type: Alpha is first by rating and Bravo has
		// 0.
		Assert.Contains("grid/GuildRankingItem(Clone)/rank: 1\ngrid/GuildRankingItem(Clone)/guildName: Alpha", ranking[1]);
		Assert.Contains("grid/GuildRankingItem(Clone)/rank: 2\ngrid/GuildRankingItem(Clone)/guildName: Bravo\ngrid/GuildRankingItem(Clone)/rating: 0", ranking[1]);
		Assert.Contains("pvpTypeLabel: 대표 영웅전\npvpSeasonLabel: 현재 시즌", ranking[1]);
		// The grade tooltip of the first ranked guild.
		Assert.Contains("text: 브론즈2", run.Out);
		Assert.Contains("guildName: Bravo", run.Out.Split("> show GuildDetailInfo")[1]);
		// Index 2 follows Next. The first page held both guilds, so the next page is empty.
		Assert.Contains("info: 랭킹 데이터가 없습니다.", ranking[2]);          // one page holds both guilds
		// Index 3 follows picking season 2.
		Assert.Contains("pvpSeasonLabel: 시즌 2", ranking[3]);
		Assert.Contains("info: 랭킹 데이터가 없습니다.", ranking[3]);          // no past season is kept
	}
}
