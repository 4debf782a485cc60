/*
 * One event record: its number, the user, event type and value, item and quality, result and an
 * extra data string.
 */
using UnityEngine;

namespace Sysanex {
	public class EventInfoClass {
		public int eventNo;
		public int userNo;
		public string userNickName;
		public eEventType eventType;
		public int eventValue;
		public eItemID itemID;
		public eItemQuality itemQuality;
		public eEventResult eventResult;
		public string addData;
	}
}
