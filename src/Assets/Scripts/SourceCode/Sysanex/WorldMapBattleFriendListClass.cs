/*
 * Wraps an array of SaveDataClass records and serializes the whole wrapper to JSON with JsonFx.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class WorldMapBattleFriendListClass {
		public SaveDataClass[] userSaveDataList;

		public string ToJson() {
			string json = JsonWriter.Serialize(this);
			return json;
		}
	}
}
