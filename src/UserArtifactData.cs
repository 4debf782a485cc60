/*
 * Keeps the player's artifacts. UserArtifactData holds one UserArtifactInfo for each eArtifactType
 * value from 0 to 11, filters them by purchase and allocation state, finds the value of an
 * allocated artifact for an ability, and saves or loads the list as JSON. Each UserArtifactInfo
 * stores its saved state (grade, level, purchased, allocated) in inherited fields. It computes
 * everything else in UpdateInfo from its artifactType: factors, costs, upgrade items, icon and
 * localized text. That computed state is stale once grade or level change, so construction,
 * SetData and IncreaseLevel each call UpdateInfo afterwards. The JSON leaves out artifactType, so
 * loaded data is matched back to entries only by list position.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;
using Sysanex;

/// <summary>
/// Holds the fixed set of artifacts; the list is ordered by eArtifactType value, and SetData
/// depends on that order.
/// </summary>
public class UserArtifactData
{
    /// <summary>
    /// Filled once by the constructor with one entry per artifact type; entries are never added or
    /// removed here.
    /// </summary>
    public List<UserArtifactInfo> artifactList = new List<UserArtifactInfo>();

    public UserArtifactData()
    {
        // Makes entries for enum values 0 through 11, so artifactList[i].artifactType is always
        // (eArtifactType)i, which lets saved arrays be matched by index.
        for (int i = 0; i < 12; i++)
        {
            UserArtifactInfo artifactInfo = new UserArtifactInfo();
            artifactInfo.artifactType = (eArtifactType)i;
            this.artifactList.Add(artifactInfo);
        }
        // UpdateInfo goes through UIManager.Instance, ItemData.Instance and Locale, so an instance
        // can only be built once those are usable.
        UpdateInfo();
    }
    public void UpdateInfo()
    {
        // Recomputes every entry's derived fields from its current type, grade and level.
        for (int i = 0; i < artifactList.Count; i++)
        {
            UserArtifactInfo artifact = artifactList[i];
            artifact.UpdateInfo();
        }
    }

    /// <summary>
    /// Returns entries that are both purchased and allocated. The returned list is new, but it
    /// holds the same UserArtifactInfo objects, so changing one also changes artifactList.
    /// </summary>
    public List<UserArtifactInfo> GetAllocatedArtifactList()
    {
        List<UserArtifactInfo> allocatedArtifactList = new List<UserArtifactInfo>();
        for (int i = 0; i < artifactList.Count; i++)
        {
            UserArtifactInfo artifact = artifactList[i];
            if (artifact.purchased == false)
                continue;
            if (artifact.allocated == false)
                continue;
            allocatedArtifactList.Add(artifact);
        }
        return allocatedArtifactList;
    }

    /// <summary>
    /// Returns entries that are purchased but not allocated; unpurchased entries are left out
    /// whatever their allocated flag says.
    /// </summary>
    public List<UserArtifactInfo> GetUnAllocatedArtifactList()
    {
        List<UserArtifactInfo> unAllocatedArtifactList = new List<UserArtifactInfo>();
        for (int i = 0; i < artifactList.Count; i++)
        {
            UserArtifactInfo artifact = artifactList[i];
            if (artifact.purchased == false)
                continue;
            if (artifact.allocated == true)
                continue;
            unAllocatedArtifactList.Add(artifact);
        }
        return unAllocatedArtifactList;
    }

    /// <summary>
    /// Returns every entry not yet purchased; the allocated flag is not checked here.
    /// </summary>
    public List<UserArtifactInfo> GetUnPurchasedArtifactList()
    {
        List<UserArtifactInfo> unPurchasedArtifactList = new List<UserArtifactInfo>();
        for (int i = 0; i < artifactList.Count; i++)
        {
            UserArtifactInfo artifact = artifactList[i];
            if (artifact.purchased == true)
                continue;
            unPurchasedArtifactList.Add(artifact);
        }
        return unPurchasedArtifactList;
    }

    /// <summary>
    /// Scans in list order and returns GetValue of the first allocated entry whose ability matches.
    /// It returns 0 when no allocated entry has that ability, so callers can add or multiply the
    /// result without a separate check.
    /// </summary>
    public float GetAbilityValue(eArtifactAbilityType abilityType)
    {
        for (int i = 0; i < artifactList.Count; i++)
        {
            UserArtifactInfo artifact = artifactList[i];
            if (artifact.allocated == false)
                continue;
            if (artifact.GetAbility() == abilityType)
                return artifact.GetValue();
        }
        return 0;
    }

    public string ToJson()
    {
        // artifactType is marked JsonIgnore, so each element's position in the array is the only
        // link back to its type when SetData reads it.
        return JsonWriter.Serialize(artifactList);
    }
    
    public void SetData(string data)
    {
        // An empty string means nothing was saved, so the defaults from the constructor stay.
        if (data == string.Empty)
            return;
        
        // Copies only grade, level, purchased and allocated, index by index. A shorter saved array
        // leaves the later entries at their defaults. A saved array longer than artifactList would
        // index past its end.
        var tokenData = JsonReader.Deserialize<UserArtifactInfo[]>(data);
        for (int i = 0; i < tokenData.Length; i++)
        {
            artifactList[i].grade     = tokenData[i].grade;
            artifactList[i].level     = tokenData[i].level;
            artifactList[i].purchased = tokenData[i].purchased;
            artifactList[i].allocated = tokenData[i].allocated;
        }
        // Derived values such as desc and upgrade cost depend on the grade and level just loaded,
        // so they are rebuilt here.
        UpdateInfo();
    }
}

/// <summary>
/// Combines the saved per-artifact state from the base class with the constants, text and costs
/// that UpdateInfo derives from artifactType.
/// </summary>
public class UserArtifactInfo : Sysanex.UserArtifactInfoClass
{
    /// <summary>
    /// Set only by UserArtifactData's constructor and never saved; SetData keeps it by copying
    /// values into existing entries.
    /// </summary>
    [JsonIgnore]
    public eArtifactType artifactType;
    float baseFactor;
    float increaseFactor;
    /// <summary>
    /// Multiplier in GetAmountForLevelUp. StageJump and WorldMapDungeonTimer raise it to 20, and
    /// GoldenFishingNeedle lowers it to 5.
    /// </summary>
    int increaseNeedAmountForUpgradeFactor = 10;
    /// <summary>
    /// Zero means no cap in CanLevelUp; only MagicTimer, RuneScroll and WorldMapDungeonTimer set a
    /// limit.
    /// </summary>
    int maxLevel;
    string name;
    string desc;
    string fullDesc;
    eArtifactAbilityType abilityType;
    UIAtlas atlas;
    string icon;
    ItemInfo[] itemForUpgrade;
    int priceFactor;
    /// <summary>
    /// A single instance that UpdateInfo overwrites on every call; GetPurchaseAsset hands out this
    /// same object.
    /// </summary>
    AssetInfoClass needAssetForPurchase = new AssetInfoClass();
    
    /// <summary>
    /// Scales the result of GetValue; only GoldenFishingNeedle changes it, to 100.
    /// </summary>
    int addFactor = 1;

    public UserArtifactInfo()
    {
    }
    
    /// <summary>
    /// Fills in all derived fields for this artifactType. It must run after grade or level change,
    /// because desc and fullDesc hold the formatted current value and do not update on their own.
    /// </summary>
    public void UpdateInfo()
    {
        // A type with no case falls through default and keeps whatever the fields already held.
        switch (artifactType)
        {
            case eArtifactType.AncientScroll:
                baseFactor = 0.03f;
                increaseFactor = 0.005f;
                abilityType = eArtifactAbilityType.HPRecoveryWhenStageClear;
                atlas = UIManager.Instance.spellIcon2;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.StrangeEgg);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = eItemID.StrangeEgg;
                needAssetForPurchase.itemQuility = eItemQuality.B;
                // Purchase cost is 10 items times priceFactor, so 10 here, and 20 for MagicTimer
                // where priceFactor is 2.
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "y_nn03";
                name = Locale.Text("고대 문서");
                // The percentage is formatted into the text at the time UpdateInfo runs, which is
                // why later level or grade changes need another UpdateInfo call.
                desc = string.Format(Locale.Text("스테이지 클리어 시 체력 {0}% 회복"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.ReviveBook:
                baseFactor = 0.03f;
                increaseFactor = 0.005f;
                abilityType = eArtifactAbilityType.DeadHeroHPRecoveryWhenStageClear;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.StrangeEgg);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Item;
                // The purchase item and quality are copied from the first upgrade item, so buying
                // and upgrading use the same material.
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "book_cl_b_01";
                name = Locale.Text("부활의 서");
                desc = string.Format(Locale.Text("스테이지 클리어 후 사망 영웅 부활 시 체력 {0}% 회복"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.MagicTimer:
                baseFactor = 0.01f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.GameSpeedUpDurationIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 2;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.DragonTeeth);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                // Caps upgrades: with maxLevel 50, CanLevelUp turns false once level reaches 50.
                maxLevel = 50;
                icon = "earring_b_01";
                name = Locale.Text("마법의 시계");
                desc = string.Format(Locale.Text("게임 속도 2, 3배속 아이템 게임 속도 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.PiggyBank:
                baseFactor = 0.02f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.QuestRewardIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.DragonTeeth);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "pig_b_01";
                name = Locale.Text("돼지 저금통");
                desc = string.Format(Locale.Text("퀘스트로 얻는 실버 획득량 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.RuneScroll:
                baseFactor = 0.03f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.QuestOpenCostDecrease;
                atlas = UIManager.Instance.itemIcon;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.EvilEssence);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                priceFactor = 1;
                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                maxLevel = 50;
                icon = "rc_b_02";
                name = Locale.Text("룬이 새겨진 양피지");
                desc = string.Format(Locale.Text("퀘스트 오픈 비용 {0}% 감소"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.SilverDrop:
                baseFactor = 0.03f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.SilverDropRateIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.EvilEssence);
                itemForUpgrade[0].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "0062_bag_64";
                name = Locale.Text("거대 가방");
                desc = string.Format(Locale.Text("몬스터 처치 시 획득 실버 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = desc;
                break;
            case eArtifactType.AncientSword:
                baseFactor = 0.03f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.MeleeAttackIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.DragonWing);
                itemForUpgrade[0].itemQuality = eItemQuality.A;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "new_sword4";
                name = Locale.Text("고대의 검");
                desc = string.Format(Locale.Text("전사, 탱커, 기사, 어쌔신 공격력 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                // The full description adds a localized note in parentheses after desc, while
                // GetDescript returns the shorter text.
                fullDesc = string.Format("{0} ({1})", desc, Locale.Text("* 스테이지 전투에서 데미지 계산 시 적용"));
                break;
            case eArtifactType.AncientBow:
                baseFactor = 0.03f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.RangeAttackIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.BlackBlood);
                itemForUpgrade[0].itemQuality = eItemQuality.A;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "sample_bow4";
                name = Locale.Text("고대의 활");
                desc = string.Format(Locale.Text("궁수 공격력 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = string.Format("{0} ({1})", desc, Locale.Text("* 스테이지 전투에서 데미지 계산 시 적용"));
                break;
            case eArtifactType.AncientStaff:
                baseFactor = 0.03f;
                increaseFactor = 0.01f;
                abilityType = eArtifactAbilityType.MageAttackIncrease;
                atlas = UIManager.Instance.itemIcon;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[1];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.MagicFlower);
                itemForUpgrade[0].itemQuality = eItemQuality.A;

                needAssetForPurchase.assetType = eAssetType.Item;
                needAssetForPurchase.itemID = itemForUpgrade[0].itemID;
                needAssetForPurchase.itemQuility = itemForUpgrade[0].itemQuality;
                needAssetForPurchase.amount = 10 * priceFactor;

                icon = "Wand2_2";
                name = Locale.Text("고대의 지팡이");
                desc = string.Format(Locale.Text("마법사, 힐러, 버퍼, 흑마법사 공격력 {0}% 증가"), GetValuePercentage().ToDecimalPointFormat());
                fullDesc = string.Format("{0} ({1})", desc, Locale.Text("* 스테이지 전투에서 데미지 계산 시 적용"));
                break;
            case eArtifactType.StageJump:
                baseFactor = 0.01f;
                increaseFactor = 0.01f;
                // Raises the upgrade cost multiplier; at level 1 an upgrade takes 20 instead of
                // 10.
                increaseNeedAmountForUpgradeFactor = 20;
                abilityType = eArtifactAbilityType.StageJump;
                atlas = UIManager.Instance.spellIcon1;
                priceFactor = 1;
                // Three upgrade materials instead of one; the GetItem*ForUpgrade methods take an
                // index from 0 to 2 for this type.
                itemForUpgrade = new ItemInfo[3];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.AncientStone);
                itemForUpgrade[0].itemQuality = eItemQuality.S;
                itemForUpgrade[1] = ItemData.Instance.GetItem(eItemID.DragonHeart);
                itemForUpgrade[1].itemQuality = eItemQuality.S;
                itemForUpgrade[2] = ItemData.Instance.GetItem(eItemID.SpritDead);
                itemForUpgrade[2].itemQuality = eItemQuality.S;

                // Paid in Jewel at a flat amount. priceFactor is not used, and itemID and quality
                // are not set for this purchase.
                needAssetForPurchase.assetType = eAssetType.Jewel;
                needAssetForPurchase.amount = 2000;

                icon = "0053_dash_64";
                name = Locale.Text("쾌속의 장화");
                // Uses GetValue directly rather than a percentage, because for StageJump the value
                // is the level itself.
                desc = string.Format(Locale.Text("스테이지 클리어 시 {0} 스테이지 건너뛰기"), GetValue());
                fullDesc = string.Format("{0} ({1})", desc, Locale.Text("* 이미 클리어한 스테이지 한에서만 적용"));
                break;
            case eArtifactType.WorldMapDungeonTimer:
                baseFactor = 0.05f;
                increaseFactor = 0.05f;
                increaseNeedAmountForUpgradeFactor = 20;
                abilityType = eArtifactAbilityType.WorldMapDungeonTimer;
                atlas = UIManager.Instance.uiIcon;
                priceFactor = 1;
                // Caps this type at level 288.
                maxLevel = 288;
                itemForUpgrade = new ItemInfo[3];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.MagicFlower);
                itemForUpgrade[0].itemQuality = eItemQuality.A;
                itemForUpgrade[1] = ItemData.Instance.GetItem(eItemID.DragonWing);
                itemForUpgrade[1].itemQuality = eItemQuality.A;
                itemForUpgrade[2] = ItemData.Instance.GetItem(eItemID.BlackBlood);
                itemForUpgrade[2].itemQuality = eItemQuality.A;

                needAssetForPurchase.assetType = eAssetType.Jewel;
                needAssetForPurchase.amount = 2000;

                icon = "speed2x_icon";
                name = Locale.Text("월드맵 던전 타이머");
                desc = string.Format("{0}: {1}{2}", Locale.Text("월드맵 던전 리셋 시간 단축"), GetValuePercentage().ToDecimalPointFormat(0), Locale.Text("분"));
                fullDesc = desc;
                break;
            case eArtifactType.GoldenFishingNeedle:
                baseFactor = 0.01f;
                increaseFactor = 0.01f;
                increaseNeedAmountForUpgradeFactor = 5;
                abilityType = eArtifactAbilityType.GoldenFishingNeedle;
                atlas = UIManager.Instance.spellIcon2;
                priceFactor = 1;
                itemForUpgrade = new ItemInfo[3];
                itemForUpgrade[0] = ItemData.Instance.GetItem(eItemID.StrangeEgg);
                itemForUpgrade[0].itemQuality = eItemQuality.B;
                itemForUpgrade[1] = ItemData.Instance.GetItem(eItemID.DragonTeeth);
                itemForUpgrade[1].itemQuality = eItemQuality.B;
                itemForUpgrade[2] = ItemData.Instance.GetItem(eItemID.EvilEssence);
                itemForUpgrade[2].itemQuality = eItemQuality.B;

                needAssetForPurchase.assetType = eAssetType.Jewel;
                needAssetForPurchase.amount = 1000;
                
                // Makes GetValue return whole numbers: grade 1, level 1 gives 0.01 × 1 × 100 = 1,
                // and grade 2, level 3 gives (0.02 + 0.01 × 2 × 2) × 100 = 6.
                addFactor = 100;

                icon = "golden_fishing_needle";
                name = Locale.Text("황금 낚시 바늘");
                desc = string.Format(Locale.Text("환생 시 낚시 바늘 손질 퀘스트 {0} 레벨로 설정"), GetValuePercentage().ToDecimalPointFormat(0));
                fullDesc = desc;
                break;
            default:
                break;
        }
    }

    public string GetName()
    {
        return name;
    }

    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Increments level without checking CanLevelUp, then calls UpdateInfo so the text shows the
    /// new value.
    /// </summary>
    public void IncreaseLevel()
    {
        this.level++;
        UpdateInfo();
    }

    /// <summary>
    /// StageJump returns level directly. Every other type returns (baseFactor × grade +
    /// increaseFactor × (level − 1) × grade) × addFactor.
    /// </summary>
    public float GetValue()
    {
        if (artifactType == eArtifactType.StageJump)
        {
            return level;
        }
        // Example for AncientSword at grade 2, level 3: 0.03 × 2 + 0.01 × 2 × 2 = 0.10, times
        // addFactor 1 gives 0.10. At level 1 only the base term remains, and grade 0 gives 0.
        return (((baseFactor * grade) + (increaseFactor * (level - 1) * grade)) * addFactor);
    }

    public float GetValuePercentage()
    {
        // Scales by 100 for display: 0.10 becomes 10. For GoldenFishingNeedle the value is already
        // multiplied by addFactor, so 1 becomes 100.
        return GetValue() * 100;
    }

    public string GetFullDescript()
    {
        return fullDesc;
    }

    public string GetDescript()
    {
        return desc;
    }

    public eArtifactAbilityType GetAbility()
    {
        return abilityType;
    }

    public UIAtlas GetAtlas()
    {
        return atlas;
    }

    public string GetIcon()
    {
        return icon;
    }

    public int GetAmountForLevelUp()
    {
        // The cost grows as level to the power 1.2, rounded. At level 10, 10^1.2 ≈ 15.85 rounds to
        // 16, and with the default factor 10 the cost is 160. Level 1 gives 10, and level 0 gives
        // 0.
        return increaseNeedAmountForUpgradeFactor * Mathf.RoundToInt(Mathf.Pow(level, 1.2f));
    }

    public bool CanLevelUp()
    {
        // A maxLevel of 0 means no limit; otherwise leveling is allowed while level is below the
        // cap.
        if (maxLevel == 0)
            return true;
        return level < maxLevel;
    }

    /// <summary>
    /// Only sets the flag; paying the cost from GetPurchaseAsset happens elsewhere.
    /// </summary>
    public void DoPurchase()
    {
        this.purchased = true;
    }

    /// <summary>
    /// Only sets the flag; the GetAllocated and GetUnAllocated lists of UserArtifactData pick up
    /// the change the next time they are built.
    /// </summary>
    public void SetAllocated(bool allocated)
    {
        this.allocated = allocated;
    }

    public ItemInfo[] GetItemForUpgrade()
    {
        // Returns the array itself, which UpdateInfo replaces on each call, so a reference held
        // from before goes stale.
        return this.itemForUpgrade;
    }

    public string GetItemTooltipForUpgrade(int index)
    {
        // Puts the item's BBCode name and short tooltip on two lines with \r\n. index must be
        // within itemForUpgrade, which has 1 or 3 entries depending on type.
        return string.Format("{0}\r\n{1}", itemForUpgrade[index].GetItemNameBBCode(), itemForUpgrade[index].shortTooltip);
    }

    public UIAtlas GetItemAtlasForUpgrade(int index)
    {
        return itemForUpgrade[index].GetAtlas();
    }

    public string GetItemIconForUpgrade(int index)
    {
        return itemForUpgrade[index].GetSprite();
    }

    /// <summary>
    /// Returns the amount of needAssetForPurchase as set by the last UpdateInfo: 10 × priceFactor
    /// for item purchases, or a flat Jewel amount.
    /// </summary>
    public long GetAmountForPurchase()
    {
        return needAssetForPurchase.amount;
    }

    public AssetInfoClass GetPurchaseAsset()
    {
        return needAssetForPurchase;
    }
}
