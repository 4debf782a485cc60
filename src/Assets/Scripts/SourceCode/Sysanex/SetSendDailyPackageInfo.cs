/*
 * Reply flag telling whether a daily package reward needs sending.
 */
using UnityEngine;

namespace Sysanex {
	public class SetSendDailyPackageInfo {
		public bool needToSendReward;
	}
}
