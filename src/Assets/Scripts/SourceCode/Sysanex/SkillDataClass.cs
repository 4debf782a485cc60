/*
 * One skill entry; level starts at 1 unless set otherwise.
 */
using UnityEngine;

namespace Sysanex {
	public class SkillDataClass {
		public eSkillID skillID;
		public int level = 1;
	}
}
