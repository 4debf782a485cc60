/*
 * Artifact state: grade and level start at 1, neither purchased nor allocated.
 */
using UnityEngine;

namespace Sysanex {
	public class UserArtifactInfoClass {
		public int grade = 1;
		public int level = 1;
		public bool purchased;
		public bool allocated;
	}
}
