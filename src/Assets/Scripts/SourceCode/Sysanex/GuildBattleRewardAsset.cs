/*
 * Reward row for one tier: guild points plus asset type and amount arrays.
 */
using UnityEngine;

namespace Sysanex {
	public class GuildBattleRewardAsset {
		public int tier;
		public int guildPointAmount;
		public eAssetType[] asset;
		public long[] amount;
	}
}
