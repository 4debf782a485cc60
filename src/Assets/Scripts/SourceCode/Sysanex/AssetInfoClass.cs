/*
 * Describes one asset entry with item, quality, reinforce level and two seeds; amount defaults to
 * 1.
 */
using UnityEngine;

namespace Sysanex {
	public class AssetInfoClass {
		public eAssetType assetType;
		public eItemID itemID;
		public eItemQuality itemQuility;
		public long amount = 1;
		public int reinforce;
		public int randomSeed;
		public int randomSeed2;
	}
}
