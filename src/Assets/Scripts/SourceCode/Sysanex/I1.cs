/*
 * Holds two ObscuredInt arrays, a of length 8 and b of length 7, allocated at construction.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Sysanex {
	public class I1 {
		public ObscuredInt[] a = new ObscuredInt[8];
		public ObscuredInt[] b = new ObscuredInt[7];
	}
}
