/*
 * Purchase request body: app package, user, client version and OS, product, transaction, receipt,
 * validation result, market and token; purchasedResult starts as Cancelled until set.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestBillingClass {
		public string package;
		public string userID;
		public Version clientVersion;
		public eSystemOS clientOS;
		public string productID;
		public string transactionID;
		public string receipt;
		public eValidateResult validateResult;
		public eMarketType market;
		public string purchasedToken;
		public ePurchaseResult purchasedResult = ePurchaseResult.Cancelled;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
