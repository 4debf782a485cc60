/*
 * Result of a connection check: whether the client may connect, remaining turns, server time, URL
 * and version, an optional system popup with its text, and pending mail.
 */
using UnityEngine;

namespace Sysanex {
	public class CheckConnectClass {
		public bool canConnect;
		public int remainMyConnectTurnCount;
		public string serverTime;
		public string serverURL;
		public Version serverVersion;
		public eSystemPopupType systemPopup;
		public int systemPopupID;
		public string systemMessageTitle;
		public string systemMessageContent;
		public string systemMessageButton;
		public string finishTime;
		public int lastChatNo;
		public int respectCount;
		public bool canAttendanceReward;
		public MailInfoClass[] mailList;
	}
}
