/*
 * One ranking group holding its tiered PvP reward entries.
 */
using UnityEngine;

namespace Sysanex {
	public class PvPRewardRanking {
		public PvPRewardAsset[] rewardItem;
	}
}
