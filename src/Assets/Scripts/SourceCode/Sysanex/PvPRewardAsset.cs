/*
 * Reward row for one tier: asset type and amount arrays.
 */
using UnityEngine;

namespace Sysanex {
	public class PvPRewardAsset {
		public int tier;
		public eAssetType[] asset;
		public long[] amount;
	}
}
