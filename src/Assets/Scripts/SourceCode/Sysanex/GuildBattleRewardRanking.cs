/*
 * One ranking group holding its tiered guild battle reward entries.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleRewardRanking {
		public GuildBattleRewardAsset[] rewardItem;
	}
}
