/*
 * Container holding an array of event info entries.
 */
using UnityEngine;

namespace Sysanex {
	public class EventDataClass {
		public EventInfoClass[] eventInfoList;
	}
}
