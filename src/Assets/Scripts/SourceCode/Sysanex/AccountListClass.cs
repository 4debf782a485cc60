/*
 * Wraps an array of ServerAccountInfo entries in the field named list.
 */
using UnityEngine;

namespace Sysanex {
	public class AccountListClass {
		public ServerAccountInfo[] list;
	}
}
