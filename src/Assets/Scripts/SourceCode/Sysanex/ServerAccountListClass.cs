/*
 * Container holding an array of ServerAccountInfo entries.
 */
using UnityEngine;

namespace Sysanex {
	public class ServerAccountListClass {
		public ServerAccountInfo[] list;
	}
}
