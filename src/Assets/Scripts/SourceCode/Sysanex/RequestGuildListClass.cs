/*
 * Guild list request filtered by a search string and language.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class RequestGuildListClass {
		public string search;
		public eSupportLanguage language;

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}
	}
}
