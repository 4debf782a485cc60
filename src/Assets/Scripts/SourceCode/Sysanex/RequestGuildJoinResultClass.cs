/*
 * Holds the result code returned for a guild join request.
 */
using UnityEngine;

namespace Sysanex {
	public class RequestGuildJoinResultClass {
		public eRequestGuildJoinResult result;
	}
}
