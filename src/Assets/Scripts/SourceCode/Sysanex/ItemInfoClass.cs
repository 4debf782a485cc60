/*
 * Wraps a single I1 instance, created when the item info is constructed.
 */
using UnityEngine;

namespace Sysanex {
	public class ItemInfoClass {
		public I1 i1 = new I1();
	}
}
