using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Tracks damage per hero for four battle groups: stage, dungeon, PvP and guild head hero battle.
/// Each group has its own dictionary and per-damage-type total array. AddHero registers heroes,
/// AddDamage accumulates damage and each hero's share of the group total, and the reset and clear
/// methods remove entries or zero them. A display side polls IsNeedUpdate and then calls SetUpdate,
/// which returns a list sorted by damage and blocks further refreshes until Update's one-second
/// timer re-arms canUpdate.
/// </summary>
public class DPSManager : SingletonMono_Destroyable<DPSManager>
{
    private Dictionary<UserCharacterInfo, DPSInfo> stageDPSDict = new Dictionary<UserCharacterInfo, DPSInfo>();
    private Dictionary<UserCharacterInfo, DPSInfo> pvpDPSDict = new Dictionary<UserCharacterInfo, DPSInfo>();
    private Dictionary<UserCharacterInfo, DPSInfo> dungeonDPSDict = new Dictionary<UserCharacterInfo, DPSInfo>();
    private Dictionary<UserCharacterInfo, DPSInfo> guildBattleDPSDict = new Dictionary<UserCharacterInfo, DPSInfo>();

    /// <summary>
    /// Throttle flag: true means a refresh may be taken; SetUpdate clears it and Update sets it
    /// again after one second.
    /// </summary>
    private bool canUpdate;

    /// <summary>
    /// Totals are indexed by the integer value of eDamageType; only the physical and magic slots
    /// are written or read here.
    /// </summary>
    private long[] stageTotalDamage = new long[3];
    private long[] pvpTotalDamage = new long[3];
    private long[] dungeonTotalDamage = new long[3];
    private long[] guildBattleTotalDamage = new long[3];

    private float sumTime;
    private float sumTimeForClearDPS;
    /// <summary>
    /// Interval in seconds after which Update zeroes the stage DPS data.
    /// </summary>
    private const float DPS_CLEAR_TIME = 300f;

    /// <summary>
    /// Dirty flags per group. SetNeedUpdate writes indices 0 to 3, while AddDamage and SetUpdate
    /// index it by the cast game type.
    /// </summary>
    private bool[] needUpdate = new bool[8];

    void Update()
    {
        // While a refresh is available Update does nothing, so both the one-second and the
        // 300-second timers advance only between a SetUpdate call and the next re-arm.
        if (canUpdate)
        {
            return;
        }

        if (sumTime < 1f)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0;
            canUpdate = true;
        }

