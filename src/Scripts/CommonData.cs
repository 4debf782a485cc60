/// <summary>
/// Owns the shared PvP and guild-battle data objects and creates all four in its constructor;
/// Update ticks only pvpInfo and guildBattleInfo.
/// </summary>
public class CommonData
{
	public PvPInfo pvpInfo;

	public PvPRewardInfo pvpRewardInfo;

	public GuildBattleInfo guildBattleInfo;

	public GuildBattleRewardInfo guildBattleRewardInfo;

	public CommonData()
	{
		this.pvpInfo = new PvPInfo();
		this.pvpRewardInfo = new PvPRewardInfo();
		this.guildBattleInfo = new GuildBattleInfo();
		this.guildBattleRewardInfo = new GuildBattleRewardInfo();
	}

	public void Update()
	{
		this.pvpInfo.Update();
		this.guildBattleInfo.Update();
	}
}
