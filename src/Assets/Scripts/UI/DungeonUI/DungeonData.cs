/*
 * Keeps three dungeon entries in fixed order, Swamp, DragonLair, Hell, and saves or restores their
 * max clear levels through JsonFx.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Sysanex;

public class DungeonData
{
	private List<DungeonInfo> dungeonList = new List<DungeonInfo>();

	public DungeonData()
	{
		dungeonList.Add(new DungeonInfo(eDungeonType.Swamp));
		dungeonList.Add(new DungeonInfo(eDungeonType.DragonLair));
		dungeonList.Add(new DungeonInfo(eDungeonType.Hell));
	}

	public void Update()
	{
	}

	public List<DungeonInfo> GetDungeonList()
	{
		return dungeonList;
	}

	public string ToJson()
	{
		return JsonWriter.Serialize(dungeonList);
	}

	public void SetData(string data)
	{
		// Empty input keeps the defaults the constructor created.
		if (data == string.Empty)
			return;

		DungeonInfo[] savedData = JsonReader.Deserialize<DungeonInfo[]>(data);
		// Restores by position, not by dungeonType, and stops at the shorter list; two saved
		// entries update only Swamp and DragonLair, leaving Hell at its default.
		for (int i = 0; i < savedData.Length && i < dungeonList.Count; i++)
		{
			dungeonList[i].maxClearLevel = savedData[i].maxClearLevel;
		}
	}
}
