/*
 * Holds one hero's equipment, stat, level, grade, skill and upgrade state, and works out totals
 * from it for display, battle and upgrade costs. Flat stats come from SetDefaultStat's per-grade
 * base values, grown by level, reinforce level and stat levels, plus equipped items and runes,
 * then scaled by hero grade and any dungeon potion bonus. Ratio stats take the same path as
 * percentages and are clamped to a limit from DataManager. Equipping, unequipping and levelling
 * read max HP before and after the change and adjust the live hero unit's HP. Two equipment slot
 * arrays exist, and activeSlotIndex picks which one every equipment and stat method uses.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;
using JsonFx.Json;

public class UserCharacterInfo : UserCharacterInfoClass
{
    /// <summary>
    /// Scratch fields shared by the stat methods; GetTotalStatLongValue and GetDefaultStatLongValue
    /// both write statLongValue, so each method reads the result it needs before calling another.
    /// </summary>
    long statLongValue = 0;
    float statFloatValue = 0;
    /// <summary>
    /// Set only by the UserData constructor; the parameterless constructor leaves it null, so stat,
    /// rune and level-power methods that read it need the other constructor.
    /// </summary>
    private UserData userData;

    /// <summary>
    /// One grade per eStatType entry; SetDefaultStat turns these into defaultStat, and JsonIgnore
    /// keeps both arrays out of JsonFx serialization.
    /// </summary>
    [JsonIgnore]
    public int[] baseStatGrade = new int[(int)eStatType.Max];

    [JsonIgnore]
    public float[] defaultStat = new float[(int)eStatType.Max];

    /// <summary>
    /// Used twice: as the per-level growth factor in GetDefaultStatLongValue and as the cap on
    /// stat-level bonuses for ratio stats.
    /// </summary>
    private const float MAX_FLOAT_STAT_LEVEL_UP_VALUE = 0.2f;

    /// <summary>
    /// Cached on first request by GetUpgradeEssence and GetUpgradeMaterial, so each lookup against
    /// ItemData runs at most once per instance.
    /// </summary>
    private ItemInfo essenceItem = null;
    private ItemInfo upgradeMaterialItem = null;

    [JsonIgnore]
    public List<SkillDataClass> skillDataList1 = new List<SkillDataClass>();

    [JsonIgnore]
    public List<SkillDataClass> skillDataList2 = new List<SkillDataClass>();

    /// <summary>
    /// Set to twice the new reinforce level by IncreaseReinforceLevel and cleared by
    /// ResetReinforceLevel.
    /// </summary>
    [JsonIgnore]
    public int prevReinforceLevel = 0;

    [JsonIgnore]
    public string userNickname = "";

    [JsonIgnore]
    public int userNo = 0;

    public UserCharacterInfo()
    {

    }

    public UserCharacterInfo(UserData userData)
    {
        this.userData = userData;
    }
    
    /// <summary>
    /// Stat indexes below 4 scale the given base stat, so base 100 with grade 3 gives 100 * 3 / 5 =
    /// 60; higher indexes ignore baseStat and become a fraction, so grade 3 gives 3 / 5 * 0.01 =
    /// 0.006. baseStat needs at least four entries.
    /// </summary>
    public void SetDefaultStat(float[] baseStat)
    {
        for(int i = 0; i < (int)eStatType.Max; ++i)
        {
            if(i < 4)
            {
                // 스텟
                defaultStat[i] = baseStat[i] * baseStatGrade[i] / 5;
            }
            else
            {
                // 비율
                defaultStat[i] =  baseStatGrade[i] / 5f * 0.01f;
            }
        }
    }

    public ItemInfoClass[] GetCharacterItemList()
    {
        return GetActiveSlotItemList();
    }

    /// <summary>
    /// Rebuilds both slot arrays from saved data: each non-null entry's i1 is loaded into a fresh
    /// ItemInfo, matched to a catalogue item from ItemData, given the loaded data, and marked
    /// equipped in the slot that matches its array index. An entry whose lookup returns null stays
    /// as it was.
    /// </summary>
    public void SetEquipmentItemData()
    {
        for(int i = 0; i < (int)eEquipSlotType.Max; ++i)
        {
            ItemInfoClass item = characterItemList[i];
            if (item == null)
                continue;

            ItemInfo tmpItem = new ItemInfo();
            tmpItem.i1 = item.i1;
            tmpItem.LoadSaveData();

            ItemInfo eqItem = Singleton<ItemData>.Instance.GetItem(tmpItem);
            if (eqItem == null)
                continue;

            eqItem.InitItemInfo(tmpItem);
            eqItem.toEquipSlotType = (eEquipSlotType)i;
            eqItem.equippedSlotType = (eEquipSlotType)i;
            eqItem.equipped = true;
            eqItem.SetData();

            characterItemList[i] = eqItem;
        }

        for (int i = 0; i < (int)eEquipSlotType.Max; ++i)
        {
            ItemInfoClass item = characterItemList2[i];
            if (item == null)
                continue;

            ItemInfo tmpItem = new ItemInfo();
            tmpItem.i1 = item.i1;
            tmpItem.LoadSaveData();

            ItemInfo eqItem = Singleton<ItemData>.Instance.GetItem(tmpItem);
            if (eqItem == null)
                continue;
            
            eqItem.InitItemInfo(tmpItem);
            eqItem.toEquipSlotType = (eEquipSlotType)i;
            eqItem.equippedSlotType = (eEquipSlotType)i;
            eqItem.equipped = true;
            eqItem.SetData();
            
            characterItemList2[i] = eqItem;
        }
    }

    /// <summary>
    /// Validates, picks a slot from the item's equipment type, then calls the overload, which runs
    /// the same check again.
    /// </summary>
    public void EquipItem(ItemInfo item)
    {
        if (CanEquipmentItem(item) == false)
            return;

        eEquipSlotType slotType = GetEquipmentSlotType(item);
        EquipItem(item, slotType);
    }

    /// <summary>
    /// Max HP is read before the item goes into the active slot array so UpdateHP can rescale the
    /// live unit's current HP by the ratio of new to old max HP.
    /// </summary>
    public void EquipItem(ItemInfo item, eEquipSlotType equipSlotType)
    {
        if (CanEquipmentItem(item) == false)
            return;

        long prevMaxHP = GetTotalStatLongValue(eStatType.Stamina);

        item.equipped = true;
        item.equippedCharacter = this;
        item.equippedSlotType = equipSlotType;

        GetActiveSlotItemList()[(int)equipSlotType] = item;

        UpdateHP(prevMaxHP);
    }

    /// <summary>
    /// Clears whichever slot the item's recorded equippedSlotType names in the active array, and
    /// leaves that recorded slot as it is on the item.
    /// </summary>
    public void UnequipItem(ItemInfo item)
    {
        long prevMaxHP = GetTotalStatLongValue(eStatType.Stamina);

        item.equipped = false;
        item.equippedCharacter = null;
        GetActiveSlotItemList()[(int)item.equippedSlotType] = null;

        UpdateHP(prevMaxHP);
    }
    
    /// <summary>
    /// Anything that is not Equipment is refused. Weapons must match the job's weapon type; body
    /// pieces follow the job's allowed armor types, so a Range job with Chain armor returns false.
    /// Accessories such as Necklace, Trinket and Ring, and jobs not listed, fall through to true.
    /// </summary>
    public bool CanEquipmentItem(ItemInfo item)
    {
        if (item.itemType != eItemType.Equipment)
            return false;

        switch (item.equipmentType)
        {
            case eEquipmentType.Weapon:
                switch (Util.GetUnitJob(unitID))
                {
                    case eUnitJob.Assassin:
                    case eUnitJob.WarriorDelaer:
                    case eUnitJob.WarriorTanker:
                    case eUnitJob.Knight:
                        if (item.weaponType != eWeaponType.Sword)
                            return false;

                        break;
                    case eUnitJob.Range:
                        if (item.weaponType != eWeaponType.Bow)
                            return false;

                        break;
                    case eUnitJob.Mage:
                    case eUnitJob.DarkMage:
                    case eUnitJob.Healer:
                    case eUnitJob.Buffer:
                        if (item.weaponType != eWeaponType.Staff)
                            return false;
                        break;
                    default:
                        break;
                }
                break;
            case eEquipmentType.Helmet:
            case eEquipmentType.Armor:
            case eEquipmentType.Pants:
            case eEquipmentType.Boots:
            case eEquipmentType.Glove:
                // WarriorTanker and Knight accept every armor type; the other jobs accept
                // progressively fewer, down to Fabric only for caster jobs.
                switch (Util.GetUnitJob(unitID))
                {
                    case eUnitJob.WarriorTanker:
                    case eUnitJob.Knight:
                        return true;
                    case eUnitJob.Assassin:
                    case eUnitJob.WarriorDelaer:
                        if (item.armorType != eArmorType.Chain && item.armorType != eArmorType.Leather && item.armorType != eArmorType.Fabric)
                            return false;

                        return true;
                    case eUnitJob.Range:
                    case eUnitJob.Buffer:
                        if (item.armorType != eArmorType.Leather && item.armorType != eArmorType.Fabric)
                            return false;

                        return true;
                    case eUnitJob.Mage:
                    case eUnitJob.DarkMage:
                    case eUnitJob.Healer:
                        if (item.armorType != eArmorType.Fabric)
                            return false;

                        return true;
                    default:
                        break;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Maps equipment type to slot one to one, except rings, which fill Ring1 first, then Ring2,
    /// and fall back to Ring1 when both are taken. Types not listed return Weapon.
    /// </summary>
    public eEquipSlotType GetEquipmentSlotType(ItemInfo item)
    {
        switch(item.equipmentType)
        {
            case eEquipmentType.Weapon:
                return eEquipSlotType.Weapon;
            case eEquipmentType.Helmet:
                return eEquipSlotType.Helmet;
            case eEquipmentType.Armor:
                return eEquipSlotType.Armor;
            case eEquipmentType.Pants:
                return eEquipSlotType.Pants;
            case eEquipmentType.Boots:
                return eEquipSlotType.Boots;
            case eEquipmentType.Glove:
                return eEquipSlotType.Glove;
            case eEquipmentType.Necklace:
                return eEquipSlotType.Necklace;
            case eEquipmentType.Trinket:
                return eEquipSlotType.Trinket;
            case eEquipmentType.Ring:
                ItemInfo equippedRingItem1 = GetItem(eEquipSlotType.Ring1);

                if (equippedRingItem1 == null)
                    return eEquipSlotType.Ring1;

                ItemInfo equippedRingItem2 = GetItem(eEquipSlotType.Ring2);

                if(equippedRingItem2 == null)
                    return eEquipSlotType.Ring2;

                return eEquipSlotType.Ring1;
        }

        return eEquipSlotType.Weapon;
    }

    /// <summary>
    /// The cast means every non-null entry in the active array must be an ItemInfo.
    /// </summary>
    public ItemInfo GetItem(eEquipSlotType slotType)
    {
        return (ItemInfo)GetActiveSlotItemList()[(int)slotType];
    }

    /// <summary>
    /// Does nothing if the hero has no unit in UnitManager or the unit is dead. Otherwise current
    /// HP keeps the same fraction of max HP: previous max 1000, new max 1200 and current 500 give
    /// 500 * 1.2 = 600.
    /// </summary>
    private void UpdateHP(long prevMaxHP)
    {
        Unit unit = SingletonMono_Destroyable<UnitManager>.Instance.GetHero(this);

        if (unit == null)
            return;

        if (unit.IsDead())
            return;

        long maxHP = GetTotalStatLongValue(eStatType.Stamina);
        float percentage = maxHP / (float)prevMaxHP;

        long newHp = Util.ToLong(unit.GetCurHP() * percentage);
        unit.SetHP(newHp);
    }
    
    /// <summary>
    /// Grade sets a multiplier of 1, 2, 4, 6 or 8. Example: default 100 plus equipment 50 plus
    /// runes 10 is 160, times 4 at grade 3 is 640. In a world-map or infinity dungeon the potion
    /// rate is then applied on top, so a rate of 0.1 gives 640 + 64 = 704. increaseLevel and factor
    /// are not read.
    /// </summary>
    public long GetTotalStatLongValue(eStatType statType, int increaseLevel = 0, float factor = 1.0f)
    {
        int statGrade = 1;

        switch (GetGrade())
        {
            case 2: statGrade = 2; break;
            case 3: statGrade = 4; break;
            case 4: statGrade = 6; break; 
            case 5: statGrade = 8; break;
        }

        // Must come first: GetDefaultStatLongValue overwrites statLongValue itself, and the sums
        // below build on its result.
        statLongValue = GetDefaultStatLongValue(statType);

        statLongValue += GetEquipItemStatLongValue(statType);
        
        // Rune bonuses come from the owning UserData, so two characters of the same user share the
        // same rune values.
        statLongValue += userData.userRuneInventoryData.GetStatLongValue(statType);

        statLongValue = statLongValue * statGrade;

        if(GameManager.inited)
        {
            if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
            {
                statLongValue = statLongValue + Util.ToLong(statLongValue * SingletonMono_Destroyable<GameManager>.Instance.worldMapDungeonWindow.GetCalcPotionStatPlusRate(statType));
            }
            else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
            {
                statLongValue = statLongValue + Util.ToLong(statLongValue * SingletonMono_Destroyable<GameManager>.Instance.worldMapInfinityDungeonWindow.GetCalcPotionStatPlusRate(statType));
            }
        }
        return statLongValue;
    }

    /// <summary>
    /// Worked example with default 60, level 10, level-up power 1 and no reinforce or stat levels:
    /// 60 + 60 * 10 * 0.2 * 1 = 180. A level-up power of 0 makes the level term 0, so level adds
    /// nothing.
    /// </summary>
    public long GetDefaultStatLongValue(eStatType statType)
    {
        // Base Stat + Base Stat * Level * MAX_FLOAT_STAT_LEVEL_UP_VALUE * LevelUpPower + Base Stat * ReinforceLevel ^ 1.2 + Stat Level Value
        statLongValue = Util.ToLong(defaultStat[(int)statType] 
            + (defaultStat[(int)statType] * level * MAX_FLOAT_STAT_LEVEL_UP_VALUE * GetLevelUpPower(userData.GetLevelUpPower())
            + defaultStat[(int)statType] * Mathf.Pow(reinforceLevel, 1.2f) 
            + GetStatLevelLongValue(statType)));

        return statLongValue;
    }

    /// <summary>
    /// The exponent rises at the boundaries, so the curve jumps there: 9 gives about 13.9 (9^1.2),
    /// 10 gives about 25.1 (10^1.4), and 20 gives 400 (20^2).
    /// </summary>
    public static float GetLevelUpPower(int levelPower)
    {
        // Level Up Power: 레벨업력

        if (levelPower < 10)
        {
            return Mathf.Pow(levelPower, 1.2f);
        }
        else if (levelPower < 20)
        {
            return Mathf.Pow(levelPower, 1.4f);
        }
        else
        {
            return Mathf.Pow(levelPower, 2f);
        }
    }

    /// <summary>
    /// The same curve as GetLevelUpPower, times 100 and rounded, so level power 5 gives about 6.90
    /// and returns 690.
    /// </summary>
    public static int GetLevelUpPowerIncreasePercentage(int levelPower)
    {
        if (levelPower < 10)
        {
            return Mathf.RoundToInt(Mathf.Pow(levelPower, 1.2f) * 100);
        }
        else if (levelPower < 20)
        {
            return Mathf.RoundToInt(Mathf.Pow(levelPower, 1.4f) * 100);
        }
        else
        {
            return Mathf.RoundToInt(Mathf.Pow(levelPower, 2f) * 100);
        }
    }
    
    /// <summary>
    /// Works in percent: the default fraction is multiplied by 100, while equipment, rune and
    /// potion values are added as they are. Unlike the flat total, the potion rate here is added
    /// rather than multiplied. The sum is clamped between 0 and the per-stat limit from
    /// DataManager, so default 0.006 plus equipment 5 plus runes 1 gives 6.6 if the limit allows.
    /// </summary>
    public float GetTotalStatFloatValuePercent(eStatType statType, int increaseLevel = 0, float factor = 1.0f)
    {
        statFloatValue = GetDefaultStatFloatValue(statType) * 100;

        statFloatValue += GetEquipItemStatFloatValue(statType);
        
        statFloatValue += userData.userRuneInventoryData.GetStatFloatValue(statType);

        if (GameManager.inited)
        {
            if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
            {
                statFloatValue = statFloatValue + SingletonMono_Destroyable<GameManager>.Instance.worldMapDungeonWindow.GetCalcPotionStatPlusRate(statType);
            }
            else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
            {
                statFloatValue = statFloatValue + SingletonMono_Destroyable<GameManager>.Instance.worldMapInfinityDungeonWindow.GetCalcPotionStatPlusRate(statType);
            }
        }

        statFloatValue = Mathf.Clamp(statFloatValue, 0, Singleton<DataManager>.Instance.GetLimitSkillValuePercent(statType));

        return statFloatValue;
    }

    /// <summary>
    /// Until the prologue has been shown, every ratio stat reads as a fixed 0.7; after that the
    /// clamped percentage is turned back into a fraction, so 6.6 becomes 0.066.
    /// </summary>
    public float GetTotalStatFloatValue(eStatType statType, int increaseLevel = 0, float factor = 1.0f)
    {
        if (userData.IsFinishedShowPrologue() == false)
        {
            return 0.7f;
        }

        return GetTotalStatFloatValuePercent(statType, increaseLevel, factor) * 0.01f;
    }

    /// <summary>
    /// Grade-derived fraction plus the capped stat-level bonus, with no equipment, runes or grade
    /// multiplier.
    /// </summary>
    public float GetDefaultStatFloatValue(eStatType statType)
    {
        return defaultStat[(int)statType] + GetStatLevelFloatValue(statType);
    }

    public float GetDefaultStatFloatValuePercentage(eStatType statType)
    {
        return GetDefaultStatFloatValue(statType) * 100;
    }

    /// <summary>
    /// Only flat stats count; each is the full grade-scaled and potion-adjusted total, and ratio
    /// stats are skipped.
    /// </summary>
    public long GetTotalBattlePower()
    {
        long totalBattlePower = 0;
        
        for(int i = 0; i < (int)eStatType.Max; ++i)
        {
            eStatType statType = (eStatType)i;

            if(Util.IsLongValueType(statType) == true)
            {
                totalBattlePower += GetTotalStatLongValue(statType);
            }
        }

        return totalBattlePower;
    }

    #region USER STAT - EQUIP ITEM

    /// <summary>
    /// For each item and its socket item, the Value entry is added directly and every other calc
    /// type is read as a percent of that same item's Value: Value 40 with a 25 percent entry adds
    /// 40 + 10 = 50. Empty slots are skipped.
    /// </summary>
    public long GetEquipItemStatLongValue(eStatType statType)
    {
        long value = 0;

        for (int i = 0; i < GetActiveSlotItemList().Length; ++i)
        {
            ItemInfo item = (ItemInfo)GetActiveSlotItemList()[i];

            if (item == null)
                continue;

            for(int j = 0; j < (int)eStatValueCalcType.Max; ++j)
            {
                eStatValueCalcType valueCalcType = (eStatValueCalcType)j;

                if (valueCalcType == eStatValueCalcType.Value)
                    value = value + item.GetStatLongValue(statType, valueCalcType);
                else
                    value = value + Util.ToLong(item.GetStatLongValue(statType, eStatValueCalcType.Value) * (item.GetStatLongValue(statType, valueCalcType) / 100f));

            }

            if (item.HasSocketItem() == false)
                continue;

            for (int j = 0; j < (int)eStatValueCalcType.Max; ++j)
            {
                eStatValueCalcType valueCalcType = (eStatValueCalcType)j;

                if (valueCalcType == eStatValueCalcType.Value)
                    value = value + item.GetSocketItem().GetStatLongValue(statType, valueCalcType);
                else
                    value = value + Util.ToLong(item.GetSocketItem().GetStatLongValue(statType, eStatValueCalcType.Value) * (item.GetSocketItem().GetStatLongValue(statType, valueCalcType) / 100f));

            }
        }

        return value;
    }

    /// <summary>
    /// Ratio stats from items and sockets are added as they are, already in the percent units used
    /// by GetTotalStatFloatValuePercent.
    /// </summary>
    public float GetEquipItemStatFloatValue(eStatType statType)
    {
        float value = 0;

        for (int i = 0; i < GetActiveSlotItemList().Length; ++i)
        {
            ItemInfo item = (ItemInfo)GetActiveSlotItemList()[i];

            if (item == null)
                continue;

            value = value + item.GetStatFloatValue(statType);

            if (item.HasSocketItem() == false)
                continue;

            value = value + item.GetSocketItem().GetStatFloatValue(statType);
        }

        return value;
    }

    #endregion

	#region USER STAT - ETC
	
    private float GetEtcStatValue(eStatType stat)
    {
        return 0f;
    }

    public long GetEtcStatLongValue(eStatType statType)
    {
        return 0;
    }

    public float GetEtcStatFloatValue(eStatType statType)
    {
        return 0;
    }

	#endregion

	#region USER CHARACTER INFO

	public void SetUserNickname(string nickname)
    {
        userNickname = nickname;
    }

    public string GetUserNickname()
    {
        return userNickname;
    }

    string heroName = string.Empty;

    /// <summary>
    /// The name is looked up once through a Locale key chosen by unitID and cached. Unit IDs not
    /// listed leave it empty, so the switch runs again on each call.
    /// </summary>
    public string GetHeroName()
    {
        if (heroName == string.Empty)
        {
            switch (unitID)
            {
                case eUnitID.NightBlade: heroName = Locale.Text("제니스"); break;
                case eUnitID.OrcAssassin: heroName = Locale.Text("카딘"); break;
                case eUnitID.Fencer: heroName = Locale.Text("칼브"); break;
                case eUnitID.Champion: heroName = Locale.Text("듀란"); break;
                case eUnitID.Master: heroName = Locale.Text("토렌크"); break;
                case eUnitID.Spearmanx: heroName = Locale.Text("테론"); break;
                case eUnitID.Highlord: heroName = Locale.Text("비부스"); break;
                case eUnitID.Lord: heroName = Locale.Text("마르가르"); break;
                case eUnitID.Horseman: heroName = Locale.Text("지프렌"); break;
                case eUnitID.GrandKnight: heroName = Locale.Text("키프트"); break;
                case eUnitID.Marksman: heroName = Locale.Text("바트"); break;
                case eUnitID.Ranger: heroName = Locale.Text("토니"); break;
                case eUnitID.Elfranger: heroName = Locale.Text("로딘"); break;
                case eUnitID.Bowrider: heroName = Locale.Text("카이"); break;
                case eUnitID.Archmagef: heroName = Locale.Text("이제클"); break;
                case eUnitID.Greatmagef: heroName = Locale.Text("비부스"); break;
                case eUnitID.Enchantress: heroName = Locale.Text("로딘비"); break;
                case eUnitID.Redmage: heroName = Locale.Text("위르드"); break;
                case eUnitID.Necromancer: heroName = Locale.Text("테르스미스"); break;
                case eUnitID.Whitecleric: heroName = Locale.Text("케인"); break;
                case eUnitID.Whitemage: heroName = Locale.Text("애레인"); break;
                case eUnitID.Shyde: heroName = Locale.Text("라라"); break;
                case eUnitID.Sylph: heroName = Locale.Text("슈이키"); break;
                case eUnitID.Druid: heroName = Locale.Text("크리스틴"); break;
                case eUnitID.Shaman: heroName = Locale.Text("바르톰"); break;
                case eUnitID.Masterbowman: heroName = Locale.Text("샤크"); break;
                case eUnitID.Hknight: heroName = Locale.Text("프렌크"); break;
                case eUnitID.Masterofdarkness: heroName = Locale.Text("베디오르"); break;
                case eUnitID.Navenger: heroName = Locale.Text("우이스"); break;
                case eUnitID.Seeress: heroName = Locale.Text("세레스"); break;
                case eUnitID.Hunteress: heroName = Locale.Text("아마존"); break;
                case eUnitID.Scribe: heroName = Locale.Text("세이"); break;
                case eUnitID.Sentry: heroName = Locale.Text("글란"); break;
                case eUnitID.Windlasher: heroName = Locale.Text("살란"); break;
                case eUnitID.Blackknight: heroName = Locale.Text("가이스"); break;
                case eUnitID.Heavycamelrider: heroName = Locale.Text("히모"); break;
                case eUnitID.Goldenwarrior: heroName = Locale.Text("브릭"); break;
                case eUnitID.Fanatic: heroName = Locale.Text("프나틱"); break;
                case eUnitID.Fireslicer1: heroName = Locale.Text("로민"); break;
                case eUnitID.Xslayer: heroName = Locale.Text("킹크"); break;
                case eUnitID.Slicer: heroName = Locale.Text("아르빈"); break;
                case eUnitID.Mountedbowman: heroName = Locale.Text("스타인"); break;
                case eUnitID.Strongbowbow: heroName = Locale.Text("브리엘"); break;
                case eUnitID.Darkwizard: heroName = Locale.Text("아도레"); break;
                case eUnitID.Prophetess: heroName = Locale.Text("리스"); break;
                case eUnitID.Enlightenedarchmage: heroName = Locale.Text("에메르"); break;
                case eUnitID.Msorcerer: heroName = Locale.Text("티린"); break;
                case eUnitID.Tempestmage: heroName = Locale.Text("브리카"); break;
                case eUnitID.Menchantress: heroName = Locale.Text("아스니스"); break;
                case eUnitID.Xadept: heroName = Locale.Text("세르"); break;
                case eUnitID.Celestial: heroName = Locale.Text("아르나"); break;
                case eUnitID.Cotinga: heroName = Locale.Text("라바니"); break;
                case eUnitID.Efraim: heroName = Locale.Text("테스"); break;
                case eUnitID.Elvishbladedancer: heroName = Locale.Text("듀인"); break;
                case eUnitID.Vanquisher: heroName = Locale.Text("딘"); break;
                case eUnitID.Rogueknightfemale: heroName = Locale.Text("리오"); break;
                case eUnitID.Assassinbow: heroName = Locale.Text("테오"); break;
                case eUnitID.Mysticdeadshot: heroName = Locale.Text("비엘"); break;
                case eUnitID.Blizzard: heroName = Locale.Text("산드라"); break;
                case eUnitID.Elvengs: heroName = Locale.Text("엘로스"); break;
                case eUnitID.Woodlandenchanter: heroName = Locale.Text("프리아"); break;
                case eUnitID.Archnecromancer: heroName = Locale.Text("사타"); break;
                case eUnitID.Acolyte: heroName = Locale.Text("베스"); break;
                case eUnitID.Adeptn: heroName = Locale.Text("아나"); break;
                case eUnitID.Wisp: heroName = Locale.Text("린"); break;
                case eUnitID.Zealot: heroName = Locale.Text("나르드"); break;
                case eUnitID.Icefairy: heroName = Locale.Text("실리"); break;
                case eUnitID.Humanqueen: heroName = Locale.Text("린다"); break;
                case eUnitID.Grandknightx: heroName = Locale.Text("라딘칼"); break;
                case eUnitID.Chaosrider: heroName = Locale.Text("퓨론"); break;
                case eUnitID.Sylpharcher: heroName = Locale.Text("어빌리"); break;
                case eUnitID.Gryphonbow: heroName = Locale.Text("루번"); break;
                case eUnitID.Melime: heroName = Locale.Text("멜라임"); break;
                case eUnitID.Elynia: heroName = Locale.Text("엘리아"); break;
                case eUnitID.Highelvesfaerie: heroName = Locale.Text("루크"); break;
                case eUnitID.Commanderx: heroName = Locale.Text("지크"); break;
            }
        }

        return heroName;
    }

    /// <summary>
    /// eUnitJob.Max marks the job as not yet looked up, and an empty jobName marks the name as not
    /// computed; both are filled on first use and reused after that.
    /// </summary>
    eUnitJob unitJob = eUnitJob.Max;

    string jobName = string.Empty;

    public string GetJobName()
    {
        if(jobName == string.Empty)
        {
            jobName = Util.GetJobName(GetJob());
        }

        return jobName;
    }

    public eUnitJob GetJob()
    {
        if (unitJob == eUnitJob.Max)
        {
            unitJob = Util.GetUnitJob(unitID);
        }

        return unitJob;
    }

    /// <summary>
    /// Adds the cost of every level from level + increaseLevel - 1 down to level, since the counter
    /// drops before each term. Each term is (level * 5) raised to 1.6, 1.8, 2.0 or 2.5, with the
    /// exponent stepping up at 500, 1000 and 1500. Level 10 with one level-up gives 50^1.6, about
    /// 523. The loop stops only when the counter reaches 0, so increaseLevel must be at least 1.
    /// </summary>
    public long GetAmountForLevelUp(int increaseLevel = 1)
    {
        long amount = 0;

        while (true)
        {
            increaseLevel--;
            int calcLevel = level + increaseLevel;

            float calcExpValue = 1.6f;

            if (calcLevel < 500)
            {
                calcExpValue = 1.6f;
            }
            else if(calcLevel < 1000)
            {
                calcExpValue = 1.8f;

            }
            else if (calcLevel < 1500)
            {
                calcExpValue = 2.0f;
            }
            else
            {
                calcExpValue = 2.5f;
            }

            // The running sum is clamped to 0 through long.MaxValue after each term.
            amount = Util.Clamp(amount + Util.ToLong(Mathf.Pow((calcLevel * 5), calcExpValue)), 0, long.MaxValue);

            if (increaseLevel == 0)
                break;
        }

        return amount;
    }

    /// <summary>
    /// Unlike equipping, the live unit gains the raw increase in max HP rather than a proportional
    /// rescale; both max HP readings are taken around the level change so they differ only by it.
    /// </summary>
    public void DoLevelUp(int increaseLevel = 1)
    {
        long prevMaxHP = GetTotalStatLongValue(eStatType.Stamina);

        level += increaseLevel;

        long maxHP = GetTotalStatLongValue(eStatType.Stamina);

        Unit unit = SingletonMono_Destroyable<UnitManager>.Instance.GetHero(this);

        if (unit == null)
            return;

        if (unit.IsDead())
            return;
        
        unit.UpdateHp(maxHP - prevMaxHP);
    }

    public string GetPortrait()
    {
        return unitID.ToString().ToLower();
    }

    /// <summary>
    /// Price grades 1 to 5 map to 200, 500, 1000, 1500 and 2000, and any other value costs 200.
    /// </summary>
    public int GetAmountForPurchase()
    {
        switch(priceGrade)
        {
            case 1:
                return 200;
            case 2:
                return 500;
            case 3:
                return 1000;
            case 4:
                return 1500;
            case 5:
                return 2000;
        }

        return 200;
    }

    /// <summary>
    /// The price left to reach grade 5's 2000, so price grade 2 gives 1500 and price grade 5 gives
    /// 0.
    /// </summary>
    public int GetAmountForMaxStat()
    {
        return 2000 - GetAmountForPurchase();
    }

    /// <summary>
    /// Setting price grade 5 first also makes GetAmountForMaxStat return 0.
    /// </summary>
    public void SetMaxStat()
    {
        priceGrade = 5;
        UserCharacterData.SetDefaultStat(this);
    }

    /// <summary>
    /// During the HeroPromote mission the cost is a fixed 100; otherwise it is 15000 times the
    /// clamped grade squared, so grade 3 costs 135000.
    /// </summary>
    public long GetPromotionAmount()
    {
        if(SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
        {
            return 100;
        }

        return Util.ToLong(15000 * Mathf.Pow(GetGrade(), 2));
    }

    /// <summary>
    /// Grade 5 gets the full skill list, grades 3 and 4 get skillDataList1, and grades 1 and 2 get
    /// skillDataList2.
    /// </summary>
    public List<SkillDataClass> GetSkillList()
    {
        if(GetGrade() == GetMaxHeroGrade())
        {
            return GetAllSkillList();
        }

        if(GetGrade() == 3 || GetGrade() == 4)
        {
            return skillDataList1;
        }
        
        return skillDataList2;
    }

    int GetMaxHeroGrade()
    {
        return 5;
    }

    /// <summary>
    /// Checks the raw grade field, while GetGrade and GetSkillList use the clamped value.
    /// </summary>
    public bool IsHeroMaxGrade()
    {
        if (grade >= GetMaxHeroGrade())
            return true;

        return false;
    }

    public int GetPriceGrade()
    {
        return priceGrade;
    }

    /// <summary>
    /// Grade is kept within 1 to 5 for readers, so a stored 0 reads as 1 and a stored 7 as 5.
    /// </summary>
    public int GetGrade()
    {
        return Mathf.Clamp(grade, 1, GetMaxHeroGrade());
    }

    public void IncreaseGrade()
    {
        grade = Mathf.Clamp(grade + 1, 1, GetMaxHeroGrade());
    }

    public List<SkillDataClass> GetAllSkillList()
    {
        return skillDataList;
    }

    /// <summary>
    /// Each entry is cast to SkillData, so a list entry of another type throws
    /// InvalidCastException.
    /// </summary>
    public long GetRefundAmountGoldForSkill()
    {
        long amountGold = 0;

        for (int i = 0; i < skillDataList.Count; ++i)
        {
            SkillData skillData = (SkillData)skillDataList[i];

            amountGold = amountGold + skillData.GetRefundAmount();
        }

        return amountGold;
    }

    public void ResetAllStatLevel()
    {
        for(int i = 0; i < statLevel.Length; ++i)
        {
            statLevel[i] = 0;
        }
    }

    /// <summary>
    /// Every skill drops to level 1, and prevSkillLevel is set to twice that level.
    /// </summary>
    public void ResetAllSkill()
    {
        for (int i = 0; i < skillDataList.Count; ++i)
        {
            SkillData skillData = (SkillData)skillDataList[i];

            skillData.level = 1;
            skillData.prevSkillLevel = skillData.level * 2;
        }
    }

    #endregion

    #region PROMOTION

    /// <summary>
    /// The first fetch sets the shared essence item's quality to S, and later calls return that
    /// same cached object.
    /// </summary>
    public ItemInfo GetUpgradeEssence()
    {
        if (essenceItem == null)
        {
            essenceItem = Singleton<ItemData>.Instance.GetItem(eItemID.Essence);
            essenceItem.itemQuality = eItemQuality.S;
        }

        return essenceItem;
    }

    /// <summary>
    /// Uses the raw grade, so grade 2 needs 10 essences; the HeroPromote mission lowers it to 1.
    /// </summary>
    public int GetUpgradeEssenceCount()
    {
        if(SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
        {
            return 1;
        }

        return grade * 5;
    }

    public ItemInfo GetUpgradeMaterial()
    {
        if(upgradeMaterialItem == null)
        {
            upgradeMaterialItem = Singleton<ItemData>.Instance.GetItem(GetUpgradeMaterialItemID());
        }

        return upgradeMaterialItem;
    }

    /// <summary>
    /// Warrior and knight jobs use DragonHeart, Assassin and Range use AncientStone, caster jobs
    /// use SpritDead, and any other job falls back to DragonHeart.
    /// </summary>
    eItemID GetUpgradeMaterialItemID()
    {
        switch(GetJob())
        {
            case eUnitJob.WarriorDelaer:
            case eUnitJob.WarriorTanker:
            case eUnitJob.Knight:
                return eItemID.DragonHeart;
            case eUnitJob.Assassin:
            case eUnitJob.Range:
                return eItemID.AncientStone;
            case eUnitJob.Mage:
            case eUnitJob.DarkMage:
            case eUnitJob.Healer:
            case eUnitJob.Buffer:
                return eItemID.SpritDead;
        }

        return eItemID.DragonHeart;
    }

    /// <summary>
    /// Two materials per raw grade, or 1 during the HeroPromote mission.
    /// </summary>
    public int GetUpgradeMaterialCount()
    {
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
        {
            return 1;
        }

        return grade * 2;
    }

    #endregion

    #region FORMATION POSITION

    /// <summary>
    /// An unset position of 0 is reported as 99, and any other value is returned as allPosition;
    /// formationType does not change the result.
    /// </summary>
    public int GetPositionValue(eFormationType formationType = eFormationType.All)
    {
        if(allPosition == 0)
        {
            return 99;
        }

        // All
        return (int)allPosition;
    }

    #endregion

    #region REINFORCE

    public long GetAmountHonorForReinforce(int increaseReinforceLevel = 1)
    {
        return GetTotalAmountHonorForReinforce(increaseReinforceLevel);
    }

    /// <summary>
    /// Adds ((reinforceLevel + k) * 2)^1.2 for k from increaseReinforceLevel down to 1, converting
    /// each term to long separately. From reinforce level 0 with two steps: 4^1.2 is about 5.28 and
    /// 2^1.2 about 2.30. A count of 0 or less still adds the single term for k equal to that count.
    /// </summary>
    long GetTotalAmountHonorForReinforce(int increaseReinforceLevel)
    {
        long totalAmount = 0;

        while (true)
        {
            totalAmount += Util.ToLong(Mathf.Pow(((reinforceLevel + increaseReinforceLevel) * 2), 1.2f));
            increaseReinforceLevel--;

            if (increaseReinforceLevel <= 0)
                break;
        }

        return totalAmount;
    }

    /// <summary>
    /// Adds (k * 2)^1.2 for k from the current reinforce level down to 1, the same terms
    /// GetTotalAmountHonorForReinforce charged. Level 0 adds one term of 0^1.2, which is 0.
    /// </summary>
    public long GetTotalAmountHonorForRefund()
    {
        long totalAmount = 0;

        int currentReinforceLevel = reinforceLevel;

        while(true)
        {
            totalAmount += Util.ToLong(Mathf.Pow((currentReinforceLevel * 2), 1.2f));
            currentReinforceLevel--;

            if(currentReinforceLevel <= 0)
            {
                break;
            }
        }
        
        return totalAmount;
    }

    #endregion

    #region UNIT ITEM SLOT

    /// <summary>
    /// Compares UserData references, so it is true only for the exact instance held by DataManager.
    /// </summary>
    public bool IsMine()
    {
        if (userData == Singleton<DataManager>.Instance.userData)
        {
            return true;
        }
        return false;
    }

    public int GetActiveSlotIndex()
    {
        return activeSlotIndex;
    }

    public void SetActiveSlotIndex(int index)
    {
        activeSlotIndex = index;
    }

    /// <summary>
    /// Index 0 selects characterItemList, and any other value selects characterItemList2.
    /// </summary>
    public ItemInfoClass[] GetActiveSlotItemList()
    {
        if (activeSlotIndex == 0)
            return characterItemList;

        return characterItemList2;
    }

    #endregion

    #region UNIT STATUS LAVEL UP

    /// <summary>
    /// Level 0 adds nothing; otherwise the bonus is ceil(2 + level^2), so stat level 3 adds 11
    /// before the grade multiplier.
    /// </summary>
    public long GetStatLevelLongValue(eStatType statType)
    {
        if (statLevel[(int)statType] == 0)
            return 0;

        return Mathf.CeilToInt(2 + Mathf.Pow(statLevel[(int)statType], 2));
    }

    /// <summary>
    /// CriticalDamage gains 0.01 per level and reaches the 0.2 cap at level 20; other ratio stats
    /// gain 0.001 and reach the cap at level 200.
    /// </summary>
    public float GetStatLevelFloatValue(eStatType statType)
    {
        if (statLevel[(int)statType] == 0)
            return 0;

        if (statType == eStatType.CriticalDamage)
            return Mathf.Clamp(statLevel[(int)statType] * 0.01f, 0, MAX_FLOAT_STAT_LEVEL_UP_VALUE);

        return Mathf.Clamp(statLevel[(int)statType] * 0.001f, 0, MAX_FLOAT_STAT_LEVEL_UP_VALUE);
    }

    public int GetStatLevel(eStatType statType)
    {
        return statLevel[(int)statType];
    }

    /// <summary>
    /// Costs the level just past the current one plus increaseLevel, so at stat level 4 with no
    /// extra it prices level 5.
    /// </summary>
    public int GetAmountDustForStatLevelUp(eStatType statType, int increaseLevel = 0)
    {
        return GetAmountDustForStatByLevel(statType, GetStatLevel(statType) + 1 + increaseLevel);
    }

    /// <summary>
    /// Cost is ceil(level^1.2 times a constant): 2 for Stamina, 5 for ratio stats and 1 for other
    /// flat stats. Stamina level 10 costs ceil(15.85 * 2) = 32.
    /// </summary>
    int GetAmountDustForStatByLevel(eStatType statType, int level = 0)
    {
        int statConstant = 1;

        if (statType == eStatType.Stamina)
            statConstant = 2;
        else if (Util.IsLongValueType(statType) == false)
            statConstant = 5;

        return Mathf.CeilToInt(Mathf.Pow(level, 1.2f) * statConstant);
    }

    /// <summary>
    /// Adds the cost of every level from each stat's current level down to 0, and level 0 adds
    /// nothing since 0^1.2 is 0.
    /// </summary>
    public long GetTotalDustAmountForStatLevelUp()
    {
        long amount = 0;

        for (int i = 0; i < (int)eStatType.Max; ++i)
        {
            int calcLevel = statLevel[i];

            for (int j = calcLevel; j >= 0; --j)
            {
                amount += GetAmountDustForStatByLevel((eStatType)i, j);
            }
        }

        return amount;
    }

    /// <summary>
    /// Adds 1 + increaseLevel levels with no cap; callers check CanStatLevelUp first for ratio
    /// stats.
    /// </summary>
    public void DoStatLevelUp(eStatType statType, int increaseLevel = 0)
    {
        statLevel[(int)statType] = statLevel[(int)statType] + 1 + increaseLevel;
    }

    /// <summary>
    /// Flat stats can always level. Ratio stats stop once their stat-level bonus reaches the 0.2
    /// cap.
    /// </summary>
    public bool CanStatLevelUp(eStatType statType)
    {
        if (Util.IsLongValueType(statType) == true)
            return true;

        if (GetStatLevelFloatValue(statType) >= MAX_FLOAT_STAT_LEVEL_UP_VALUE)
            return false;

        return true;
    }

    #endregion

    #region UNIT REINFORCE

    /// <summary>
    /// After adding the steps, prevReinforceLevel becomes twice the new level, so going from 3 with
    /// 2 steps gives 5 and 10.
    /// </summary>
    public void IncreaseReinforceLevel(int increaseReinforceLevel)
    {
        reinforceLevel += increaseReinforceLevel;

        prevReinforceLevel = reinforceLevel * 2;
    }

    public void ResetReinforceLevel()
    {
        reinforceLevel = 0;
        prevReinforceLevel = reinforceLevel;
    }

    #endregion
}
