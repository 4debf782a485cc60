/*
 * Coupon redemption request: user ID and coupon number, serialized by ToJson.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestCouponClass {
		public string userID;
		public string couponNo;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
