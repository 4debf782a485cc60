/*
 * Holds the army member list and when it was loaded, and gates reloading behind a 600-second wait
 * counted from that load time.
 */
using UnityEngine;

namespace Sysanex {
	public class ArmyUserDataClass {
		public ArmyUserInfoClass[] armyUserList;
		public string loadedStageUserDataTime = string.Empty;

		const long RESET_TIME = 600;

		long GetRemainSec() {
			// An empty load time counts as nothing remaining, so CanUpdate is true before the
			// first load.
			if ( loadedStageUserDataTime == string.Empty ) {
				return 0;
			}

			return RESET_TIME - Util.GetDiffSec(Util.Now(), loadedStageUserDataTime);
		}

		public bool CanUpdate() {
			return GetRemainSec() <= 0;
		}

		public float GetRemainProgress() {
			// Loaded 150 seconds ago, 450 seconds remain and 450/600 = 0.75, so progress is 0.25;
			// after 600 seconds the clamp keeps progress at 1.
			return 1 - Mathf.Clamp(GetRemainSec() / (float)RESET_TIME, 0, 1);
		}

		public string GetRemainTime() {
			RemainTimeInfo remain = Util.GetRemainTimeInfo(GetRemainSec());

			if ( remain.hour > 0 ) {
				return string.Format("{0}{1} {2}{3}", remain.hour, Locale.Text("시"), remain.min, Locale.Text("분"));
			}

			if ( remain.min > 0 ) {
				return string.Format("{0}{1} {2}{3}", remain.min, Locale.Text("분"), remain.sec, Locale.Text("초"));
			}

			return string.Format("{0}{1}", Mathf.Clamp(remain.sec, 0, 60), Locale.Text("초"));
		}
	}
}
