/*
 * Holds the fixed table of thirteen world-map dungeons and the saved clear state of each one. The
 * WorldMapDungeonData constructor builds one WorldMapDungeonInfo for each level from 1 to 13. Each
 * info's level constructor fills in its enemy units, its reward list and its UI offset from a
 * hard-coded switch. Every field declared in WorldMapDungeonInfo is JsonIgnore, so ToJson writes
 * only the inherited state. SetData copies clearedCount and lastClearedTime back by list position.
 * SetCleared stamps a clear time that starts a 72-hour cooldown, and GetRemainSec turns that time
 * into remaining seconds for CanEnter, the two text formatters and GetRemainProgress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JsonFx.Json;
using Sysanex;

/// <summary>
/// Owns the ordered list of dungeons. Because level is not serialized, a dungeon's position in
/// dungeonList is the only link between it and its saved entry.
/// </summary>
public class WorldMapDungeonData
{
    /// <summary>
    /// After construction, index i holds the dungeon of level i + 1, so callers that hold a 1-based
    /// level subtract one, as GetRepresentationUnitName does.
    /// </summary>
    public List<WorldMapDungeonInfo> dungeonList = new List<WorldMapDungeonInfo>();

    /// <summary>
    /// Builds every dungeon's static table data up front, so SetData only has to overlay the saved
    /// state on existing entries.
    /// </summary>
    public WorldMapDungeonData()
    {
        // Levels 1 to 13 inclusive match the thirteen switch cases in WorldMapDungeonInfo one for
        // one. A level outside that range would give an entry with no units and only the soul-dust
        // reward.
        for (int i = 1; i <= 13; i++)
        {
            dungeonList.Add(new WorldMapDungeonInfo(i));
        }
    }

    /// <summary>
    /// dungeonLevel is 1-based: level 1 reads index 0 and level 13 reads index 12, so only 1 to 13
    /// are valid for the list the constructor builds.
    /// </summary>
    public string GetRepresentationUnitName(int dungeonLevel)
    {
        return UnitManager.GetUnitName(dungeonList[dungeonLevel - 1].representationUnit);
    }

    /// <summary>
    /// The output is one array element per dungeon in list order, carrying only the inherited
    /// WorldMapDungeonInfoClass members such as clearedCount and lastClearedTime. SetData reads
    /// this same shape back.
    /// </summary>
    public string ToJson()
    {
        return JsonWriter.Serialize(dungeonList);
    }

    public void SetData(string data)
    {
        // An empty string leaves every dungeon with the clear state it already holds.
        if (data == string.Empty)
        {
            return;
        }

        // The target type is the base class. Only its two state fields are copied below, and the
        // table data built by the constructors is left untouched.
        Sysanex.WorldMapDungeonInfoClass[] worldMapDungeonInfoClasses = JsonReader.Deserialize<Sysanex.WorldMapDungeonInfoClass[]>(data);

        // Entries are matched by position, so saved element i updates dungeonList[i], the dungeon
        // of level i + 1. The array may hold at most as many elements as dungeonList, and a
        // shorter array leaves the later dungeons unchanged.
        for (int i = 0; i < worldMapDungeonInfoClasses.Length; i++)
        {
            // Only the count and the timestamp are restored, so the cooldown computed by
            // GetRemainSec carries over from the saved clear time.
            dungeonList[i].clearedCount = worldMapDungeonInfoClasses[i].clearedCount;
            dungeonList[i].lastClearedTime = worldMapDungeonInfoClasses[i].lastClearedTime;
        }
    }
}

/// <summary>
/// One possible drop from a dungeon. The defaults are a drop rate of 1.0 and a count of exactly
/// one, and they stay in place for any field the WorldMapDungeonInfo constructor does not override,
/// such as the BlessingJewel dropRate.
/// </summary>
public class WorldMapDungeonRewardInfo
{
    public AssetInfoClass asset = new AssetInfoClass();
    public float dropRate = 1.0f;
    public int minDropCount = 1;
    public int maxDropCount = 1;
}

/// <summary>
/// Adds per-level table data to the saved clear state inherited from WorldMapDungeonInfoClass.
/// Every field declared here is JsonIgnore, so none of it is written by WorldMapDungeonData.ToJson
/// and all of it must come from a constructor.
/// </summary>
public class WorldMapDungeonInfo : WorldMapDungeonInfoClass
{
    /// <summary>
    /// This unit is also the first entry of unitList, and its name is what
    /// WorldMapDungeonData.GetRepresentationUnitName returns.
    /// </summary>
    [JsonIgnore]
    public Sysanex.eUnitID representationUnit;
    /// <summary>
    /// 1-based dungeon level. It selects the switch case below and also drives the soul-dust counts
    /// and GetNeedTicketAmountForReset.
    /// </summary>
    [JsonIgnore]
    public int level;
    [JsonIgnore]
    public List<Sysanex.eUnitID> unitList = new List<Sysanex.eUnitID>();
    [JsonIgnore]
    public List<WorldMapDungeonRewardInfo> worldMapDungeonRewardList = new List<WorldMapDungeonRewardInfo>();
    /// <summary>
    /// World position. Neither constructor sets it, so it stays zero until SetPos is called.
    /// </summary>
    [JsonIgnore]
    public Vector3 pos;
    /// <summary>
    /// Stays zero for levels 1, 2, 4, 5 and 6. The switch gives every other level its own nonzero
    /// offset.
    /// </summary>
    [JsonIgnore]
    public Vector2 remainTimeUIOffsetPos = Vector2.zero;

    /// <summary>
    /// Leaves level at 0 and both lists empty, with no soul-dust reward. Only the level constructor
    /// fills in table data.
    /// </summary>
    public WorldMapDungeonInfo()
    {

    }

    /// <summary>
    /// Each case puts the representative unit first in unitList, followed by two more units. It
    /// then appends three S-quality items at a 0.05 drop rate and one A-quality BlessingJewel that
    /// keeps the default drop rate of 1.0. Every .Last() call edits the reward just added, so each
    /// Add must come before its setters.
    /// </summary>
    public WorldMapDungeonInfo(int level)
    {
        this.level = level;

        // A level with no matching case skips straight to the soul-dust reward below, leaving
        // representationUnit at its enum default and unitList empty.
        switch (level)
        {
            case 1:
                representationUnit = Sysanex.eUnitID.Gargantuanclam;
                // Adding representationUnit first keeps it at index 0 of unitList in every case.
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Forager);
                unitList.Add(Sysanex.eUnitID.Unicorn);

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothHat;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                // dropRate is set only on the three S-quality entries. The BlessingJewel that
                // follows keeps 1.0.
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                // The BlessingJewel keeps maxDropCount 1 for levels 1 to 5. Levels 6 to 12 raise
                // it to 2 and level 13 raises it to 3, while minDropCount stays 1 throughout.
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                break;
            case 2:
                representationUnit = Sysanex.eUnitID.Warriortt;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Eldercactosewose);
                unitList.Add(Sysanex.eUnitID.Xxcrab);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherHat;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                break;
            case 3:
                representationUnit = Sysanex.eUnitID.Golem;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Hunternewx);
                unitList.Add(Sysanex.eUnitID.Sylphxx);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainHat;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                // This offset for the remaining-time label is set per dungeon. Levels that lack
                // this line keep Vector2.zero.
                remainTimeUIOffsetPos = new Vector2(2, 1);
                break;
            case 4:
                representationUnit = Sysanex.eUnitID.Greateogre;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Xoverlordbow);
                unitList.Add(Sysanex.eUnitID.Tyrserker);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateHat;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlatePants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                break;
            case 5:
                representationUnit = Sysanex.eUnitID.Armouredtroll;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Brazierimp);
                unitList.Add(Sysanex.eUnitID.Maiden);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                break;
            case 6:
                representationUnit = Sysanex.eUnitID.Major;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Marksmanewx);
                unitList.Add(Sysanex.eUnitID.White);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                // From level 6 on, up to two jewels may drop instead of one.
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                break;
            case 7:
                representationUnit = Sysanex.eUnitID.Bloodwarrior;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Horsearcher);
                unitList.Add(Sysanex.eUnitID.Cleric);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainPants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                // Levels 7 to 13 each set their own label offset after the rewards. The order does
                // not matter because the offset is independent of the list.
                remainTimeUIOffsetPos = new Vector2(5, 2);
                break;
            case 8:
                representationUnit = Sysanex.eUnitID.Goblinking;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Prowler);
                unitList.Add(Sysanex.eUnitID.Sorceressmn);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlatePants;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateShoes;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                remainTimeUIOffsetPos = new Vector2(3, -2);
                break;
            case 9:
                representationUnit = Sysanex.eUnitID.Siegeyeti;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Forestwardenbow);
                unitList.Add(Sysanex.eUnitID.Prophetoflight);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.SunStaff;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonClothGlove;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                remainTimeUIOffsetPos = new Vector2(8, -4);
                break;
            case 10:
                representationUnit = Sysanex.eUnitID.Decimator;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Boneshooter);
                unitList.Add(Sysanex.eUnitID.Eldershaman);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.SpiritBow;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonLeatherGlove;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                remainTimeUIOffsetPos = new Vector2(4, 2);
                break;
            case 11:
                representationUnit = Sysanex.eUnitID.Slitherblade;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Soulshooter);
                unitList.Add(Sysanex.eUnitID.Eldershaman);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.Excalibur;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonChainGlove;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                remainTimeUIOffsetPos = new Vector2(-2, 0);
                break;
            case 12:
                representationUnit = Sysanex.eUnitID.Emperor;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Horsearcher);
                unitList.Add(Sysanex.eUnitID.Prophetoflight);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.SunStaff;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateArmor;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.DungeonPlateGlove;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                worldMapDungeonRewardList.Last().maxDropCount = 2;
                remainTimeUIOffsetPos = new Vector2(4, -5);
                break;
            case 13:
                representationUnit = Sysanex.eUnitID.Heavyprotector;
                unitList.Add(representationUnit);
                unitList.Add(Sysanex.eUnitID.Hummingbird);
                unitList.Add(Sysanex.eUnitID.Eldershaman);
                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.SunStaff;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.SpiritBow;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.Excalibur;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.S;
                worldMapDungeonRewardList.Last().dropRate = 0.05f;

                worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
                worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
                worldMapDungeonRewardList.Last().asset.itemID = eItemID.BlessingJewel;
                worldMapDungeonRewardList.Last().asset.itemQuility = eItemQuality.A;
                // Level 13 is the only dungeon whose BlessingJewel can drop three.
                worldMapDungeonRewardList.Last().maxDropCount = 3;
                remainTimeUIOffsetPos = new Vector2(5, 10);
                break;
        }

        // This runs after the switch for every level, including unmatched ones, so each dungeon's
        // last reward is soul dust. soulInfo is dereferenced, so ItemData must return the
        // DustOfSoul item whenever this constructor runs.
        var soulInfo = Singleton<ItemData>.Instance.GetItem(Sysanex.eItemID.DustOfSoul);
        worldMapDungeonRewardList.Add(new WorldMapDungeonRewardInfo());
        worldMapDungeonRewardList.Last().asset.assetType = eAssetType.Item;
        worldMapDungeonRewardList.Last().asset.itemID = eItemID.DustOfSoul;
        // Unlike the table items, the soul-dust quality is read from the item data rather than
        // fixed here.
        worldMapDungeonRewardList.Last().asset.itemQuility = soulInfo.itemQuality;
        // Counts scale with level: level 4 gives 20 to 40 and level 13 gives 65 to 130, with the
        // maximum always twice the minimum.
        worldMapDungeonRewardList.Last().minDropCount = level * 5;
        worldMapDungeonRewardList.Last().maxDropCount = level * 5 * 2;
    }

    /// <summary>
    /// pos is JsonIgnore, so it is never restored from a save and has to be supplied here after
    /// construction.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        this.pos = pos;
    }

    /// <summary>
    /// Records a clear. The count goes into the save, and the new timestamp restarts the cooldown
    /// that GetRemainSec measures. CanEnter stays false until RESET_TIME seconds, less any artifact
    /// reduction, have passed.
    /// </summary>
    public void SetCleared()
    {
        clearedCount++;
        lastClearedTime = Util.Now();
    }

    /// <summary>
    /// GetRemainSec goes negative once the cooldown has passed, so the test is &lt;= 0 rather than
    /// == 0. A dungeon that has just been reset returns 0 and can be entered.
    /// </summary>
    public bool CanEnter()
    {
        return GetRemainSec() <= 0;
    }

    /// <summary>
    /// Returns the seconds left on the cooldown, measured from lastClearedTime. The result can be
    /// negative and is not clamped here, so GetRemainProgress clamps it itself.
    /// </summary>
    long GetRemainSec()
    {
        // With no stored clear time there is no cooldown; this is the state DoReset leaves.
        if (lastClearedTime == string.Empty)
        {
            return 0;
        }

        // The artifact ability value is scaled by 100 and rounded up, then multiplied by 60 below,
        // so each unit cuts 60 seconds off the cooldown. For example, a value of 0.25 gives 25, or
        // 1500 seconds.
        var artifactAdduction = Mathf.CeilToInt(Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.WorldMapDungeonTimer) * 100);

        // Example: with 3600 seconds elapsed and an artifact reduction of 25, the result is 259200
        // - (3600 + 1500) = 254100 seconds.
        return RESET_TIME - (Util.GetDiffSec(Util.Now(), lastClearedTime) + (artifactAdduction * 60));
    }
    
    /// <summary>
    /// The ticket cost rises by one per band of four levels: 1 to 4 cost 1, 5 to 8 cost 2, 9 to 12
    /// cost 3, and anything above 12 costs 4. A level of 0 or below falls into the first band.
    /// </summary>
    public int GetNeedTicketAmountForReset()
    {
        if (level <= 4)
        {
            return 1;
        }
        else if (level <= 8)
        {
            return 2;
        }
        else if (level <= 12)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }

    /// <summary>
    /// Clears only the timestamp, so the cooldown ends at once while clearedCount is kept.
    /// </summary>
    public void DoReset()
    {
        lastClearedTime = string.Empty;
    }

    /// <summary>
    /// Cooldown length in seconds: 259200 is 72 hours. The same literal caps offline gold in
    /// WorldMapMinerInfo.SetStartedMining.
    /// </summary>
    const long RESET_TIME = 259200;

    /// <summary>
    /// Shows at most two adjacent units: day with hour, or hour with minute. When the smaller unit
    /// is zero only the larger is shown. For example, day 1, hour 0, min 30 shows just the day, and
    /// hour 2, min 15 shows both.
    /// </summary>
    public string GetRemainTime()
    {
        // The breakdown into day, hour, min and sec fields comes from Util.GetRemainTimeInfo. This
        // method only chooses which of them to print.
        var remain = Util.GetRemainTimeInfo(GetRemainSec());

        if (remain.day > 0)
        {
            if (remain.hour > 0)
            {
                // Each number is followed by its unit label looked up through Locale.Text, so the
                // visible words follow the active locale.
                return string.Format("{0}{1} {2}{3}", remain.day, Locale.Text("일"), remain.hour, Locale.Text("시"));
            }
            else
            {
                // The day is shown alone whenever hour is zero, even if minutes remain.
                return string.Format("{0}{1}", remain.day, Locale.Text("일"));
            }
        }
        else
        {
            if (remain.hour > 0)
            {
                if (remain.min > 0)
                {
                    // Seconds are never shown alongside hours or minutes.
                    return string.Format("{0}{1} {2}{3}", remain.hour, Locale.Text("시"), remain.min, Locale.Text("분"));
                }
                else
                {
                    return string.Format("{0}{1}", remain.hour, Locale.Text("시"));
                }
            }
            else
            {
                if (remain.min > 0)
                {
                    // Below an hour only minutes are shown, so min 3, sec 40 reads as three
                    // minutes.
                    return string.Format("{0}{1}", remain.min, Locale.Text("분"));
                }
                else
                {
                    // This branch is reached only when day, hour and min are all zero.
                    return string.Format("{0}{1}", remain.sec, Locale.Text("초"));
                }
            }
        }
    }

    /// <summary>
    /// Single-unit variant of GetRemainTime: shows only the largest nonzero of day, hour and min,
    /// falling back to seconds. For example, hour 2, min 45 shows just the hour.
    /// </summary>
    public string GetRemainTimeShort()
    {
        var remain = Util.GetRemainTimeInfo(GetRemainSec());

        if (remain.day > 0)
        {
            // A day count hides everything smaller, so day 1, hour 23 shows only the day.
            return string.Format("{0}{1}", remain.day, Locale.Text("일"));
        }
        else
        {
            if (remain.hour > 0)
            {
                return string.Format("{0}{1}", remain.hour, Locale.Text("시"));
            }
            else
            {
                if (remain.min > 0)
                {
                    return string.Format("{0}{1}", remain.min, Locale.Text("분"));
                }
                else
                {
                    return string.Format("{0}{1}", remain.sec, Locale.Text("초"));
                }
            }
        }
    }

    /// <summary>
    /// Returns the fraction of the cooldown already elapsed: remaining seconds over RESET_TIME,
    /// clamped to 0..1 and inverted. For example, 64800 seconds left gives 1 - 0.25 = 0.75, and a
    /// negative remainder or no clear time gives 1. Any artifact reduction makes the value start
    /// above 0 right after a clear.
    /// </summary>
    public float GetRemainProgress()
    {
        return 1 - Mathf.Clamp(GetRemainSec() / (float)RESET_TIME, 0, 1);
    }
}
