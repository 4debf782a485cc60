/*
 * Event report request with the same event fields as EventInfoClass, except it sends a string
 * userID, widens eventValue to long, and has no event number or nickname.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestSendEventInfo {
		public string userID;
		public eEventType eventType;
		public long eventValue;
		public eItemID itemID;
		public eItemQuality itemQuality;
		public eEventResult eventResult;
		public string addData;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
