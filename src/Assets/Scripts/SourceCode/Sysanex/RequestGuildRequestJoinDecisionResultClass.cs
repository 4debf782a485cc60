/*
 * Holds the result code returned for a join-request accept or reject decision.
 */
using UnityEngine;

namespace Sysanex {
	public class RequestGuildRequestJoinDecisionResultClass {
		public eRequestGuildRequestJoinDecisionResult result;
	}
}
