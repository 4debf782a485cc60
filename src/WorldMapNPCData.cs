/*
 * Holds the six world-map NPC spots, each fixed to a building, a facing direction and an assigned
 * NPC. It looks spots up by index or by NPC and saves their level and spot index to JSON.
 * WorldMapNPCInfo adds per-level rules on top of the saved fields: honor needed to level up,
 * production time, progress toward the level cap of 5, and the animation and sprite names taken
 * from the NPC enum.
 */
using JsonFx.Json;
using Sysanex;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapNPCData
{
    public List<WorldMapNPCInfo> npcList = new List<WorldMapNPCInfo>();

    /// <summary>
    /// Each spot's spotIndex starts equal to its list position; the spot IDs, directions and NPCs
    /// are fixed here and are not read from saved data.
    /// </summary>
    public WorldMapNPCData()
    {
        for(int i =0; i < 6; ++i)
        {
            npcList.Add(new WorldMapNPCInfo() { spotIndex = i });
        }

        npcList[0].spotID = eNPCSpotID.WorkerBase;
        npcList[0].direction = ePosDirection.Left;
        npcList[0].allocatedNPC = eNPCID.Worker;

        npcList[1].spotID = eNPCSpotID.Garden;
        npcList[1].direction = ePosDirection.Right;
        npcList[1].allocatedNPC = eNPCID.Gardener;

        npcList[2].spotID = eNPCSpotID.Forest;
        npcList[2].direction = ePosDirection.Left;
        npcList[2].allocatedNPC = eNPCID.Logger;

        npcList[3].spotID = eNPCSpotID.AlchemistWorkshop;
        npcList[3].direction = ePosDirection.Right;
        npcList[3].allocatedNPC = eNPCID.Alchemist;

        npcList[4].spotID = eNPCSpotID.Smithy;
        npcList[4].direction = ePosDirection.Left;
        npcList[4].allocatedNPC = eNPCID.Smith;

        npcList[5].spotID = eNPCSpotID.SpecialShop;
        npcList[5].direction = ePosDirection.Left;
        npcList[5].allocatedNPC = eNPCID.Merchant;
    }

    /// <summary>
    /// GetSpotLevelNPC returns null when no spot has that index, so SetPos then throws.
    /// </summary>
    public void SetPos(int spotIndex, Vector3 pos)
    {
        var spotLevelNPC = GetSpotLevelNPC(spotIndex);
        spotLevelNPC.SetPos(pos);
    }

    WorldMapNPCInfo GetSpotLevelNPC(int spotIndex)
    {
        for (int i = 0; i < npcList.Count; ++i)
        {
            if (npcList[i].spotIndex == spotIndex)
            {
                return npcList[i];
            }
        }
        return null;
    }

    public WorldMapNPCInfo GetNPC(eNPCID npc)
    {
        for (int i = 0; i < npcList.Count; ++i)
        {
            if (npcList[i].allocatedNPC == npc)
            {
                return npcList[i];
            }
        }
        return null;
    }

    public string ToJson()
    {
        return JsonWriter.Serialize(npcList);
    }

    /// <summary>
    /// Saved entries overwrite level and spotIndex by list position. A loaded spotIndex can
    /// therefore differ from the position, and that changes what GetSpotLevelNPC finds.
    /// </summary>
    public void SetData(string data)
    {
        if (data == string.Empty)
        {
            return;
        }
        var list = JsonReader.Deserialize<WorldMapNPCInfoClass[]>(data);
        for (int i = 0; i < list.Length; ++i)
        {
            npcList[i].level = list[i].level;
            npcList[i].spotIndex = list[i].spotIndex;
        }
    }
}

public class WorldMapNPCInfo : WorldMapNPCInfoClass
{
    private const int MAX_LEVEL = 5;

    /// <summary>
    /// The fields marked JsonIgnore (spotID, pos, direction) are left out of ToJson, so they come
    /// only from the constructor and SetPos.
    /// </summary>
    [JsonIgnore]
    public eNPCSpotID spotID;
    [JsonIgnore]
    public Vector3 pos;
    [JsonIgnore]
    public ePosDirection direction;

    public WorldMapNPCInfo()
    {
    }

    public WorldMapNPCInfo(eNPCID id)
    {
    }

    public void SetPos(Vector3 pos)
    {
        this.pos = pos;
    }

    /// <summary>
    /// A spot counts as empty only when it is the Forest or None spot and has no NPC assigned.
    /// </summary>
    public bool IsEmpty()
    {
        if (spotID == eNPCSpotID.Forest || spotID == eNPCSpotID.None)
        {
            if (allocatedNPC == eNPCID.None)
            {
                return true;
            }
        }
        return false;
    }

    public string GetUnitAniName()
    {
        return allocatedNPC.ToString();
    }

    /// <summary>
    /// Uses the lower-cased enum name, for example Logger becomes "logger".
    /// </summary>
    public string GetUnitSprite()
    {
        return allocatedNPC.ToString().ToLower();
    }


    /// <summary>
    /// Levels 1 to 4 need 200, 500, 1000 and 2000 honor; every other level falls back to 2000.
    /// </summary>
    public int GetAmountHonorForLevelUp()
    {
        if (level == 1)
        {
            return 200;
        }
        else if (level == 2)
        {
            return 500;
        }
        else if (level == 3)
        {
            return 1000;
        }
        else if (level == 4)
        {
            return 2000;
        }

        return 2000;
    }

    public string GetProductTimeInfo(int increaseLevel = 0)
    {
        var info = Util.GetRemainTimeInfo(GetProductSpeed(increaseLevel));
        if (info.sec == 0)
        {
            return string.Format("{0}{1}", info.min, Locale.Text("분"));
        }
        return string.Format("{0}{1} {2}{3}", info.min, Locale.Text("분"), info.sec, Locale.Text("초"));
    }

    /// <summary>
    /// Each effective level lowers the value by 2 from a base. A Logger takes 110 at level 1 and
    /// 102 at level 5, a Gardener takes 90 at level 1 and 82 at level 5, and every other NPC gets
    /// 999.
    /// </summary>
    public long GetProductSpeed(int increaseLevel = 0)
    {
        if (allocatedNPC == eNPCID.Logger)
            return 110 - ((level + increaseLevel - 1) * 2);

        if (allocatedNPC == eNPCID.Gardener)
            return 90 - ((level + increaseLevel - 1) * 2);

        return 999;
    }

    public string GetNPCInfo()
    {
        if (allocatedNPC == eNPCID.Logger)
        {
            return Locale.Text("벌목꾼은 연금술, 건축등에 쓰이는 목재를 생산합니다.");
        }
        else if (allocatedNPC == eNPCID.Gardener)
        {
            return Locale.Text("정원사는 화단에서 연금술등의 재료로 쓰이는 꽃, 약초등을 채집합니다.");
        }

        return string.Empty;
    }

    public bool IsMaxLevel()
    {
        return level >= MAX_LEVEL;
    }

    /// <summary>
    /// Clamping keeps the level between 0 and MAX_LEVEL, so repeated calls stop at 5.
    /// </summary>
    public void DoLevelUp()
    {
        level = Mathf.Clamp(level + 1, 0, MAX_LEVEL);
    }

    /// <summary>
    /// Returns the fraction of MAX_LEVEL reached, capped at 1; level 3 with increaseLevel 1 gives
    /// 4/5 = 0.8.
    /// </summary>
    public float GetProgress(int increaseLevel = 0)
    {
        return Mathf.Clamp((float)(level + increaseLevel) / MAX_LEVEL, 0, 1);
    }
}
