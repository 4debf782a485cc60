/*
 * User data request identifying the user, app package, client version and OS details, plus device
 * model, device type and graphics device name.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestUserDataClass {
		public string userID;
		public string userGID;
		public string package;
		public Version clientVersion;
		public eSystemOS clientOS;
		public string clientOSDetail;
		public string deviceModel;
		public string deviceType;
		public string graphicDeviceName;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
