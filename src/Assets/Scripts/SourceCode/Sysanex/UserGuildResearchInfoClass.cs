/*
 * Groups guild master research levels with per-user research progress lists.
 */
using UnityEngine;

namespace Sysanex {
	public class UserGuildResearchInfoClass {
		public UserGuildResearchMasterInfoClass[] masterResearchList;
		public UserGuildResearchUserInfoClass[] userResearchList;
	}
}