        if (sumTimeForClearDPS < DPS_CLEAR_TIME)
        {
            sumTimeForClearDPS += Time.deltaTime;
        }
        else
        {
            sumTimeForClearDPS = 0f;
            // The timed clear affects only stage data; the other groups keep their figures until
            // they are cleared explicitly.
            DoClear(eGameType.Stage);
        }
    }

    /// <summary>
    /// Guild head hero battle heroes go only into the guild dictionary. Any other game type
    /// registers the hero in the stage, dungeon and PvP dictionaries at once. Existing entries are
    /// left untouched, so repeat calls keep the damage already accumulated.
    /// </summary>
    public void AddHero(eGameType gameType, UserCharacterInfo hero)
    {
        if (gameType == eGameType.GuildHeadHeroBattle)
        {
            if (!guildBattleDPSDict.ContainsKey(hero))
            {
                guildBattleDPSDict.Add(hero, new DPSInfo());
            }
        }
        else
        {
            if (!stageDPSDict.ContainsKey(hero))
            {
                stageDPSDict.Add(hero, new DPSInfo());
            }
            if (!dungeonDPSDict.ContainsKey(hero))
            {
                dungeonDPSDict.Add(hero, new DPSInfo());
            }
            if (!pvpDPSDict.ContainsKey(hero))
            {
                pvpDPSDict.Add(hero, new DPSInfo());
            }
        }
    }

    public void AddDamage(eGameType gameType, UserCharacterInfo hero, eDamageType damageType, long damage)
    {
        // 보스 처치 후 데미지가 추가적으로 들어옴.(다중타겟 공격으로 몬스터가 쓰러져도 데미지 들어옴), 아래 가드문 추가해서 대응.
        if (SingletonMono_Destroyable<GameManager>.Instance.IsFinishedBattle())
            return;
        // Stop DPS Counting
        if (!PlayerPrefs.GetInt("DPS_On", 1).ToBool())
        {
            return;
        }
        // Game types not in the switch leave these null, so the call only marks the Stage flag and
        // returns.
        Dictionary<UserCharacterInfo, DPSInfo> dpsDict = null;
        long[] totalDamage = null;
        eGameType gType = eGameType.Stage;

        switch (gameType)
        {
            case eGameType.Stage:
                dpsDict = stageDPSDict;
                totalDamage = stageTotalDamage;
                gType = eGameType.Stage;
                break;
            // World map and infinity dungeons share the dungeon dictionary and totals; test
            // matches and guild elite battles share the PvP ones.
            case eGameType.Dungeon:
            case eGameType.WorldMapDungeon:
            case eGameType.InfinityDungeon:
                dpsDict = dungeonDPSDict;
                totalDamage = dungeonTotalDamage;
                gType = eGameType.Dungeon;
                break;
            case eGameType.PvP:
            case eGameType.TestMatch:
            case eGameType.GuildEliteBattle:
                dpsDict = pvpDPSDict;
                totalDamage = pvpTotalDamage;
                gType = eGameType.PvP;
                break;
            case eGameType.GuildHeadHeroBattle:
                dpsDict = guildBattleDPSDict;
                totalDamage = guildBattleTotalDamage;
                gType = eGameType.GuildHeadHeroBattle;
                break;
        }

        // The dirty flag is raised before the hero checks, so damage for a null or unregistered
        // hero still requests a refresh.
        needUpdate[(int)gType] = true;

        if (hero == null)
        {
            return;
        }

        if (dpsDict == null)
        {
            return;
        }

        DPSInfo dps = null;
        // A hero never passed to AddHero for this group has no entry, and its damage is discarded
        // rather than added.
        dpsDict.TryGetValue(hero, out dps);

        if (dps == null)
        {
            return;
        }

        // Damage types other than physical and magic change neither counter nor total, though the
        // hero's total below is still recomputed.
        switch (damageType)
        {
            case eDamageType.PhysicsDamage:
                dps.physicsDamage += damage;

                totalDamage[(int)eDamageType.PhysicsDamage] += damage;
                if (totalDamage[(int)eDamageType.PhysicsDamage] == 0)
                {
                    dps.physicsDamageRatio = 0;
                }
                else
                {
                    // The ratio is this hero's share of the group total; for example, 300 of 1200
                    // physical damage gives 0.25. Only the hit hero's ratio is recomputed, so
                    // other heroes keep the ratio from their own last hit.
                    dps.physicsDamageRatio = (float)((double)dps.physicsDamage / (double)totalDamage[(int)eDamageType.PhysicsDamage]);
                }
                break;
            case eDamageType.MagicDamage:
                dps.magicDamage += damage;
                
                totalDamage[(int)eDamageType.MagicDamage] += damage;
                if (totalDamage[(int)eDamageType.MagicDamage] == 0)
                {
                    dps.magicDamageRatio = 0;
                }
                else
                {
                    dps.magicDamageRatio = (float)((double)dps.magicDamage / (double)totalDamage[(int)eDamageType.MagicDamage]);
                }
                break;
        }

        // The hero's total is the sum of the physical and magic counters.
        dps.totalDamage = dps.physicsDamage + dps.magicDamage;
    }

    /// <summary>
    /// Removes every stage, dungeon and PvP entry and zeroes their totals, so heroes must be added
    /// again before their damage counts. Guild data is left for DoResetGuildData.
    /// </summary>
    public void DoReset()
    {
        stageDPSDict.Clear();
        stageTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        stageTotalDamage[(int)eDamageType.MagicDamage] = 0;
        
        dungeonDPSDict.Clear();
        dungeonTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        dungeonTotalDamage[(int)eDamageType.MagicDamage] = 0;
        
        pvpDPSDict.Clear();
        pvpTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        pvpTotalDamage[(int)eDamageType.MagicDamage] = 0;
    }

    public void DoResetGuildData()
    {
        guildBattleDPSDict.Clear();
        guildBattleTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        guildBattleTotalDamage[(int)eDamageType.MagicDamage] = 0;
    }

    /// <summary>
    /// Keeps every hero entry in all four groups but clears each DPSInfo and zeroes the totals,
    /// then flags a refresh through SetNeedUpdate. The entries are read from a copied list rather
    /// than directly from the dictionary.
    /// </summary>
    public void DoClear()
    {
        List<KeyValuePair<UserCharacterInfo, DPSInfo>> dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(stageDPSDict);

        for (int i = 0; i < dpsList.Count; i++)
        {
            dpsList[i].Value.Clear();
        }        

        stageTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        stageTotalDamage[(int)eDamageType.MagicDamage] = 0;

        dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(dungeonDPSDict);

        for (int i = 0; i < dpsList.Count; i++)
        {
            dpsList[i].Value.Clear();
        }

        dungeonTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        dungeonTotalDamage[(int)eDamageType.MagicDamage] = 0;

        dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(pvpDPSDict);

        for (int i = 0; i < dpsList.Count; i++)
        {
            dpsList[i].Value.Clear();
        }

        pvpTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        pvpTotalDamage[(int)eDamageType.MagicDamage] = 0;

        dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(guildBattleDPSDict);

        for (int i = 0; i < dpsList.Count; i++)
        {
            dpsList[i].Value.Clear();
        }

        guildBattleTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
        guildBattleTotalDamage[(int)eDamageType.MagicDamage] = 0;

        SetNeedUpdate();
    }

    /// <summary>
    /// Clears one group like DoClear but raises no dirty flag; only the Stage branch restarts the
    /// 300-second timer, and unlisted types do nothing.
    /// </summary>
    public void DoClear(eGameType gameType)
    {
        switch (gameType)
        {
            case eGameType.Stage:
                // The dpsList declared in this case is reused by the later cases, which share the
                // switch scope.
                List<KeyValuePair<UserCharacterInfo, DPSInfo>> dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(stageDPSDict);

                for (int i = 0; i < dpsList.Count; i++)
                {
                    dpsList[i].Value.Clear();
                }

                stageTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
                stageTotalDamage[(int)eDamageType.MagicDamage] = 0;
                sumTimeForClearDPS = 0f;
                break;
            case eGameType.PvP:
            case eGameType.GuildEliteBattle:
                dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(pvpDPSDict);

                for (int i = 0; i < dpsList.Count; i++)
                {
                    dpsList[i].Value.Clear();
                }

                pvpTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
                pvpTotalDamage[(int)eDamageType.MagicDamage] = 0;
                break;
            case eGameType.Dungeon:
            case eGameType.WorldMapDungeon:
            case eGameType.InfinityDungeon:
                dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(dungeonDPSDict);

                for (int i = 0; i < dpsList.Count; i++)
                {
                    dpsList[i].Value.Clear();
                }

                dungeonTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
                dungeonTotalDamage[(int)eDamageType.MagicDamage] = 0;
                break;
            case eGameType.GuildHeadHeroBattle:
                dpsList = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(guildBattleDPSDict);

                for (int i = 0; i < dpsList.Count; i++)
                {
                    dpsList[i].Value.Clear();
                }

                guildBattleTotalDamage[(int)eDamageType.PhysicsDamage] = 0;
                guildBattleTotalDamage[(int)eDamageType.MagicDamage] = 0;
                break;
        }
    }

    /// <summary>
    /// Re-arms the throttle at once and marks the current game type's groups dirty: index 3 for a
    /// guild head hero battle, otherwise indices 0 to 2.
    /// </summary>
    public void SetNeedUpdate()
    {
        canUpdate = true;
        if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle)
        {
            needUpdate[3] = true;
        }
        else
        {
            needUpdate[0] = true;
            needUpdate[1] = true;
            needUpdate[2] = true;
        }
    }

    /// <summary>
    /// True only when the throttle is armed and the group's flag is set; guild head hero battles
    /// check index 3, other types the index of their own value.
    /// </summary>
    public bool IsNeedUpdate(eGameType gameType)
    {
        if (!canUpdate)
        {
            return false;
        }

        if(gameType == eGameType.GuildHeadHeroBattle)
        {
            if(!needUpdate[3])
                return false;
        }
        else if (!needUpdate[(int)gameType])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Consumes a refresh: disarms the throttle, clears the flag at the game type's index and
    /// returns a snapshot list of the group's entries.
    /// </summary>
    public List<KeyValuePair<UserCharacterInfo, DPSInfo>> SetUpdate(eGameType gameType)
    {
        canUpdate = false;

        needUpdate[(int)gameType] = false;

        Dictionary<UserCharacterInfo, DPSInfo> dpsDict = null;
        switch (gameType)
        {
            case eGameType.Stage:
                dpsDict = stageDPSDict;
                break;
            case eGameType.Dungeon:
            case eGameType.InfinityDungeon:
                dpsDict = dungeonDPSDict;
                break;
            case eGameType.PvP:
            case eGameType.GuildEliteBattle:
                dpsDict = pvpDPSDict;
                break;
            case eGameType.GuildHeadHeroBattle:
                dpsDict = guildBattleDPSDict;
                break;
        }

        List<KeyValuePair<UserCharacterInfo, DPSInfo>> list = new List<KeyValuePair<UserCharacterInfo, DPSInfo>>(dpsDict);
        list.Sort(
            delegate(KeyValuePair<UserCharacterInfo, DPSInfo> first, KeyValuePair<UserCharacterInfo, DPSInfo> next)
            {
                // The arguments are compared in reverse, giving descending order; heroes with 500,
                // 900 and 200 damage come out as 900, 500, 200.
                return next.Value.totalDamage.CompareTo(first.Value.totalDamage);
            }
        );

        return list;
    }

    /// <summary>
    /// Sums the physical and magic totals for the group; types without a case, including world map
    /// and infinity dungeons, return 0.
    /// </summary>
    public long GetTotalDamage(eGameType gameType)
    {
        switch (gameType)
        {
            case eGameType.Stage:
                return stageTotalDamage[(int)eDamageType.PhysicsDamage] + stageTotalDamage[(int)eDamageType.MagicDamage];
            case eGameType.PvP:
            case eGameType.GuildEliteBattle:
                return pvpTotalDamage[(int)eDamageType.PhysicsDamage] + pvpTotalDamage[(int)eDamageType.MagicDamage];
            case eGameType.Dungeon:
                return dungeonTotalDamage[(int)eDamageType.PhysicsDamage] + dungeonTotalDamage[(int)eDamageType.MagicDamage];
            case eGameType.GuildHeadHeroBattle:
                return guildBattleTotalDamage[(int)eDamageType.PhysicsDamage] + guildBattleTotalDamage[(int)eDamageType.MagicDamage];
        }

        return 0;
    }
}
