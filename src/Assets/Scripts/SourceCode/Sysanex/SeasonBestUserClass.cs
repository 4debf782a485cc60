/*
 * Small user summary: number, nickname and portrait index.
 */
using UnityEngine;

namespace Sysanex {
	public class SeasonBestUserClass {
		public int userNo;
		public string nickname;
		public int portrait;
	}
}
