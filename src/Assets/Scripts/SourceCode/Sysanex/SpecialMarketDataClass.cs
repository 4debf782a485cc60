/*
 * Saved day number plus purchased item numbers; the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sysanex {
	public class SpecialMarketDataClass {
		public int savedDay;
		public List<int> purchasedItemList = new List<int>();
	}
}
