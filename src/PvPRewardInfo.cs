/*
 * Loads the PvP reward rankings, one entry per ePvPType, through a GetPvPRewardInfo request sent
 * from the constructor. OnResult stores the list on success or shows a retry popup. Unlike
 * PvPInfo, nothing here requests again.
 */
using Sysanex;

public class PvPRewardInfo : PvPRewardInfoClass, iWWWResult
{
	public PvPRewardInfo()
	{
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetPvPRewardInfo);
	}

	public PvPRewardRanking GetRankingList(ePvPType pvpType)
	{
		return rankingList[(int)pvpType];
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.GetPvPRewardInfo)
		{
			if (result == eServerResult.Success)
			{
				PvPRewardInfoClass pvpRewardInfoClass = (PvPRewardInfoClass)data;
				rankingList = pvpRewardInfoClass.rankingList;
			}
			else
			{
				SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.RetryConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
			}
		}
	}
}
