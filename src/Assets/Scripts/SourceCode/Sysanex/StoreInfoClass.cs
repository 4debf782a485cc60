/*
 * Store purchase tracking: use time, counts and event date; strings start empty.
 */
using UnityEngine;

namespace Sysanex {
	public class StoreInfoClass {
		public string useTime = string.Empty;
		public int purchaseCount;
		public string purchaseEventDate = string.Empty;
		public int totalPurchaseCount;
	}
}
