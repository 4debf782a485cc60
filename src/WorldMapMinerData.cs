/*
 * Keeps three world-map miners and their saved state. It ticks each miner every frame, serializes
 * them to JSON and restores them from JSON by list position. It sums and pays out the gold the
 * purchased miners collected while offline, then shows a toast. Serialization also compares each
 * miner's level with a shadow value set at load and, on a mismatch, reports once to the server.
 */
using JsonFx.Json;
using Sysanex;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapMinerData : MonoBehaviour, iWWWResult
{

    private List<WorldMapMinerInfo> minerList = new List<WorldMapMinerInfo>();
    
    /// <summary>
    /// Makes sure the SetBlock report is sent at most once for the lifetime of this component.
    /// </summary>
    bool reportBlock = false;

    public WorldMapMinerData()
    {
        minerList.Add(new WorldMapMinerInfo(1, eMinerType.ProbationaryMiner));
        minerList.Add(new WorldMapMinerInfo(1, eMinerType.Miner));
        minerList.Add(new WorldMapMinerInfo(1, eMinerType.ExpertMinder));
    }

    public void Update()
    {
        for (int i = 0; i < minerList.Count; ++i)
        {
            minerList[i].Update();
        }
    }

    /// <summary>
    /// SetData stores prevLevel as twice the loaded level. Any miner whose level no longer matches
    /// that shadow (level 3 needs prevLevel 6) triggers the SetBlock report. The list is still
    /// serialized afterward. Code that changes a level therefore has to keep prevLevel at twice the
    /// level.
    /// </summary>
    public string ToJson()
    {
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            if (miner.level * 2 != miner.prevLevel)
            {
                if (!reportBlock)
                {
                    reportBlock = true;

                    SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SetBlock, eHackType.MemoryHack, "Mine");
                }
            }
        }

        return JsonWriter.Serialize(minerList);
    }

    /// <summary>
    /// Saved entries are applied by position onto the three miners created in the constructor, so a
    /// saved array longer than three throws when it is indexed.
    /// </summary>
    public void SetData(string data)
    {
        if (data == string.Empty)
        {
            return;
        }
        var list = JsonReader.Deserialize<WorldMapMinerInfoClass[]>(data);
        for (int i = 0; i < list.Length; ++i)
        {
            minerList[i].purchased = list[i].purchased;
            minerList[i].level = list[i].level;
            minerList[i].prevLevel = list[i].level * 2;
        }
    }

    public List<WorldMapMinerInfo> GetMinerList(int mineLevel)
    {
        List<WorldMapMinerInfo> retList = new List<WorldMapMinerInfo>();
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            if (miner.mineLevel == mineLevel)
            {
                retList.Add(miner);
            }
        }

        return retList;
    }

    public void SetStartMining()
    {
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            miner.SetStartedMining();
        }
    }

    private long GetOfflineAccureGoldAmount()
    {
        long gold = 0;
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            if (!miner.purchased)
            {
                continue;
            }
            gold += miner.GetOfflineAccureGold();
        }

        return gold;
    }

    public bool CanGetOfflineAccureGold()
    {
        if (GetOfflineAccureGoldAmount() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The amount is read twice, once to grant it and once for the toast, so the miners must be
    /// reset only after both reads. The reset runs on every miner, purchased or not.
    /// </summary>
    public void GetOfflineAccureGold()
    {
        Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, GetOfflineAccureGoldAmount());
        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, string.Format(Locale.Text("{0} {1}{2}을 획득했습니다"), Util.GetAssetString(eAssetType.Gold), GetOfflineAccureGoldAmount().ToNumberFormat(), Util.GetAssetAmountString(eAssetType.Gold)), 0, 2.3f);
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            miner.ResetOfflineAccureGold();
        }
    }

    /// <summary>
    /// Mine level 2 requires 3000; level 1 and every other value require 500.
    /// </summary>
    public int GetNeedLevelToEnter(int mineLevel)
    {
        switch (mineLevel)
        {
            case 1:
                return 500;
            case 2:
                return 3000;
        }

        return 500;
    }

    public bool IsOpenMine(int mineLevel)
    {
        for (int i = 0; i < minerList.Count; ++i)
        {
            var miner = minerList[i];
            if (miner.purchased)
            {
                return true;
            }          
        }
        return false;
    }

    /// <summary>
    /// Server responses, including the one for the SetBlock report, are ignored.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
    }
}
