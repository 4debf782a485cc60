/*
 * Holds a coupon redemption outcome together with an integer coupon type.
 */
using UnityEngine;

namespace Sysanex {
	public class CouponResultClass {
		public eCouponResult result;
		public int couponType;
	}
}
