/*
 * Tracks progress through a fixed chain of 23 missions. The current mission is the first one not
 * both completed and rewarded. Only completion and reward flags are saved and restored, by list
 * position.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using Sysanex;

public class MissionInfo : MissionInfoClass
{
    public MissionInfo()
    {

    }
    
    public MissionInfo(eMissionID id)
    {
        missionID = id;
    }
}

public class MissionData 
{
    public List<MissionInfo> missionList = new List<MissionInfo>();

    public MissionData()
    {
        // Creates one entry per mission ID 0 to 22 in order; GetCurrentMission and SetData depend
        // on that order.
        for (int i = 0; i < 23; i++)
        {
            missionList.Add(new MissionInfo((eMissionID)i));
        }
    }

    public MissionInfo GetCurrentMission()
    {
        for (int i = 0; i < missionList.Count; i++)
        {
            MissionInfo info = missionList[i];
            // A mission still counts as current after completion until its reward has been taken.
            // Null is returned once all are done.
            if (!info.completed || !info.getReward)
                return info;
        }

        return null;
    }

    public string ToJson()
    {
        return JsonWriter.Serialize(missionList);
    }

    public void SetData(string data)
    {
        if (data == string.Empty)
            return;

        MissionInfoClass[] list = JsonReader.Deserialize<MissionInfoClass[]>(data);
        for (int i = 0; i < list.Length; i++)
        {
            // Restores by position, so the saved array must be in ID order; more than 23 entries
            // throws, and fewer leave the rest at their defaults.
            missionList[i].completed = list[i].completed;
            missionList[i].getReward = list[i].getReward;
        }
    }
}
