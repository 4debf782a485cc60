/*
 * Holds one ArchivementInfo per eArchivementID from 0 through TeamMember, so a list index equals
 * the ID's value. The list is saved as JSON and restored by position.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Sysanex;

//-------------------------------------------------------------------------------------------
// ArchivementData
// 유저의 업적 목록 (eArchivementID 순서)
public class ArchivementData
{
    public List<ArchivementInfo> list = new List<ArchivementInfo>();

    public ArchivementData()
    {
        for (int i = 0; i <= (int)eArchivementID.TeamMember; i++)
        {
            list.Add(new ArchivementInfo((eArchivementID)i));
        }
    }

    public void IncreaseCount(eArchivementID archivementID, long count)
    {
        // Indexing by ID relies on that order. An ID past TeamMember is out of the list's range.
        list[(int)archivementID].count += count;
    }

    public string ToJson()
    {
        return JsonWriter.Serialize(list);
    }

    public void SetData(string data)
    {
        // An empty string leaves the fresh entries unchanged.
        if (data == string.Empty)
            return;

        ArchivementInfo[] savedData = JsonReader.Deserialize<ArchivementInfo[]>(data);
        // Only the overlap of the saved and current lengths is copied. Only level and count are
        // restored, and each entry keeps its own ID.
        for (int i = 0; i < savedData.Length && i < list.Count; i++)
        {
            list[i].level = savedData[i].level;
            list[i].count = savedData[i].count;
        }
    }
}
