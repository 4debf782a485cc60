/*
 * Fetches guild battle reward rankings once, from the constructor, and stores the returned ranking
 * list for lookup by battle type.
 */
using Sysanex;

public class GuildBattleRewardInfo : GuildBattleRewardInfoClass, iWWWResult
{
	private bool request;

	public GuildBattleRewardInfo()
	{
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetGuildBattleRewardInfo);
	}

	public GuildBattleRewardRanking GetRankingList(eGuildBattleType pvpType)
	{
		// Battle type 1 maps to element 0.
		return rankingList[(int)(pvpType - 1)];
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.GetGuildBattleRewardInfo)
		{
			if (result == eServerResult.Success)
			{
				GuildBattleRewardInfoClass guildBattleRewardInfoClass = (GuildBattleRewardInfoClass)data;
				rankingList = guildBattleRewardInfoClass.rankingList;
			}
			else
			{
				// On failure the previous ranking list stays in place and a retry popup is shown;
				// nothing here fetches again.
				SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.RetryConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
			}
			request = false;
		}
	}
}
