/*
 * Keeps a template ItemInfo for every item id except None and Max, with type, slot and stats
 * worked out from where the id sits in the enum and from a switch. GetItem never hands out a
 * template: it returns a shallow copy with a new I1 and, unless a saved item is being loaded, new
 * random seeds, then calls SetData. The quality overload overwrites the quality and recomputes.
 * The random helpers filter the templates, pick one uniformly and build it through the quality
 * overload. The table is built on first use whenever it is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class ItemData : Singleton<ItemData>
{
    private Dictionary<eItemID, ItemInfo> itemDict = new Dictionary<eItemID, ItemInfo>();

    public void Init()
    {
        // Clearing first lets Init rebuild the table from scratch.
        itemDict.Clear();

        foreach (eItemID itemID in Enum.GetValues(typeof(eItemID)))
        {
            // None and Max bound the enum and are not items, so GetItem returns null for them.
            if (itemID == eItemID.None || itemID == eItemID.Max)
                continue;

            itemDict[itemID] = CreateItem(itemID);
        }
    }

    #region 아이템 테이블
    private ItemInfo CreateItem(eItemID itemID)
    {
        ItemInfo item = new ItemInfo();
        item.itemID = itemID;

        int id = (int)itemID;

        // Runes are the ids from RareRune0 up to but not including EpicJewel0, and jewels follow
        // up to Excalibur. These ranges rest on enum order, so an id inserted inside one takes on
        // that range's type.
        if (id >= (int)eItemID.RareRune0 && id < (int)eItemID.EpicJewel0)
        {
            // 룬: 이름의 번호 = 첫번째 스탯 * 13 + 두번째 스탯(첫번째를 뺀 순서)
            item.itemType = eItemType.Rune;
            item.itemQuality = GetRuneQuality(id);
            // The trailing number of the name encodes the stat pair: an id ending in 27 gives 27 /
            // 13 = 2 and 27 % 13 = 1, which are stats 2 and 1.
            AddStatPair(item, GetRuneNumber(itemID));
            return item;
        }

        if (id >= (int)eItemID.EpicJewel0 && id < (int)eItemID.Excalibur)
        {
            item.itemType = eItemType.Jewel;
            if (id < (int)eItemID.LegendJewel0)
            {
                // 에픽 보석: 이름의 번호가 곧 스탯
                item.itemQuality = eItemQuality.A;
                // An epic jewel's number is cast straight to a stat, so a name ending in 5 gives
                // stat 5.
                item.AddStat((eStatType)GetRuneNumber(itemID));
            }
            else
            {
                item.itemQuality = eItemQuality.S;
                AddStatPair(item, GetRuneNumber(itemID));
            }
            return item;
        }

        // Ids below RareRune0 and from Excalibur on reach this switch.
        switch (itemID)
        {
            // 무기
            case eItemID.Bow:
            case eItemID.SpiritBow:
                // SetEquipment makes the item non-stacking equipment; the weapon type is set
                // afterwards.
                SetEquipment(item, eEquipmentType.Weapon);
                item.weaponType = eWeaponType.Bow;
                break;
            case eItemID.Staff:
            case eItemID.SunStaff:
                SetEquipment(item, eEquipmentType.Weapon);
                item.weaponType = eWeaponType.Staff;
                break;
            case eItemID.Sword:
            case eItemID.AssassinSword:
            case eItemID.Excalibur:
                SetEquipment(item, eEquipmentType.Weapon);
                item.weaponType = eWeaponType.Sword;
                break;

            // 방어구
            case eItemID.ClothHat:
            case eItemID.DungeonClothHat:
                // Each plain armor piece and its Dungeon variant share slot and material. They
                // differ only through lootWhere, which is set after the switch.
                SetArmor(item, eEquipmentType.Helmet, eArmorType.Fabric);
                break;
            case eItemID.LeatherHat:
            case eItemID.DungeonLeatherHat:
                SetArmor(item, eEquipmentType.Helmet, eArmorType.Leather);
                break;
            case eItemID.ChainHat:
            case eItemID.DungeonChainHat:
                SetArmor(item, eEquipmentType.Helmet, eArmorType.Chain);
                break;
            case eItemID.PlateHat:
            case eItemID.DungeonPlateHat:
                SetArmor(item, eEquipmentType.Helmet, eArmorType.Plate);
                break;
            case eItemID.ClothArmor:
            case eItemID.DungeonClothArmor:
                SetArmor(item, eEquipmentType.Armor, eArmorType.Fabric);
                break;
            case eItemID.LeatherArmor:
            case eItemID.DungeonLeatherArmor:
                SetArmor(item, eEquipmentType.Armor, eArmorType.Leather);
                break;
            case eItemID.ChainArmor:
            case eItemID.DungeonChainArmor:
                SetArmor(item, eEquipmentType.Armor, eArmorType.Chain);
                break;
            case eItemID.PlateArmor:
            case eItemID.DungeonPlateArmor:
                SetArmor(item, eEquipmentType.Armor, eArmorType.Plate);
                break;
            case eItemID.ClothPants:
            case eItemID.DungeonClothPants:
                SetArmor(item, eEquipmentType.Pants, eArmorType.Fabric);
                break;
            case eItemID.LeatherPants:
            case eItemID.DungeonLeatherPants:
                SetArmor(item, eEquipmentType.Pants, eArmorType.Leather);
                break;
            case eItemID.ChainPants:
            case eItemID.DungeonChainPants:
                SetArmor(item, eEquipmentType.Pants, eArmorType.Chain);
                break;
            case eItemID.PlatePants:
            case eItemID.DungeonPlatePants:
                SetArmor(item, eEquipmentType.Pants, eArmorType.Plate);
                break;
            case eItemID.ClothShoes:
            case eItemID.DungeonClothShoes:
                SetArmor(item, eEquipmentType.Boots, eArmorType.Fabric);
                break;
            case eItemID.LeatherShoes:
            case eItemID.DungeonLeatherShoes:
                SetArmor(item, eEquipmentType.Boots, eArmorType.Leather);
                break;
            case eItemID.ChainShoes:
            case eItemID.DungeonChainShoes:
                SetArmor(item, eEquipmentType.Boots, eArmorType.Chain);
                break;
            case eItemID.PlateShoes:
            case eItemID.DungeonPlateShoes:
                SetArmor(item, eEquipmentType.Boots, eArmorType.Plate);
                break;
            case eItemID.ClothGlove:
            case eItemID.DungeonClothGlove:
                SetArmor(item, eEquipmentType.Glove, eArmorType.Fabric);
                break;
            case eItemID.LeatherGlove:
            case eItemID.DungeonLeatherGlove:
                SetArmor(item, eEquipmentType.Glove, eArmorType.Leather);
                break;
            case eItemID.ChainGlove:
            case eItemID.DungeonChainGlove:
                SetArmor(item, eEquipmentType.Glove, eArmorType.Chain);
                break;
            case eItemID.PlateGlove:
            case eItemID.DungeonPlateGlove:
                SetArmor(item, eEquipmentType.Glove, eArmorType.Plate);
                break;

            // 장신구
            case eItemID.NecklaceMage:
            case eItemID.NecklaceHunter:
            case eItemID.NecklaceDealer:
            case eItemID.NecklaceTanker:
                SetEquipment(item, eEquipmentType.Necklace);
                break;
            case eItemID.TrinketMage:
            case eItemID.TrinketHunter:
            case eItemID.TrinketDealer:
            case eItemID.TrinketTanker:
                SetEquipment(item, eEquipmentType.Trinket);
                break;
            case eItemID.RingMage:
            case eItemID.RingHunter:
            case eItemID.RingDealer:
            case eItemID.RingTanker:
                SetEquipment(item, eEquipmentType.Ring);
                break;

            // 기타
            case eItemID.FairyStone:
            case eItemID.AngleWing:
            case eItemID.NicknameChangeScroll:
                SetStackItem(item, eItemType.Consumeable);
                // SetStackItem makes these stacking consumables, and consumeType separates them
                // from the potions below.
                item.consumeType = eConsumeType.SpecialConsumeItem;
                break;
            case eItemID.OblivionBead:
            case eItemID.BlessingJewel:
                SetStackItem(item, eItemType.Consumeable);
                item.consumeType = eConsumeType.SpecialConsumeItem;
                // Quality is set only for these two; other non-rune, non-jewel items keep
                // ItemInfo's default quality.
                item.itemQuality = eItemQuality.A;
                break;

            // 포션
            case eItemID.PortionAttackStamina:
            case eItemID.PortionDefence:
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.PortionCooltimeHit:
            case eItemID.RarePortionAttackStamina:
            case eItemID.RarePortionDefence:
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                SetStackItem(item, eItemType.Consumeable);
                item.consumeType = eConsumeType.Portion;
                break;

            // 자원: 등급별로 변환 가능
            case eItemID.Essence:
            case eItemID.Metal:
            case eItemID.Fabric:
            case eItemID.Panel:
            case eItemID.Powder:
            case eItemID.SynthesisMaterial:
            case eItemID.JewelPiece:
                SetStackItem(item, eItemType.Material);
                // Only these seven resources are marked convertible.
                item.canConvert = true;
                break;

            // 재료
            default:
                // Any id not listed above becomes a stacking material.
                SetStackItem(item, eItemType.Material);
                break;
        }

        // Equipment at or beyond Excalibur drops in world-map dungeons. GetRandomWeapon and
        // GetRandomArmor require eLootWhere.All, so they never return these items.
        if (id >= (int)eItemID.Excalibur && item.itemType == eItemType.Equipment)
            item.lootWhere = eLootWhere.WorldMapDungeon;

        return item;
    }

    private void SetEquipment(ItemInfo item, eEquipmentType equipmentType)
    {
        item.itemType = eItemType.Equipment;
        item.equipmentType = equipmentType;
        item.equipmentable = true;
        item.canStack = false;
    }

    private void SetArmor(ItemInfo item, eEquipmentType equipmentType, eArmorType armorType)
    {
        SetEquipment(item, equipmentType);
        item.armorType = armorType;
    }

    private void SetStackItem(ItemInfo item, eItemType itemType)
    {
        item.itemType = itemType;
        item.canStack = true;
    }

    private eItemQuality GetRuneQuality(int id)
    {
        // The higher bound is checked first: ids from LegendRune0 are S, those from EpicRune0 are
        // A, and the rest are B.
        if (id >= (int)eItemID.LegendRune0)
            return eItemQuality.S;
        if (id >= (int)eItemID.EpicRune0)
            return eItemQuality.A;
        return eItemQuality.B;
    }

    private int GetRuneNumber(eItemID itemID)
    {
        string name = itemID.ToString();
        int start = name.Length;
        // Walks back over the trailing digits, so for a name ending in 27, start lands on the 2. A
        // name with no trailing digits leaves an empty string, and int.Parse throws on it.
        while (start > 0 && char.IsDigit(name[start - 1]))
            start--;

        return int.Parse(name.Substring(start));
    }

    private void AddStatPair(ItemInfo item, int number)
    {
        // The second stat indexes the remaining stats with the first one left out, so it is
        // shifted up once it reaches the first. For 28, first is 2 and second is 2, which becomes
        // 3, so the two stats always differ.
        int first = number / 13;
        int second = number % 13;
        if (second >= first)
            second++;

        item.AddStat((eStatType)first);
        item.AddStat((eStatType)second);
    }
    #endregion

    #region 아이템 생성
    public ItemInfo GetItem(eItemID itemID)
    {
        return GetItem(itemID, false);
    }

    /// <summary>
    /// 저장된 아이템을 불러올 때는 loadSavedItem을 true로 넘기면 랜덤 시드를 새로 정하지 않습니다.
    /// </summary>
    public ItemInfo GetItem(eItemID itemID, bool loadSavedItem)
    {
        // The table is built on first use.
        if (itemDict.Count == 0)
            Init();

        ItemInfo template;
        // Ids missing from the table, including None and Max, give null.
        if (itemDict.TryGetValue(itemID, out template) == false)
            return null;

        // Callers change the copy, not the template, and the copy gets its own new I1.
        ItemInfo item = template.ShallowCopy(true);
        item.i1 = new I1();

        if (loadSavedItem == false)
        {
            // Unity's int Range leaves out its upper bound, so the seeds fall between 1 and 99999.
            // When loadSavedItem is true they stay as copied from the template.
            item.randomSeed = UnityEngine.Random.Range(1, 100000);
            item.randomSeed2 = UnityEngine.Random.Range(1, 100000);
        }

        // SetData runs after the seeds are chosen, so whatever it derives from them uses the new
        // values.
        item.SetData();

        return item;
    }

    public ItemInfo GetItem(eItemID itemID, eItemQuality itemQuality)
    {
        ItemInfo item = GetItem(itemID);
        if (item == null)
            return null;

        // The first SetData ran with the template's quality; ResetLoadedString and a second
        // SetData recompute for the new quality.
        item.itemQuality = itemQuality;
        item.ResetLoadedString();
        item.SetData();

        return item;
    }

    public ItemInfo GetItem(ItemInfo info)
    {
        // Only the id and quality of info are used; the result gets fresh seeds and a fresh I1.
        return GetItem(info.itemID, info.itemQuality);
    }

    public ItemInfo GetRandomWeapon(eItemQuality itemQuality)
    {
        // Only items that drop anywhere are picked, which leaves out the world-map dungeon
        // equipment; the accessory filter does not check lootWhere.
        return GetRandomItem(item => item.IsWeapon() && item.lootWhere == eLootWhere.All, itemQuality);
    }

    public ItemInfo GetRandomArmor(eItemQuality itemQuality)
    {
        return GetRandomItem(item => item.IsArmor() && item.lootWhere == eLootWhere.All, itemQuality);
    }

    public ItemInfo GetRandomAccessory(eItemQuality itemQuality)
    {
        return GetRandomItem(item => item.IsAccessory(), itemQuality);
    }

    public ItemInfo GetRandomRune(eItemQuality itemQuality)
    {
        // Runes and jewels are filtered by their template quality, so the requested quality
        // matches their range; weapons, armor and accessories take any template and have their
        // quality overwritten.
        return GetRandomItem(item => item.IsRune() && item.itemQuality == itemQuality, itemQuality);
    }

    public ItemInfo GetRandomJewel(eItemQuality itemQuality)
    {
        return GetRandomItem(item => item.IsJewel() && item.itemQuality == itemQuality, itemQuality);
    }

    public ItemInfo GetRandomFlower()
    {
        // Each listed id is equally likely.
        return GetRandomItemID(eItemID.Flower1, eItemID.Flower2, eItemID.Flower3, eItemID.Flower4, eItemID.Flower5);
    }

    public ItemInfo GetRandomLumber()
    {
        return GetRandomItemID(eItemID.Lumber1, eItemID.Lumber2, eItemID.Lumber3);
    }

    public ItemInfo GetRandomMine()
    {
        return GetRandomItemID(eItemID.Ore1, eItemID.Ore2, eItemID.Ore3, eItemID.Ore4, eItemID.Ore5);
    }

    /// <summary>
    /// 스테이지 드랍 아이템: 재료 드랍 확률과 등급별 드랍 확률은 유저 데이터를 따릅니다.
    /// </summary>
    public ItemInfo GetRandomItem()
    {
        UserData userData = Singleton<DataManager>.Instance.userData;

        // The material chance comes from user data: at 0.3, three drops in ten are one of the five
        // materials, each equally likely.
        if (UnityEngine.Random.Range(0f, 1f) < userData.GetMaterialDropRate())
        {
            return GetRandomItemID(eItemID.Essence, eItemID.Metal, eItemID.Fabric, eItemID.Panel, eItemID.Powder);
        }

        eItemQuality itemQuality = eItemQuality.C;
        float value = UnityEngine.Random.Range(0f, 1f);
        float rate = 0f;
        // Rates add up from S downward and stop before C. With an S rate of 0.01 and a next rate
        // of 0.04, a value of 0.03 misses S (0.03 is not below 0.01) but picks the next quality
        // (0.03 is below 0.05). A value at or above the whole sum keeps C.
        for (eItemQuality quality = eItemQuality.S; quality > eItemQuality.C; quality--)
        {
            rate += userData.GetItemDropQualityRate(quality);
            if (value < rate)
            {
                itemQuality = quality;
                break;
            }
        }

        // The int Range returns 0, 1 or 2, so weapon, armor and accessory each come up a third of
        // the time.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                return GetRandomWeapon(itemQuality);
            case 1:
                return GetRandomArmor(itemQuality);
            default:
                return GetRandomAccessory(itemQuality);
        }
    }

    private ItemInfo GetRandomItem(Predicate<ItemInfo> match, eItemQuality itemQuality)
    {
        if (itemDict.Count == 0)
            Init();

        // The candidate list is rebuilt from the whole table on every call.
        List<eItemID> list = new List<eItemID>();
        foreach (KeyValuePair<eItemID, ItemInfo> pair in itemDict)
        {
            if (match(pair.Value))
                list.Add(pair.Key);
        }

        // When nothing matches, for example a quality that no rune template has, the result is
        // null.
        if (list.Count == 0)
            return null;

        // Going through the quality overload gives the chosen item the requested quality and new
        // seeds.
        return GetItem(list[UnityEngine.Random.Range(0, list.Count)], itemQuality);
    }

    private ItemInfo GetRandomItemID(params eItemID[] itemIDs)
    {
        // The id is chosen uniformly from the given ids; at least one id must be passed.
        return GetItem(itemIDs[UnityEngine.Random.Range(0, itemIDs.Length)]);
    }
    #endregion
}
