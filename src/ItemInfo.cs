using System.Collections.Generic;
using UnityEngine;
using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;
using JsonFx.Json;

/// <summary>
/// Instances are duplicated with ShallowCopy, so reference fields such as statAddList, socketItem,
/// itemSlot and equippedCharacter are shared between an item and its copy unless Reset runs on the
/// copy.
/// </summary>
public class ItemInfo : ItemInfoClass
{
    #region Inspector
    /// <summary>
    /// Reinforcement level, held as an ObscuredInt and cast to int before arithmetic. Saving and
    /// loading clamp it to 0..5, or to 0..50 for S quality (GetMaxReinforceLevel). From 31 the long
    /// stat formula and the sprite suffix change, and from 30 the reinforce material changes.
    /// </summary>
    [JsonIgnore]
    public ObscuredInt reinforceLevel = 0;

    /// <summary>
    /// Stack size for stackable items. Equipment reads the same field in GetItemQualityPower and
    /// IsMaxLevel, and Reset puts it back to 1.
    /// </summary>
    [JsonIgnore]
    public ObscuredInt count = 1;

    /// <summary>
    /// SetData fills this and shortTooltip for jewels only; for any other item they stay as
    /// assigned, empty by default.
    /// </summary>
    [JsonIgnore]
    public string tooltip = string.Empty;

    [JsonIgnore]
    public string productTooltip = string.Empty;

    [JsonIgnore]
    public string shortTooltip = string.Empty;

    /// <summary>
    /// Jewel set into this item's socket. It may be null or carry eItemID.None, and HasSocketItem
    /// treats both as empty. SetSocketItem stores a shallow copy here, and InitItemInfo builds a
    /// fresh one from ItemData.
    /// </summary>
    [JsonIgnore]
    public ItemInfo socketItem;

    /// <summary>
    /// Key for names, sprites, stat layout, purchase prices and crafting recipes; most lookups
    /// below switch on it first.
    /// </summary>
    [JsonIgnore]
    public Sysanex.eItemID itemID;

    /// <summary>
    /// Saved as an int through ExtensionMethods.ToInt and read back with ExtensionMethods.ToBool.
    /// </summary>
    [JsonIgnore]
    public ObscuredBool itemLock = false;

    [JsonIgnore]
    public eLootWhere lootWhere;

    [JsonIgnore]
    public eUpgradeRange upgradeRange;

    /// <summary>
    /// Quality grade. Its integer value is used directly in arithmetic (stat count in SetItemStat,
    /// GetItemQualityPower, essence cost), and the lookups compare it against C, B, A and S.
    /// </summary>
    [JsonIgnore]
    public Sysanex.eItemQuality itemQuality;

    /// <summary>
    /// Seed for the stat at index 0 of statAddList; randomSeed2 seeds every later index. Each is
    /// multiplied by (statType + 1) before use, so one seed gives a different roll for each stat
    /// type.
    /// </summary>
    [JsonIgnore]
    public int randomSeed;

    [JsonIgnore]
    public int randomSeed2;

    /// <summary>
    /// Zero means no socket. DoMakeSocket sets it to 1, HasSocket tests it for non-zero, and it is
    /// saved at i1.a[7].
    /// </summary>
    [JsonIgnore]
    public int socketCount;

    /// <summary>
    /// CanAddToStack returns false whenever this is false, whatever the count.
    /// </summary>
    [JsonIgnore]
    public bool canStack;

    /// <summary>
    /// Defaults to Equipment. IsRune, IsJewel, IsMaterial, IsEtc and the type label read it, and
    /// SetItemStat regenerates stats only while it is Equipment.
    /// </summary>
    [JsonIgnore]
    public eItemType itemType = eItemType.Equipment;

    [JsonIgnore]
    public Sysanex.eItemID upperItemID;

    /// <summary>
    /// Slot kind. IsWeapon, IsArmor, IsAccessory, CanEquipItemOnSlot, CanHasSocket and the category
    /// and label lookups branch on it, independently of itemType.
    /// </summary>
    [JsonIgnore]
    public eEquipmentType equipmentType;

    /// <summary>
    /// Read here only by GetWeaponTypeString.
    /// </summary>
    [JsonIgnore]
    public eWeaponType weaponType;

    /// <summary>
    /// Chooses the armor multiplier in GetStatTypeLongValueFactor and the reinforce material in
    /// GetMaterialForReinforce.
    /// </summary>
    [JsonIgnore]
    public eArmorType armorType;

    /// <summary>
    /// Stat entries in order. Index 0 decides a jewel's name and sprite and is seeded by
    /// randomSeed, later indexes by randomSeed2. SetItemStat replaces the list for equipment, and
    /// Reset replaces it with copies.
    /// </summary>
    [JsonIgnore]
    public List<StatAddInfo> statAddList = new List<StatAddInfo>();

    /// <summary>
    /// Cleared by Reset, SetEmpty and SetUnequip; IsEquipped returns it unchanged.
    /// </summary>
    [JsonIgnore]
    public bool equipped;

    /// <summary>
    /// Cleared by SetUnequip. Reset and ShallowCopy leave it pointing at the same character.
    /// </summary>
    [JsonIgnore]
    public UserCharacterInfo equippedCharacter;

    [JsonIgnore]
    public Sysanex.eEquipSlotType equippedSlotType;

    [JsonIgnore]
    public Sysanex.eEquipSlotType toEquipSlotType;

    /// <summary>
    /// Milliseconds, as stored by SetDuration from a count of minutes.
    /// </summary>
    [JsonIgnore]
    public float duration;

    [JsonIgnore]
    public ItemInfo orgItem;

    /// <summary>
    /// Returned by CanConvert for every quality except S.
    /// </summary>
    [JsonIgnore]
    public bool canConvert;

    /// <summary>
    /// Returned as is by CanCombination.
    /// </summary>
    [JsonIgnore]
    public bool canCombination;

    /// <summary>
    /// Defaults to Portion, the only value GetConsumeTypeString has a label for.
    /// </summary>
    [JsonIgnore]
    public eConsumeType consumeType = eConsumeType.Portion;

    /// <summary>
    /// When true, SetData resets maxStackCount to MAX_COUNT.
    /// </summary>
    [JsonIgnore]
    public bool equipmentable;

    [JsonIgnore]
    public int tempLevel;

    [JsonIgnore]
    public bool canLevelUp = true;

    [JsonIgnore]
    public bool canDrop = true;

    /// <summary>
    /// Changes only the consumable label chosen in GetItemTypeString.
    /// </summary>
    [JsonIgnore]
    public bool isItemRandomBox;

    /// <summary>
    /// Value SetData copies into maxStackCount for items with equipmentable set.
    /// </summary>
    [JsonIgnore]
    private ObscuredInt MAX_COUNT = 30;

    /// <summary>
    /// Cached localized strings. string.Empty marks one as not yet looked up; each getter fills its
    /// own cache on first call, and ResetLoadedString clears them all.
    /// </summary>
    private string itemName = string.Empty;

    private string justItemName = string.Empty;

    private string jewelName = string.Empty;

    private string equipmentTypeString = string.Empty;

    private string basicEquipmentTypeString = string.Empty;

    private string armorTypeString = string.Empty;

    private string itemTypeString = string.Empty;

    private string consumeTypeString = string.Empty;

    private string weaponTypeString = string.Empty;

    /// <summary>
    /// Upper bound for count in CanAddToStack and IsMaxLevel. GetMaxStackCount and GetMaxLevel both
    /// return it, SetMaxStackCount overwrites it, and SetData may reset it to MAX_COUNT.
    /// </summary>
    [JsonIgnore]
    private ObscuredInt maxStackCount = 30;

    /// <summary>
    /// UI slot currently showing this item. SetEmpty empties that slot and drops the reference;
    /// SetUnequip only drops the reference.
    /// </summary>
    [JsonIgnore]
    public Item itemSlot;
    #endregion

    /// <summary>
    /// Field initializers supply every default; LoadSaveData builds socket items through this
    /// constructor and fills only the saved fields.
    /// </summary>
    public ItemInfo()
    {
    }

    /// <summary>
    /// Returns the cached plain name; the quality color is added only by GetItemNameBBCode.
    /// </summary>
    public string GetItemName()
    {
        return GetJustItemName();
    }

    /// <summary>
    /// Builds the display name once and caches it in justItemName. Runes get one shared label and
    /// jewels a name chosen from their first stat. Every other item is looked up by itemID, with
    /// several material IDs choosing further by quality. An ID with no case, or a JewelPiece of a
    /// quality other than A or S, leaves the cache empty, so the lookup runs again on every call
    /// and yields string.Empty.
    /// </summary>
    private string GetJustItemName()
    {
        // string.Empty is the not-yet-computed marker. SetData and ResetLoadedString clear it so a
        // changed quality or first stat shows up; after IncreaseQuality alone the old name is
        // still returned.
        if (justItemName == string.Empty)
        {
            // The rune test comes before the jewel test and the itemID lookup, so a rune's itemID
            // never picks its name.
            if (IsRune())
            {
                justItemName = Locale.Text("룬");
            }
            else if (IsJewel())
            {
                // A-quality jewels use the bare stat-based name; every other quality puts a second
                // localized word in front, formatted as '{word} {name}'. GetJewelName reads
                // statAddList[0], so the list must not be empty here.
                if (itemQuality == eItemQuality.A)
                    justItemName = GetJewelName();
                else
                    justItemName = string.Format("{0} {1}", Locale.Text("상급"), GetJewelName());
            }
            else
            {
                // Equipment IDs map to one fixed name regardless of quality, so a bow reads the
                // same from C to S and quality shows only through the color prefix.
                switch (itemID)
                {
                    case eItemID.Bow:
                        justItemName = Locale.Text("사냥꾼의 활");
                        break;
                    case eItemID.SpiritBow:
                        justItemName = Locale.Text("영혼의 장궁");
                        break;
                    case eItemID.Staff:
                        justItemName = Locale.Text("고대의 지팡이");
                        break;
                    case eItemID.SunStaff:
                        justItemName = Locale.Text("태양의 스태프");
                        break;
                    case eItemID.Sword:
                        justItemName = Locale.Text("성기사의 검");
                        break;
                    case eItemID.AssassinSword:
                        justItemName = Locale.Text("암살자의 검");
                        break;
                    case eItemID.Excalibur:
                        justItemName = Locale.Text("엑스칼리버");
                        break;
                    case eItemID.ClothHat:
                        justItemName = Locale.Text("탐험대 모자");
                        break;
                    case eItemID.DungeonClothHat:
                        justItemName = Locale.Text("현자의 모자");
                        break;
                    case eItemID.LeatherHat:
                        justItemName = Locale.Text("자객의 모자");
                        break;
                    case eItemID.DungeonLeatherHat:
                        justItemName = Locale.Text("암살단 모자");
                        break;
                    case eItemID.ChainHat:
                        justItemName = Locale.Text("검투사의 투구");
                        break;
                    case eItemID.DungeonChainHat:
                        justItemName = Locale.Text("군단의 투구");
                        break;
                    case eItemID.PlateHat:
                        justItemName = Locale.Text("공포 투구");
                        break;
                    case eItemID.DungeonPlateHat:
                        justItemName = Locale.Text("무적의 투구");
                        break;
                    case eItemID.ClothArmor:
                        justItemName = Locale.Text("비전 로브");
                        break;
                    case eItemID.DungeonClothArmor:
                        justItemName = Locale.Text("신비한 로브");
                        break;
                    case eItemID.LeatherArmor:
                        justItemName = Locale.Text("유령 튜닉");
                        break;
                    case eItemID.DungeonLeatherArmor:
                        justItemName = Locale.Text("암살단 튜닉");
                        break;
                    case eItemID.ChainArmor:
                        justItemName = Locale.Text("전쟁 갑옷");
                        break;
                    case eItemID.DungeonChainArmor:
                        justItemName = Locale.Text("용비늘 갑옷");
                        break;
                    case eItemID.PlateArmor:
                        justItemName = Locale.Text("불멸의 갑옷");
                        break;
                    case eItemID.DungeonPlateArmor:
                        justItemName = Locale.Text("드래곤 갑옷");
                        break;
                    case eItemID.ClothPants:
                        justItemName = Locale.Text("영혼의 바지");
                        break;
                    case eItemID.DungeonClothPants:
                        justItemName = Locale.Text("불멸의 바지");
                        break;
                    case eItemID.LeatherPants:
                        justItemName = Locale.Text("용 가죽 바지");
                        break;
                    case eItemID.DungeonLeatherPants:
                        justItemName = Locale.Text("암살단 바지");
                        break;
                    case eItemID.ChainPants:
                        justItemName = Locale.Text("용 비늘 바지");
                        break;
                    case eItemID.DungeonChainPants:
                        justItemName = Locale.Text("티타늄 사슬 바지");
                        break;
                    case eItemID.PlatePants:
                        justItemName = Locale.Text("판금 바지");
                        break;
                    case eItemID.DungeonPlatePants:
                        justItemName = Locale.Text("왕의 바지");
                        break;
                    case eItemID.ClothShoes:
                        justItemName = Locale.Text("마법사 신발");
                        break;
                    case eItemID.DungeonClothShoes:
                        justItemName = Locale.Text("현자의 신발");
                        break;
                    case eItemID.LeatherShoes:
                        justItemName = Locale.Text("사냥꾼의 신발");
                        break;
                    case eItemID.DungeonLeatherShoes:
                        justItemName = Locale.Text("암살의 장화");
                        break;
                    case eItemID.ChainShoes:
                        justItemName = Locale.Text("검투사의 장화");
                        break;
                    case eItemID.DungeonChainShoes:
                        justItemName = Locale.Text("드래곤 신발");
                        break;
                    case eItemID.PlateShoes:
                        justItemName = Locale.Text("황금 장화");
                        break;
                    case eItemID.DungeonPlateShoes:
                        justItemName = Locale.Text("멸망의 장화");
                        break;
                    case eItemID.ClothGlove:
                        justItemName = Locale.Text("어둠의 장갑");
                        break;
                    case eItemID.DungeonClothGlove:
                        justItemName = Locale.Text("암흑 장갑");
                        break;
                    case eItemID.LeatherGlove:
                        justItemName = Locale.Text("추적자의 장갑");
                        break;
                    case eItemID.DungeonLeatherGlove:
                        justItemName = Locale.Text("드래곤 비늘 장갑");
                        break;
                    case eItemID.ChainGlove:
                        justItemName = Locale.Text("경비대장의 장갑");
                        break;
                    case eItemID.DungeonChainGlove:
                        justItemName = Locale.Text("기사단의 장갑");
                        break;
                    case eItemID.PlateGlove:
                        justItemName = Locale.Text("죽음의 장갑");
                        break;
                    case eItemID.DungeonPlateGlove:
                        justItemName = Locale.Text("티타늄 장갑");
                        break;
                    case eItemID.NecklaceDealer:
                        justItemName = Locale.Text("암살자의 목걸이");
                        break;
                    case eItemID.NecklaceMage:
                        justItemName = Locale.Text("마법사의 목걸이");
                        break;
                    case eItemID.NecklaceHunter:
                        justItemName = Locale.Text("사냥꾼의 목걸이");
                        break;
                    case eItemID.NecklaceTanker:
                        justItemName = Locale.Text("강인함의 목걸이");
                        break;
                    case eItemID.TrinketDealer:
                        justItemName = Locale.Text("전사의 장신구");
                        break;
                    case eItemID.TrinketMage:
                        justItemName = Locale.Text("마법사의 장신구");
                        break;
                    case eItemID.TrinketHunter:
                        justItemName = Locale.Text("사냥꾼의 장신구");
                        break;
                    case eItemID.TrinketTanker:
                        justItemName = Locale.Text("수호자의 장신구");
                        break;
                    case eItemID.RingMage:
                        justItemName = Locale.Text("대마법사의 반지");
                        break;
                    case eItemID.RingHunter:
                        justItemName = Locale.Text("사냥꾼의 인장");
                        break;
                    case eItemID.RingDealer:
                        justItemName = Locale.Text("암살의 인장");
                        break;
                    case eItemID.RingTanker:
                        justItemName = Locale.Text("대장장의 고리");
                        break;
                    case eItemID.FairyStone:
                        justItemName = Locale.Text("요정의 수정");
                        break;
                    case eItemID.AngleWing:
                        justItemName = Locale.Text("천사의 날개");
                        break;
                    case eItemID.OblivionBead:
                        justItemName = Locale.Text("망각의 구슬");
                        break;
                    case eItemID.NicknameChangeScroll:
                        justItemName = Locale.Text("닉네임 변경권");
                        break;
                    case eItemID.BlessingJewel:
                        justItemName = Locale.Text("축복의 보석");
                        break;
                    // From here the crafting materials split by quality: B, A and S each get their
                    // own name, and any other quality, C included, falls to the default name.
                    case eItemID.Essence:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("빛나는 정수");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("찬란한 정수");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("신비한 정수");
                                break;
                            default:
                                justItemName = Locale.Text("정수");
                                break;
                        }
                        break;
                    case eItemID.Metal:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("강철 주괴");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("황금 주괴");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("티타늄 주괴");
                                break;
                            default:
                                justItemName = Locale.Text("철 주괴");
                                break;
                        }
                        break;
                    case eItemID.Fabric:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("비단 옷감");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("마법 옷감");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("천사의 옷감");
                                break;
                            default:
                                justItemName = Locale.Text("리넨 옷감");
                                break;
                        }
                        break;
                    case eItemID.Panel:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("강철판");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("황금판");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("티타늄판");
                                break;
                            default:
                                justItemName = Locale.Text("철판");
                                break;
                        }
                        break;
                    case eItemID.Powder:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("은 가루");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("금 가루");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("마법 가루");
                                break;
                            default:
                                justItemName = Locale.Text("철 가루");
                                break;
                        }
                        break;
                    // JewelPiece has no default case, so only A and S get a name and other
                    // qualities leave justItemName empty.
                    case eItemID.JewelPiece:
                        switch (itemQuality)
                        {
                            case eItemQuality.A:
                                justItemName = Locale.Text("루비 조각");
                                break;
                            case eItemQuality.S:
                                justItemName = Locale.Text("다이아몬드 조각");
                                break;
                        }
                        break;
                    // SynthesisMaterial and PromotionStone name B and A separately and send every
                    // other quality, S included, to the default name.
                    case eItemID.SynthesisMaterial:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("고급 합성액");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("마법 합성액");
                                break;
                            default:
                                justItemName = Locale.Text("합성액");
                                break;
                        }
                        break;
                    case eItemID.PromotionStone:
                        switch (itemQuality)
                        {
                            case eItemQuality.B:
                                justItemName = Locale.Text("빛나는 승급석");
                                break;
                            case eItemQuality.A:
                                justItemName = Locale.Text("찬란한 승급석");
                                break;
                            default:
                                justItemName = Locale.Text("승급석");
                                break;
                        }
                        break;
                    case eItemID.Ore1:
                        justItemName = Locale.Text("엘레멘티움 광석");
                        break;
                    case eItemID.Ore2:
                        justItemName = Locale.Text("이터늄 광석");
                        break;
                    case eItemID.Ore3:
                        justItemName = Locale.Text("티타늄 광석");
                        break;
                    case eItemID.Ore4:
                        justItemName = Locale.Text("산의 정수");
                        break;
                    case eItemID.Ore5:
                        justItemName = Locale.Text("사파이어 광석");
                        break;
                    case eItemID.ReinforcedMetal:
                        justItemName = Locale.Text("강화된 티타늄 주괴");
                        break;
                    case eItemID.ReinforcedFabric:
                        justItemName = Locale.Text("강화된 천사의 옷감");
                        break;
                    case eItemID.ReinforcedPanel:
                        justItemName = Locale.Text("강화된 티타늄 판");
                        break;
                    case eItemID.ReinforcedPowder:
                        justItemName = Locale.Text("강화된 마법 가루");
                        break;
                    case eItemID.ReinforcedJewelPiece:
                        justItemName = Locale.Text("강화된 다이아몬드 조각");
                        break;
                    case eItemID.StrangeEgg:
                        justItemName = Locale.Text("이상한 알");
                        break;
                    case eItemID.MagicFlower:
                        justItemName = Locale.Text("마력깃든 꽃");
                        break;
                    case eItemID.AncientStone:
                        justItemName = Locale.Text("고대의 돌");
                        break;
                    case eItemID.DragonTeeth:
                        justItemName = Locale.Text("용의 이빨");
                        break;
                    case eItemID.DragonWing:
                        justItemName = Locale.Text("용의 날개");
                        break;
                    case eItemID.DragonHeart:
                        justItemName = Locale.Text("용의 심장");
                        break;
                    case eItemID.EvilEssence:
                        justItemName = Locale.Text("악마의 정수");
                        break;
                    case eItemID.BlackBlood:
                        justItemName = Locale.Text("검은 피");
                        break;
                    case eItemID.SpritDead:
                        justItemName = Locale.Text("망자의 영혼");
                        break;
                    // Potions combine a base name with a tier label in parentheses, as
                    // '{name}({tier})'; each plain ID takes one tier word and its Rare ID the
                    // other.
                    case eItemID.PortionAttackStamina:
                        justItemName = string.Format("{0}({1})", Locale.Text("힘의 포션"), Locale.Text("하급"));
                        break;
                    case eItemID.RarePortionAttackStamina:
                        justItemName = string.Format("{0}({1})", Locale.Text("힘의 포션"), Locale.Text("중급"));
                        break;
                    case eItemID.PortionDefence:
                        justItemName = string.Format("{0}({1})", Locale.Text("불굴의 포션"), Locale.Text("하급"));
                        break;
                    case eItemID.RarePortionDefence:
                        justItemName = string.Format("{0}({1})", Locale.Text("불굴의 포션"), Locale.Text("중급"));
                        break;
                    case eItemID.PortionCriticalTough:
                        justItemName = string.Format("{0}({1})", Locale.Text("일격의 포션"), Locale.Text("하급"));
                        break;
                    case eItemID.RarePortionCriticalTough:
                        justItemName = string.Format("{0}({1})", Locale.Text("일격의 포션"), Locale.Text("중급"));
                        break;
                    case eItemID.PortionHasteCriticalDamage:
                        justItemName = string.Format("{0}({1})", Locale.Text("광폭의 포션"), Locale.Text("하급"));
                        break;
                    case eItemID.RarePortionHasteCriticalDamage:
                        justItemName = string.Format("{0}({1})", Locale.Text("광폭의 포션"), Locale.Text("중급"));
                        break;
                    case eItemID.PortionCooltimeHit:
                        justItemName = string.Format("{0}({1})", Locale.Text("현자의 포션"), Locale.Text("하급"));
                        break;
                    case eItemID.RarePortionCooltimeHit:
                        justItemName = string.Format("{0}({1})", Locale.Text("현자의 포션"), Locale.Text("중급"));
                        break;
                    case eItemID.Flower1:
                        justItemName = Locale.Text("보라꽃");
                        break;
                    case eItemID.Flower2:
                        justItemName = Locale.Text("장미");
                        break;
                    case eItemID.Flower3:
                        justItemName = Locale.Text("마법초");
                        break;
                    case eItemID.Flower4:
                        justItemName = Locale.Text("태양초");
                        break;
                    case eItemID.Flower5:
                        justItemName = Locale.Text("사막 장미");
                        break;
                    case eItemID.Lumber1:
                        justItemName = Locale.Text("참나무 가지");
                        break;
                    case eItemID.Lumber2:
                        justItemName = Locale.Text("통나무");
                        break;
                    case eItemID.Lumber3:
                        justItemName = Locale.Text("마법깃든 목재");
                        break;
                    case eItemID.DustOfSoul:
                        justItemName = Locale.Text("영혼의 가루");
                        break;
                }
            }
        }

        return justItemName;
    }

    /// <summary>
    /// Returns the icon sprite name, or string.Empty when nothing matches. Runes choose by quality,
    /// jewels defer to GetJewelSprite, and everything else runs through three itemID switches in a
    /// row: weapons, then armor, accessories and two special items, then materials and consumables.
    /// A matched ID whose quality has no case breaks out and falls into the next block, and if no
    /// block returns, the method ends with string.Empty; for example a SpiritBow of quality A
    /// yields string.Empty.
    /// </summary>
    public string GetSprite()
    {
        if (IsRune())
        {
            // Rune sprites depend on quality only: A and S have their own, and any other quality
            // shares the default sprite.
            switch (itemQuality)
            {
                case eItemQuality.A:
                    return "Ruin Stone_00";
                case eItemQuality.S:
                    return "Ruin Stone_03";
                default:
                    return "Ruin Stone_02";
            }
        }
        else if (IsJewel())
        {
            return GetJewelSprite();
        }
        else
        {
            // add is appended only to S-quality equipment sprite names; lower qualities and
            // materials never carry it.
            string add = string.Empty;

            // Above reinforce level 30 (so from 31) S-quality equipment uses a '_s50' variant. For
            // example a Bow of quality S at level 31 yields 'bow4_s50', at level 30 plain 'bow4'.
            if (reinforceLevel > 30)
                add = "_s50";

            {
                // Weapon block: for base weapons C to A map to sprites numbered 1 to 3 and S to
                // the fourth plus the suffix.
                switch (itemID)
                {
                    case eItemID.Bow:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "bow1";
                                case eItemQuality.B:
                                    return "bow2";
                                case eItemQuality.A:
                                    return "bow3";
                                case eItemQuality.S:
                                    return "bow4" + add;
                            }
                        }
                        break;
                    // SpiritBow, SunStaff, Excalibur and each Dungeon armor piece have an S sprite
                    // only; any lower quality breaks out and ends as string.Empty.
                    case eItemID.SpiritBow:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "bow5" + add;
                            }
                        }
                        break;
                    case eItemID.Staff:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "staff1";
                                case eItemQuality.B:
                                    return "staff2";
                                case eItemQuality.A:
                                    return "staff3";
                                case eItemQuality.S:
                                    return "staff4" + add;
                            }
                        }
                        break;
                    case eItemID.SunStaff:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "sunstaff" + add;
                            }
                        }
                        break;
                    case eItemID.Sword:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "sword1";
                                case eItemQuality.B:
                                    return "sword2";
                                case eItemQuality.A:
                                    return "sword3";
                                case eItemQuality.S:
                                    return "sword4" + add;
                            }
                        }
                        break;
                    case eItemID.AssassinSword:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "assassinsword1";
                                case eItemQuality.B:
                                    return "assassinsword2";
                                case eItemQuality.A:
                                    return "assassinsword3";
                                case eItemQuality.S:
                                    return "assassinsword4" + add;
                            }
                        }
                        break;
                    case eItemID.Excalibur:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "excalibur" + add;
                            }
                        }
                        break;
                }
            }
            {
                // Armor block: every base piece has four quality sprites numbered 1 for C to 4 for
                // S, and its Dungeon piece uses number 5 at S only.
                switch (itemID)
                {
                    case eItemID.ClothHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Mage Hat1";
                                case eItemQuality.B:
                                    return "Mage Hat2";
                                case eItemQuality.A:
                                    return "Mage Hat3";
                                case eItemQuality.S:
                                    return "Mage Hat4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonClothHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Mage Hat5" + add;
                            }
                        }
                        break;
                    case eItemID.LeatherHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Warrior Hat_1";
                                case eItemQuality.B:
                                    return "Warrior Hat_2";
                                case eItemQuality.A:
                                    return "Warrior Hat_3";
                                case eItemQuality.S:
                                    return "Warrior Hat_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonLeatherHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Warrior Hat_5" + add;
                            }
                        }
                        break;
                    case eItemID.ChainHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Light Helm_1";
                                case eItemQuality.B:
                                    return "Light Helm_2";
                                case eItemQuality.A:
                                    return "Light Helm_3";
                                case eItemQuality.S:
                                    return "Light Helm_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonChainHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Light Helm_5" + add;
                            }
                        }
                        break;
                    case eItemID.PlateHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "metal helm1";
                                case eItemQuality.B:
                                    return "metal helm2";
                                case eItemQuality.A:
                                    return "metal helm3";
                                case eItemQuality.S:
                                    return "metal helm4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonPlateHat:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "metal helm5" + add;
                            }
                        }
                        break;
                    case eItemID.ClothArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Mage Robe_1";
                                case eItemQuality.B:
                                    return "Mage Robe_2";
                                case eItemQuality.A:
                                    return "Mage Robe_3";
                                case eItemQuality.S:
                                    return "Mage Robe_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonClothArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Mage Robe_5" + add;
                            }
                        }
                        break;
                    case eItemID.LeatherArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Light Armor_1";
                                case eItemQuality.B:
                                    return "Light Armor_2";
                                case eItemQuality.A:
                                    return "Light Armor_3";
                                case eItemQuality.S:
                                    return "Light Armor_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonLeatherArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Light Armor_5" + add;
                            }
                        }
                        break;
                    case eItemID.ChainArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Heavy Armor_1";
                                case eItemQuality.B:
                                    return "Heavy Armor_2";
                                case eItemQuality.A:
                                    return "Heavy Armor_3";
                                case eItemQuality.S:
                                    return "Heavy Armor_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonChainArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Heavy Armor_5" + add;
                            }
                        }
                        break;
                    case eItemID.PlateArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "metal chest plate1";
                                case eItemQuality.B:
                                    return "metal chest plate2";
                                case eItemQuality.A:
                                    return "metal chest plate3";
                                case eItemQuality.S:
                                    return "metal chest plate4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonPlateArmor:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "metal chest plate5" + add;
                            }
                        }
                        break;
                    case eItemID.ClothPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Mage Pants_1";
                                case eItemQuality.B:
                                    return "Mage Pants_2";
                                case eItemQuality.A:
                                    return "Mage Pants_3";
                                case eItemQuality.S:
                                    return "Mage Pants_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonClothPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Mage Pants_5" + add;
                            }
                        }
                        break;
                    case eItemID.LeatherPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Light Pants_1";
                                case eItemQuality.B:
                                    return "Light Pants_2";
                                case eItemQuality.A:
                                    return "Light Pants_3";
                                case eItemQuality.S:
                                    return "Light Pants_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonLeatherPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Light Pants_5" + add;
                            }
                        }
                        break;
                    case eItemID.ChainPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Heavy Legging_1";
                                case eItemQuality.B:
                                    return "Heavy Legging_2";
                                case eItemQuality.A:
                                    return "Heavy Legging_3";
                                case eItemQuality.S:
                                    return "Heavy Legging_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonChainPants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Heavy Legging_5" + add;
                            }
                        }
                        break;
                    case eItemID.PlatePants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "metal pants1";
                                case eItemQuality.B:
                                    return "metal pants2";
                                case eItemQuality.A:
                                    return "metal pants3";
                                case eItemQuality.S:
                                    return "metal pants4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonPlatePants:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "metal pants5" + add;
                            }
                        }
                        break;
                    case eItemID.ClothShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Mage Shoe_1";
                                case eItemQuality.B:
                                    return "Mage Shoe_2";
                                case eItemQuality.A:
                                    return "Mage Shoe_3";
                                case eItemQuality.S:
                                    return "Mage Shoe_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonClothShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Mage Shoe_5" + add;
                            }
                        }
                        break;
                    case eItemID.LeatherShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Light Boot_1";
                                case eItemQuality.B:
                                    return "Light Boot_2";
                                case eItemQuality.A:
                                    return "Light Boot_3";
                                case eItemQuality.S:
                                    return "Light Boot_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonLeatherShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Light Boot_5" + add;
                            }
                        }
                        break;
                    case eItemID.ChainShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Heavy Boots_1";
                                case eItemQuality.B:
                                    return "Heavy Boots_2";
                                case eItemQuality.A:
                                    return "Heavy Boots_3";
                                case eItemQuality.S:
                                    return "Heavy Boots_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonChainShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Heavy Boots_5" + add;
                            }
                        }
                        break;
                    case eItemID.PlateShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "metal boots1";
                                case eItemQuality.B:
                                    return "metal boots2";
                                case eItemQuality.A:
                                    return "metal boots3";
                                case eItemQuality.S:
                                    return "metal boots4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonPlateShoes:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "metal boots5" + add;
                            }
                        }
                        break;
                    case eItemID.ClothGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Mage Glove_1";
                                case eItemQuality.B:
                                    return "Mage Glove_2";
                                case eItemQuality.A:
                                    return "Mage Glove_3";
                                case eItemQuality.S:
                                    return "Mage Glove_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonClothGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Mage Glove_5" + add;
                            }
                        }
                        break;
                    case eItemID.LeatherGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Leather Glove_1";
                                case eItemQuality.B:
                                    return "Leather Glove_2";
                                case eItemQuality.A:
                                    return "Leather Glove_3";
                                case eItemQuality.S:
                                    return "Leather Glove_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonLeatherGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Leather Glove_5" + add;
                            }
                        }
                        break;
                    case eItemID.ChainGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "Heavy Glove_1";
                                case eItemQuality.B:
                                    return "Heavy Glove_2";
                                case eItemQuality.A:
                                    return "Heavy Glove_3";
                                case eItemQuality.S:
                                    return "Heavy Glove_4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonChainGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "Heavy Glove_5" + add;
                            }
                        }
                        break;
                    case eItemID.PlateGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "metal glove1";
                                case eItemQuality.B:
                                    return "metal glove2";
                                case eItemQuality.A:
                                    return "metal glove3";
                                case eItemQuality.S:
                                    return "metal glove4" + add;
                            }
                        }
                        break;
                    case eItemID.DungeonPlateGlove:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.S:
                                    return "metal glove5" + add;
                            }
                        }
                        break;
                    // Accessories start at B quality: a C-quality necklace, trinket or ring has no
                    // case and ends as string.Empty.
                    case eItemID.NecklaceMage:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "necklace_mage2";
                                case eItemQuality.A:
                                    return "necklace_mage3";
                                case eItemQuality.S:
                                    return "necklace_mage4" + add;
                            }
                        }
                        break;
                    case eItemID.NecklaceHunter:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "necklace_hunter2";
                                case eItemQuality.A:
                                    return "necklace_hunter3";
                                case eItemQuality.S:
                                    return "necklace_hunter4" + add;
                            }
                        }
                        break;
                    case eItemID.NecklaceDealer:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "necklace_dealer2";
                                case eItemQuality.A:
                                    return "necklace_dealer3";
                                case eItemQuality.S:
                                    return "necklace_dealer4" + add;
                            }
                        }
                        break;
                    case eItemID.NecklaceTanker:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "necklace_dealer2";
                                case eItemQuality.A:
                                    return "necklace_dealer3";
                                case eItemQuality.S:
                                    return "necklace_dealer4" + add;
                            }
                        }
                        break;
                    case eItemID.TrinketMage:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "trinket_mage2";
                                case eItemQuality.A:
                                    return "trinket_mage3";
                                case eItemQuality.S:
                                    return "trinket_mage4" + add;
                            }
                        }
                        break;
                    case eItemID.TrinketHunter:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "trinket_hunter2";
                                case eItemQuality.A:
                                    return "trinket_hunter3";
                                case eItemQuality.S:
                                    return "trinket_hunter4" + add;
                            }
                        }
                        break;
                    case eItemID.TrinketDealer:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "trinket_dealer2";
                                case eItemQuality.A:
                                    return "trinket_dealer3";
                                case eItemQuality.S:
                                    return "trinket_dealer4" + add;
                            }
                        }
                        break;
                    case eItemID.TrinketTanker:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "trinket_tanker2";
                                case eItemQuality.A:
                                    return "trinket_tanker3";
                                case eItemQuality.S:
                                    return "trinket_tanker4" + add;
                            }
                        }
                        break;
                    case eItemID.RingMage:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "ring_mage2";
                                case eItemQuality.A:
                                    return "ring_mage3";
                                case eItemQuality.S:
                                    return "ring_mage4" + add;
                            }
                        }
                        break;
                    case eItemID.RingHunter:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "ring_hunter2";
                                case eItemQuality.A:
                                    return "ring_hunter3";
                                case eItemQuality.S:
                                    return "ring_hunter4" + add;
                            }
                        }
                        break;
                    case eItemID.RingDealer:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "ring_dealer2";
                                case eItemQuality.A:
                                    return "ring_dealer3";
                                case eItemQuality.S:
                                    return "ring_dealer4" + add;
                            }
                        }
                        break;
                    case eItemID.RingTanker:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "ring_tanker2";
                                case eItemQuality.A:
                                    return "ring_tanker3";
                                case eItemQuality.S:
                                    return "ring_tanker4" + add;
                            }
                        }
                        break;
                    // These two IDs return one fixed sprite whatever their quality or reinforce
                    // level.
                    case eItemID.OblivionBead:
                        return "element(water)_b_01";
                    case eItemID.BlessingJewel:
                        return "blessing_jewel";
                }
            }
            {
                // Materials and consumables; unlike equipment, their sprites never take the '_s50'
                // suffix.
                switch (itemID)
                {
                    // Base materials send any quality not named, C included, to their '_c' sprite
                    // through the default case, so they always return a name.
                    case eItemID.Essence:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "essence_b";
                                case eItemQuality.A:
                                    return "essence_a";
                                case eItemQuality.S:
                                    return "essence_s";
                                default:
                                    return "essence_c";
                            }
                        }
                    case eItemID.Metal:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "metal_b";
                                case eItemQuality.A:
                                    return "metal_a";
                                case eItemQuality.S:
                                    return "metal_s";
                                default:
                                    return "metal_c";
                            }
                        }
                    case eItemID.Fabric:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "linen_b";
                                case eItemQuality.A:
                                    return "linen_a";
                                case eItemQuality.S:
                                    return "linen_s";
                                default:
                                    return "linen_c";
                            }
                        }
                    case eItemID.Panel:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "panel_b";
                                case eItemQuality.A:
                                    return "panel_a";
                                case eItemQuality.S:
                                    return "panel_s";
                                default:
                                    return "panel_c";
                            }
                        }
                    case eItemID.Powder:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.B:
                                    return "powder_b";
                                case eItemQuality.A:
                                    return "powder_a";
                                case eItemQuality.S:
                                    return "powder_s";
                                default:
                                    return "powder_c";
                            }
                        }
                    // JewelPiece has sprites for A and S only; other qualities break out to
                    // string.Empty, matching GetJustItemName.
                    case eItemID.JewelPiece:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.A:
                                    return "rubypiece";
                                case eItemQuality.S:
                                    return "dimondpiece";
                            }
                        }
                        break;
                    case eItemID.SynthesisMaterial:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "synthesismaterial_c";
                                case eItemQuality.B:
                                    return "synthesismaterial_b";
                                case eItemQuality.A:
                                    return "synthesismaterial_a";
                            }
                        }
                        break;
                    case eItemID.PromotionStone:
                        {
                            switch (itemQuality)
                            {
                                case eItemQuality.C:
                                    return "runestone_c";
                                case eItemQuality.B:
                                    return "runestone_b";
                                case eItemQuality.A:
                                    return "runestone_a";
                            }
                        }
                        break;
                    case eItemID.StrangeEgg:
                        return "strange_egg";
                    case eItemID.MagicFlower:
                        return "magic_flower";
                    case eItemID.AncientStone:
                        return "0033_runestone_64";
                    case eItemID.DragonTeeth:
                        return "bn_006";
                    case eItemID.DragonWing:
                        return "dragon_wing";
                    case eItemID.DragonHeart:
                        return "dragon_heart";
                    case eItemID.EvilEssence:
                        return "bottlel_b_01";
                    case eItemID.BlackBlood:
                        return "Large Potion_03";
                    case eItemID.SpritDead:
                        return "SpritDead";
                    case eItemID.PortionAttackStamina:
                        return "icon_potion_a1";
                    case eItemID.PortionDefence:
                        return "icon_potion_a2";
                    case eItemID.PortionCriticalTough:
                        return "icon_potion_a3";
                    case eItemID.PortionHasteCriticalDamage:
                        return "icon_potion_a4";
                    case eItemID.PortionCooltimeHit:
                        return "icon_potion_a5";
                    case eItemID.RarePortionAttackStamina:
                        return "icon_potion_b1";
                    case eItemID.RarePortionDefence:
                        return "icon_potion_b2";
                    case eItemID.RarePortionCriticalTough:
                        return "icon_potion_b3";
                    case eItemID.RarePortionHasteCriticalDamage:
                        return "icon_potion_b4";
                    case eItemID.RarePortionCooltimeHit:
                        return "icon_potion_b5";
                    case eItemID.Flower1:
                        return "icon_flower1";
                    case eItemID.Flower2:
                        return "icon_flower2";
                    case eItemID.Flower3:
                        return "icon_flower3";
                    case eItemID.Flower4:
                        return "icon_flower4";
                    case eItemID.Flower5:
                        return "icon_flower5";
                    case eItemID.Lumber1:
                        return "icon_lumber1";
                    case eItemID.Lumber2:
                        return "icon_lumber2";
                    case eItemID.Lumber3:
                        return "icon_lumber3";
                    case eItemID.DustOfSoul:
                        return "soul_powder";
                    case eItemID.Ore1:
                        return "elementium_ore";
                    case eItemID.Ore2:
                        return "itanium_ore";
                    case eItemID.Ore3:
                        return "titanium_ore";
                    case eItemID.Ore4:
                        return "mount_essence";
                    case eItemID.Ore5:
                        return "sapphire_ore";
                    case eItemID.ReinforcedMetal:
                        return "reinforced_metal_s";
                    case eItemID.ReinforcedFabric:
                        return "reinforced_linen_s";
                    case eItemID.ReinforcedPanel:
                        return "reinforced_panel_s";
                    case eItemID.ReinforcedPowder:
                        return "reinforced_powder_s";
                    case eItemID.ReinforcedJewelPiece:
                        return "reinforced_dimondpiece";
                }
            }
        }

        // Reached for IDs with no case and for matched IDs whose quality has no sprite.
        return string.Empty;
    }

    /// <summary>
    /// Returns the see-through sprite variant: jewels use the '_a' form from GetJewelSprite, two
    /// IDs have their own transparent sprites, and every other item reuses GetSprite unchanged.
    /// GetSocketItemSprite draws a socketed jewel through this method.
    /// </summary>
    public string GetTransparentSprite()
    {
        if (IsJewel())
        {
            return GetJewelSprite(true);
        }
        else
        {
            switch (itemID)
            {
                case eItemID.OblivionBead:
                    return "oblivion_bead";
                case eItemID.DustOfSoul:
                    return "soul_powder_t";
                default:
                    return GetSprite();
            }
        }
    }

    /// <summary>
    /// Builds a fresh list of stat slots for an equipment itemID, each with only statType set and
    /// some with Percentage calc type; values are filled later by SetStatPower. Every listed ID
    /// gets exactly four entries, and SetItemStat keeps a prefix of them sized by quality, so the
    /// order here decides which stats lower qualities get. IDs with no case, such as materials,
    /// return an empty list.
    /// </summary>
    private List<StatAddInfo> SetItemAddInfo()
    {
        List<StatAddInfo> statList = new List<StatAddInfo>();

        switch (itemID)
        {
            // Weapons start with Attack; for example a Bow whose quality value is 1 keeps Attack
            // and Haste, and the fourth entry appears only at quality value 3 or more.
            case eItemID.Bow:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            case eItemID.SpiritBow:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    // A second Attack entry with Percentage calc type. GetStatLongValue reads
                    // Value and Percentage entries of the same type separately, and IsExistStat
                    // matches on both fields.
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.Staff:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            case eItemID.SunStaff:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.Sword:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.Hit });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            case eItemID.AssassinSword:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            // Excalibur lists its Percentage Attack fourth, so only a quality value of 3 or more
            // keeps it, while SpiritBow and SunStaff list theirs second.
            case eItemID.Excalibur:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Attack, statValueCalcType = eStatValueCalcType.Percentage });
                }
                break;
            // Base armor pieces put Stamina first, then a defence stat, then two type-specific
            // stats.
            case eItemID.ClothHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDamageReduce });
                }
                break;
            // Each Dungeon armor piece inserts a Percentage Stamina entry second and drops the
            // last stat of its base piece, so it gains the percentage bonus from quality value 1.
            case eItemID.DungeonClothHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.LeatherHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonLeatherHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.ChainHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonChainHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.PlateHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonPlateHat:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                }
                break;
            case eItemID.ClothArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDamageReduce });
                }
                break;
            case eItemID.DungeonClothArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                }
                break;
            case eItemID.LeatherArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Evade });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonLeatherArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Evade });
                }
                break;
            case eItemID.ChainArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonChainArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                }
                break;
            case eItemID.PlateArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonPlateArmor:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                }
                break;
            case eItemID.ClothPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDamageReduce });
                }
                break;
            case eItemID.DungeonClothPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.LeatherPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonLeatherPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.ChainPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonChainPants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.PlatePants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonPlatePants:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                }
                break;
            case eItemID.ClothShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDamageReduce });
                }
                break;
            case eItemID.DungeonClothShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                }
                break;
            case eItemID.LeatherShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonLeatherShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.ChainShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonChainShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Resist });
                }
                break;
            case eItemID.PlateShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                    statList.Add(new StatAddInfo() { statType = eStatType.DamageReduce });
                }
                break;
            case eItemID.DungeonPlateShoes:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Tough });
                }
                break;
            case eItemID.ClothGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.DungeonClothGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                }
                break;
            case eItemID.LeatherGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.DungeonLeatherGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                }
                break;
            case eItemID.ChainGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                }
                break;
            case eItemID.DungeonChainGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.PlateGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.Hit });
                }
                break;
            case eItemID.DungeonPlateGlove:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina, statValueCalcType = eStatValueCalcType.Percentage });
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            // The necklace, trinket and ring of one role share the same four stats through grouped
            // case labels.
            case eItemID.NecklaceMage:
            case eItemID.TrinketMage:
            case eItemID.RingMage:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Cooltime });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            case eItemID.NecklaceHunter:
            case eItemID.TrinketHunter:
            case eItemID.RingHunter:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.MagicDefence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Evade });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                }
                break;
            case eItemID.NecklaceDealer:
            case eItemID.TrinketDealer:
            case eItemID.RingDealer:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Haste });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
            // The Tanker group lists Defence and Stamina first, so low-quality tanker accessories
            // keep those two.
            case eItemID.NecklaceTanker:
            case eItemID.TrinketTanker:
            case eItemID.RingTanker:
                {
                    statList.Add(new StatAddInfo() { statType = eStatType.Defence });
                    statList.Add(new StatAddInfo() { statType = eStatType.Stamina });
                    statList.Add(new StatAddInfo() { statType = eStatType.Critical });
                    statList.Add(new StatAddInfo() { statType = eStatType.CriticalDamage });
                }
                break;
        }

        return statList;
    }

    /// <summary>
    /// Wraps the name in the quality color code and a closing '[-]' tag, giving '{color}{name}[-]'.
    /// </summary>
    public string GetItemNameBBCode()
    {
        return string.Format("{0}{1}[-]", GetItemQualityColorCode(), GetItemName());
    }

    /// <summary>
    /// Same wrapping, but prints the enum name of itemQuality instead of the item name.
    /// </summary>
    public string GetItemQualityBBCode()
    {
        return string.Format("{0}{1}[-]", GetItemQualityColorCode(), itemQuality);
    }

    /// <summary>
    /// Only runes produce text: the stat names of statAddList joined by commas with no trailing
    /// comma, so two stats give 'name1,name2'. Every other item type, and a rune with no stats,
    /// gives string.Empty.
    /// </summary>
    public string GetRuneStatString()
    {
        if (itemType != eItemType.Rune)
            return string.Empty;

        string statString = string.Empty;

        for (int i = 0; i < statAddList.Count; ++i)
        {
            StatAddInfo info = statAddList[i];
            statString += Util.GetStatName(info.statType, true);

            if (i < statAddList.Count - 1)
                statString += ",";
        }

        return statString;
    }

    /// <summary>
    /// Maps quality to a display color: C white, B green, A (1, 0.859, 0) and S (0.741, 0, 1); any
    /// other value falls back to white.
    /// </summary>
    public Color GetItemColor()
    {
        switch (itemQuality)
        {
            case eItemQuality.C:
                return new Color(1.0f, 1.0f, 1.0f);
            case eItemQuality.B:
                return new Color(0.0f, 1.0f, 0.0f);
            case eItemQuality.A:
                return new Color(1.0f, 0.85882354f, 0.0f);
            case eItemQuality.S:
                return new Color(0.7411765f, 0.0f, 1.0f);
        }
        return new Color(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Delegates to Util.GetItemQualityColorCode with this item's quality; both BBCode helpers use
    /// it as their prefix.
    /// </summary>
    public string GetItemQualityColorCode()
    {
        return Util.GetItemQualityColorCode(itemQuality);
    }

    /// <summary>
    /// Clones every field with MemberwiseClone, so reference fields (statAddList, socketItem,
    /// itemSlot, equippedCharacter, orgItem) still point at the same objects as the source. Without
    /// needToReset the two items share one statAddList, so adding, removing or replacing entries on
    /// one shows on the other.
    /// </summary>
    public ItemInfo ShallowCopy(bool needToReset = false)
    {
        ItemInfo newInfo = (ItemInfo)MemberwiseClone();
        newInfo.randomSeed = randomSeed;
        newInfo.randomSeed2 = randomSeed2;
        newInfo.socketCount = socketCount;

        // Reset runs on the clone only, giving it its own stat list, equipped false and count 1
        // while the source stays untouched.
        if (needToReset)
            newInfo.Reset();

        return newInfo;
    }

    /// <summary>
    /// Rebuilds statAddList as a new list of new StatAddInfo objects carrying the five copied
    /// fields, detaching this item from any list it shared after ShallowCopy. It also marks the
    /// item unequipped and sets count back to 1, but leaves itemSlot and equippedCharacter as they
    /// were.
    /// </summary>
    public void Reset()
    {
        // The array snapshot is taken before statAddList is replaced, so the loop still reads the
        // old entries after the field points at the new list.
        StatAddInfo[] orgStatAddInfoArray = statAddList.ToArray();

        statAddList = new List<StatAddInfo>();

        for (int i = 0; i < orgStatAddInfoArray.Length; ++i)
        {
            StatAddInfo orgStatAddInfo = orgStatAddInfoArray[i];
            StatAddInfo newStatAddInfo = new StatAddInfo();
            newStatAddInfo.statFloatValue = orgStatAddInfo.statFloatValue;
            newStatAddInfo.statLongValue = orgStatAddInfo.statLongValue;
            newStatAddInfo.statType = orgStatAddInfo.statType;
            newStatAddInfo.statValueCalcType = orgStatAddInfo.statValueCalcType;
            newStatAddInfo.statValueType = orgStatAddInfo.statValueType;

            statAddList.Add(newStatAddInfo);
        }

        equipped = false;
        count = 1;
    }

    /// <summary>
    /// Tests equipmentType only; itemType is not consulted.
    /// </summary>
    public bool IsWeapon()
    {
        if (equipmentType == eEquipmentType.Weapon)
            return true;

        return false;
    }

    /// <summary>
    /// Helmet, Armor, Pants, Boots and Glove count as armor; GetStatTypeLongValueFactor applies the
    /// armorType multiplier only when this is true.
    /// </summary>
    public bool IsArmor()
    {
        if (equipmentType == eEquipmentType.Armor ||
            equipmentType == eEquipmentType.Boots ||
            equipmentType == eEquipmentType.Glove ||
            equipmentType == eEquipmentType.Helmet ||
            equipmentType == eEquipmentType.Pants)
            return true;

        return false;
    }

    /// <summary>
    /// Trinket, Necklace and Ring count as accessories.
    /// </summary>
    public bool IsAccessory()
    {
        if (equipmentType == eEquipmentType.Trinket ||
            equipmentType == eEquipmentType.Necklace ||
            equipmentType == eEquipmentType.Ring)
            return true;

        return false;
    }

    /// <summary>
    /// True for weapons, armor and accessories by equipmentType, or runes and jewels by itemType.
    /// SetData, CanReinforce and CanPromote stop early when it is false.
    /// </summary>
    public bool IsEquipmentItem()
    {
        return (IsWeapon() || IsArmor() || IsAccessory() || IsRune() || IsJewel());
    }

    public bool IsEquipped()
    {
        return equipped;
    }

    /// <summary>
    /// Narrower than IsEtc, which also accepts consumables.
    /// </summary>
    public bool IsMaterial()
    {
        if (itemType == eItemType.Material)
        {
            return true;
        }

        return false;
    }

    public bool IsEtc()
    {
        if (itemType == eItemType.Consumeable || itemType == eItemType.Material)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A stack accepts more only while count is strictly below maxStackCount; with the default 30,
    /// a count of 29 passes and 30 fails.
    /// </summary>
    public bool CanAddToStack()
    {
        if (canStack == false)
        {
            return false;
        }

        if (count < maxStackCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only itemType Equipment gets its stat list regenerated; runes and jewels keep their existing
    /// list. SetItemAddInfo builds the full slot list for the itemID and GetRange keeps the first
    /// (int)itemQuality + 1 entries, so quality value 2 keeps three stats.
    /// </summary>
    public void SetItemStat()
    {
        if (itemType == eItemType.Equipment)
        {
            // If the full list holds fewer entries than that count, such as for an equipment item
            // whose ID has no case in SetItemAddInfo, GetRange throws ArgumentException.
            statAddList = SetItemAddInfo().GetRange(0, (int)(itemQuality + 1));
        }
    }

    /// <summary>
    /// Appends a stat with default value and calc type; its value stays unset until SetStatPower
    /// runs, for example through SetData.
    /// </summary>
    public void AddStat(Sysanex.eStatType stat)
    {
        statAddList.Add(new StatAddInfo() { statType = stat });
    }

    /// <summary>
    /// Rolls the same seeded factor as the jewel branch of GetStatLongBaseValue and reports it on a
    /// 0..10 scale as factor / max * 10. Quality A uses the range 1..100 and every other quality
    /// 10..200; an A item rolling 50 rates 5.0, and any item rolling its maximum rates 10.
    /// </summary>
    private float GetStatLongRating(Sysanex.eStatType statType, int index)
    {
        int minFactorValue = 0;
        int maxFactorValue = 0;

        if (itemQuality == Sysanex.eItemQuality.A)
        {
            minFactorValue = 1;
            maxFactorValue = 100;
        }
        else
        {
            minFactorValue = 10;
            maxFactorValue = 200;
        }

        int seed = 0;

        // Index 0 uses randomSeed and every other index randomSeed2. The +1 keeps a stat type
        // whose value is 0 from zeroing the seed.
        if (index == 0)
            seed = randomSeed * ((int)statType + 1);
        else
            seed = randomSeed2 * ((int)statType + 1);

        int factorValue = Util.GetRandom(seed, minFactorValue, maxFactorValue);

        return ((float)factorValue / maxFactorValue) * 10.0f;
    }

    /// <summary>
    /// Chooses the long or float rating by stat type and formats it with one decimal through
    /// ToDecimalPointFormat.
    /// </summary>
    public string GetStatRatingString(Sysanex.eStatType statType, int index)
    {
        float rating = 0.0f;

        if (Util.IsLongValueType(statType))
        {
            rating = GetStatLongRating(statType, index);
        }
        else
        {
            rating = GetStatFloatRating(statType, index);
        }

        // Any rating of 10 or more is printed as the plain string '10' and skips the decimal
        // formatting.
        if (rating >= 10.0f)
            return "10";

        return rating.ToDecimalPointFormat(1);
    }

    /// <summary>
    /// Jewels take a seeded random base in 1..100 for quality A or 10..200 otherwise, the same roll
    /// GetStatLongRating scores. Other items use a fixed base per stat: Attack 3, Stamina 4,
    /// Defence and MagicDefence 2, and 1 for any other long stat.
    /// </summary>
    private long GetStatLongBaseValue(Sysanex.eStatType statType, int index)
    {
        long power = 1;

        if (IsJewel())
        {
            int minFactorValue = 0;
            int maxFactorValue = 0;

            if (itemQuality == Sysanex.eItemQuality.A)
            {
                minFactorValue = 1;
                maxFactorValue = 100;
            }
            else
            {
                minFactorValue = 10;
                maxFactorValue = 200;
            }

            int seed = 0;

            if (index == 0)
                seed = randomSeed * ((int)statType + 1);
            else
                seed = randomSeed2 * ((int)statType + 1);

            power = Util.GetRandom(seed, minFactorValue, maxFactorValue);
        }
        else
        {
            switch (statType)
            {
                case Sysanex.eStatType.Attack:
                    power = 3;
                    break;
                case Sysanex.eStatType.Stamina:
                    power = 4;
                    break;
                case Sysanex.eStatType.Defence:
                    power = 2;
                    break;
                case Sysanex.eStatType.MagicDefence:
                    power = 2;
                    break;
            }
        }

        return power;
    }

    /// <summary>
    /// Per-type multiplier for long stats. Runes use Attack 2, Stamina 3, Defence and MagicDefence
    /// 1; other items use 8, 10, 3 and 3; any other stat stays at 1.
    /// </summary>
    private float GetStatTypeLongValueFactor(Sysanex.eStatType statType)
    {
        float factor = 1.0f;

        if (IsRune())
        {
            switch (statType)
            {
                case eStatType.Attack:
                    factor = 2.0f;
                    break;
                case eStatType.Stamina:
                    factor = 3.0f;
                    break;
                case eStatType.Defence:
                    factor = 1.0f;
                    break;
                case eStatType.MagicDefence:
                    factor = 1.0f;
                    break;
            }
        }
        else
        {
            switch (statType)
            {
                case eStatType.Attack:
                    factor = 8.0f;
                    break;
                case eStatType.Stamina:
                    factor = 10.0f;
                    break;
                case eStatType.Defence:
                    factor = 3.0f;
                    break;
                case eStatType.MagicDefence:
                    factor = 3.0f;
                    break;
            }
        }

        // Armor then multiplies by its armorType, 1.4 for Fabric up to 2.0 for Plate, on every
        // long stat including those left at 1; Stamina on Plate armor gives 10 * 2.0 = 20.
        if (IsArmor())
        {
            if (armorType == eArmorType.Fabric)
            {
                factor *= 1.4f;
            }
            else if (armorType == eArmorType.Leather)
            {
                factor *= 1.6f;
            }
            else if (armorType == eArmorType.Chain)
            {
                factor *= 1.8f;
            }
            else if (armorType == eArmorType.Plate)
            {
                factor *= 2.0f;
            }
        }

        return factor;
    }

    /// <summary>
    /// Sets a per-type base for float stats, starting from 0.03 for any type not listed;
    /// CriticalDamage multiplies that default by 3.5 to 0.105 instead of replacing it. Jewels then
    /// scale the base by a seeded roll, while other items keep the fixed base; for example a
    /// Critical jewel rolling 10 gets 0.008 * 0.5 * 1.0 = 0.004.
    /// </summary>
    private float GetStatFloatBaseValue(Sysanex.eStatType statType, int index)
    {
        float power = 0.03f;

        switch (statType)
        {
            case Sysanex.eStatType.Resist:
                power = 0.008f;
                break;
            case Sysanex.eStatType.Evade:
                power = 0.003f;
                break;
            case Sysanex.eStatType.Critical:
                power = 0.008f;
                break;
            case Sysanex.eStatType.Haste:
                power = 0.007f;
                break;
            case Sysanex.eStatType.Cooltime:
                power = 0.012f;
                break;
            case Sysanex.eStatType.CriticalDamage:
                power *= 3.5f;
                break;
            case Sysanex.eStatType.Hit:
                power = 0.01f;
                break;
            case Sysanex.eStatType.Tough:
                power = 0.01f;
                break;
            case Sysanex.eStatType.DamageReduce:
                power = 0.003f;
                break;
            case Sysanex.eStatType.MagicDamageReduce:
                power = 0.003f;
                break;
        }

        if (IsJewel())
        {
            float randomMinFactorValue = 0.5f;
            int seed = 0;

            if (index == 0)
                seed = randomSeed * ((int)statType + 1);
            else
                seed = randomSeed2 * ((int)statType + 1);

            if (statType == Sysanex.eStatType.CriticalDamage)
            {
                // CriticalDamage jewels scale by 2.0 to 3.5 times the base for rolls 20 to 35.
                power = power * Util.GetRandom(seed, 20, 35) * 0.1f;
            }
            else
            {
                // randomMinFactorValue halves the roll, so for rolls 5 to 20 a jewel's other float
                // stats span 0.25 to 1.0 times the table value.
                float value = Util.GetRandom(seed, 5, 20) * 0.1f;
                power = power * randomMinFactorValue * value;
            }
        }

        return power;
    }

    /// <summary>
    /// Repeats the base table and the roll of GetStatFloatBaseValue, then divides by the largest
    /// possible roll, so the base cancels and only the roll matters; editing the table does not
    /// change ratings. For CriticalDamage the rating is roll / 3.5, so 35 gives 10 and 20 about
    /// 5.7; for every other stat it is roll / 2, so 10 gives 5. Unlike the base value, it rolls for
    /// every item type.
    /// </summary>
    private float GetStatFloatRating(Sysanex.eStatType statType, int index)
    {
        float power = 0.03f;

        switch (statType)
        {
            case Sysanex.eStatType.Resist:
                power = 0.008f;
                break;
            case Sysanex.eStatType.Evade:
                power = 0.003f;
                break;
            case Sysanex.eStatType.Critical:
                power = 0.008f;
                break;
            case Sysanex.eStatType.Haste:
                power = 0.007f;
                break;
            case Sysanex.eStatType.Cooltime:
                power = 0.012f;
                break;
            case Sysanex.eStatType.CriticalDamage:
                power *= 3.5f;
                break;
            case Sysanex.eStatType.Hit:
                power = 0.01f;
                break;
            case Sysanex.eStatType.Tough:
                power = 0.01f;
                break;
            case Sysanex.eStatType.DamageReduce:
                power = 0.003f;
                break;
            case Sysanex.eStatType.MagicDamageReduce:
                power = 0.003f;
                break;
        }

        float randomMinFactorValue = 0.5f;
        int seed = 0;

        if (index == 0)
            seed = randomSeed * ((int)statType + 1);
        else
            seed = randomSeed2 * ((int)statType + 1);

        float maxPower = 0.0f;
        float lastPower = 0.0f;

        if (statType == Sysanex.eStatType.CriticalDamage)
        {
            lastPower = power * Util.GetRandom(seed, 20, 35) * 0.1f;
            maxPower = power * 35 * 0.1f;
        }
        else
        {
            float value = Util.GetRandom(seed, 5, 20) * 0.1f;
            lastPower = power * randomMinFactorValue * value;
            maxPower = power * randomMinFactorValue * 20 * 0.1f;
        }

        return (lastPower / maxPower) * 10.0f;
    }

    /// <summary>
    /// Float stat multiplier: Cooltime is halved to 0.5 and every other float stat stays at 1.0.
    /// </summary>
    private float GetStatTypeFloatValueFactor(Sysanex.eStatType statType)
    {
        float factor = 1.0f;

        switch (statType)
        {
            case eStatType.Evade:
                factor = 1.0f;
                break;
            case eStatType.Critical:
                factor = 1.0f;
                break;
            case eStatType.Haste:
                factor = 1.0f;
                break;
            case eStatType.Cooltime:
                factor = 0.5f;
                break;
            case eStatType.CriticalDamage:
                factor = 1.0f;
                break;
            case eStatType.Hit:
                factor = 1.0f;
                break;
            case eStatType.Tough:
                factor = 1.0f;
                break;
            case eStatType.Resist:
                factor = 1.0f;
                break;
            case eStatType.DamageReduce:
                factor = 1.0f;
                break;
            case eStatType.MagicDamageReduce:
                factor = 1.0f;
                break;
        }

        return factor;
    }

    /// <summary>
    /// Quality multiplier for long stats.
    /// </summary>
    private float GetItemQualityFactor()
    {
        float itemQualityFactor = 1.0f;

        // Jewels use 1 for A, 2 for S and 1 for anything else; other items grow fivefold per step,
        // C (or any unlisted value) 1, B 5, A 25, S 125.
        if (IsJewel())
        {
            switch (itemQuality)
            {
                case eItemQuality.A:
                    itemQualityFactor = 1.0f;
                    break;
                case eItemQuality.S:
                    itemQualityFactor = 2.0f;
                    break;
            }
        }
        else
        {
            switch (itemQuality)
            {
                case eItemQuality.B:
                    itemQualityFactor = 5.0f;
                    break;
                case eItemQuality.A:
                    itemQualityFactor = 25.0f;
                    break;
                case eItemQuality.S:
                    itemQualityFactor = 125.0f;
                    break;
            }
        }

        return itemQualityFactor;
    }

    /// <summary>
    /// Quality multiplier for float stats: 1, 3, 8 and 30 for C (or any unlisted value), B, A and
    /// S.
    /// </summary>
    private float GetItemQualityFactorFloat()
    {
        float itemQualityFactor = 1.0f;

        switch (itemQuality)
        {
            case eItemQuality.B:
                itemQualityFactor = 3.0f;
                break;
            case eItemQuality.A:
                itemQualityFactor = 8.0f;
                break;
            case eItemQuality.S:
                itemQualityFactor = 30.0f;
                break;
        }

        return itemQualityFactor;
    }

    /// <summary>
    /// Writes each entry's base value and sets statValueType to match. Long types get base * type
    /// factor * quality factor through Util.ToLong, float types the same product as a float; a
    /// non-rune weapon's Attack at S is 3 * 8 * 125 = 3000, and Critical at S is 0.008 * 1 * 30 =
    /// 0.24. The index i is passed so jewels roll with the seed of that position. Reinforcement is
    /// not applied here but when the value is read.
    /// </summary>
    private void SetStatPower()
    {
        for (int i = 0; i < statAddList.Count; ++i)
        {
            StatAddInfo info = statAddList[i];

            if (Util.IsLongValueType(info.statType))
            {
                info.statValueType = eStatValueType.Long;
                info.statLongValue = Util.ToLong(GetStatLongBaseValue(info.statType, i) * GetStatTypeLongValueFactor(info.statType) * GetItemQualityFactor());
            }
            else
            {
                info.statValueType = eStatValueType.Float;
                info.statFloatValue = GetStatFloatBaseValue(info.statType, i) * GetStatTypeFloatValueFactor(info.statType) * GetItemQualityFactorFloat();
            }
        }
    }

    /// <summary>
    /// Returns the reinforced value of the long stat entries matching both type and calc type, or 0
    /// when none match. Value entries add statLongValue * (level + 1) * 2.5 up to level 30; from 31
    /// the 2.5 grows by 0.05 * (level - 29)^1.6. Percentage entries ignore statLongValue and set
    /// the result to (quality + 1) * (level + 1) * 0.7.
    /// </summary>
    public long GetStatLongValue(Sysanex.eStatType statType, eStatValueCalcType statValueCalcType)
    {
        long value = 0;

        for (int i = 0; i < statAddList.Count; i++)
        {
            StatAddInfo info = statAddList[i];

            // Float stat types are skipped here; GetStatFloatValue handles them.
            if (!Util.IsLongValueType(info.statType))
                continue;

            if (info.statType != statType)
                continue;

            // Since every matched entry has the requested calc type, one call either sums Value
            // entries or returns the Percentage figure, never both.
            if (info.statValueCalcType != statValueCalcType)
                continue;

            // For a Value entry of 3000: level 0 gives 3000 * 1 * 2.5 = 7500 and level 10 gives
            // 3000 * 11 * 2.5 = 82500. At level 40 the extra term is 0.05 * 11^1.6, about 2.32, so
            // the result is about 3000 * 41 * 4.82, near 593000. A Percentage entry with quality
            // value 3 at level 9 gives 4 * 10 * 0.7 = 28 before Util.ToLong.
            if (reinforceLevel <= 30)
            {
                // 강화 수치 계산식.
                if (info.statValueCalcType == eStatValueCalcType.Value)
                    value = Util.ToLong(value + info.statLongValue * ((int)reinforceLevel + 1) * 2.5f);
                else
                    value = Util.ToLong(((int)itemQuality + 1) * ((int)reinforceLevel + 1) * 0.7f);
            }
            else
            {
                // 강화 수치 계산식.
                if (info.statValueCalcType == eStatValueCalcType.Value)
                    value = Util.ToLong(value + info.statLongValue * ((int)reinforceLevel + 1) * (2.5f + 0.5f * Mathf.Pow((int)reinforceLevel + 1 - 30, 1.6f) * 0.1f));
                else
                    value = Util.ToLong(((int)itemQuality + 1) * ((int)reinforceLevel + 1) * 0.7f);
            }
        }

        return value;
    }

    /// <summary>
    /// Sums statFloatValue * (level + 1) * 2 over every float entry of the type, ignoring calc
    /// type; reinforceFactor is fixed at 1. A value of 0.24 at level 5 gives 0.24 * 6 * 2 = 2.88,
    /// and asking for a long stat type returns 0.
    /// </summary>
    public float GetStatFloatValue(Sysanex.eStatType statType)
    {
        float value = 0.0f;
        float reinforceFactor = 1.0f;

        for (int i = 0; i < statAddList.Count; i++)
        {
            StatAddInfo info = statAddList[i];

            if (Util.IsLongValueType(info.statType))
                continue;

            if (info.statType != statType)
                continue;

            value += (info.statFloatValue * ((int)reinforceLevel + 1) * 2f * reinforceFactor);
        }

        return value;
    }

    /// <summary>
    /// Quality weights 1, 3, 6 and 10 for C (or any unlisted value), B, A and S, used for equipment
    /// in GetItemQualityPower.
    /// </summary>
    private int GetItemQualityPowerFactor()
    {
        int itemQualityPowerFactor = 1;

        switch (itemQuality)
        {
            case eItemQuality.B:
                itemQualityPowerFactor = 3;
                break;
            case eItemQuality.A:
                itemQualityPowerFactor = 6;
                break;
            case eItemQuality.S:
                itemQualityPowerFactor = 10;
                break;
        }

        return itemQualityPowerFactor;
    }

    /// <summary>
    /// Equipment scores count * 10 * quality weight, so one S item gives 100. Other items score
    /// (int)itemQuality * maxStackCount * count, so quality value 2, limit 30 and count 5 give 300,
    /// and quality value 0 scores 0 at any count.
    /// </summary>
    public int GetItemQualityPower()
    {
        int power = 0;

        if (itemType == eItemType.Equipment)
        {
            power = (int)count * 10 * GetItemQualityPowerFactor();
        }
        else
        {
            power = (int)itemQuality * (int)maxStackCount * (int)count;
        }

        return power;
    }

    public int GetItemQuality()
    {
        return (int)itemQuality;
    }

    /// <summary>
    /// Returns a numeric type rank: 0 for runes, equipmentType + 10 for equipment, 30 for
    /// consumables and 31 for any other type, jewels and materials included.
    /// </summary>
    public int GetItemTypeLevel()
    {
        if (itemType == eItemType.Rune)
            return 0;
        else if (itemType == eItemType.Equipment)
            return (int)equipmentType + 10;
        else if (itemType == eItemType.Consumeable)
            return 30;
        else
            return 31;
    }

    /// <summary>
    /// True only when the slot matches equipmentType; a ring fits either Ring1 or Ring2. A
    /// mismatched slot, or an equipmentType without a case, breaks out to false.
    /// </summary>
    public bool CanEquipItemOnSlot(eEquipSlotType equipSlotType)
    {
        switch (equipmentType)
        {
            case eEquipmentType.Weapon:
                {
                    if (equipSlotType == eEquipSlotType.Weapon)
                        return true;
                }
                break;
            case eEquipmentType.Helmet:
                {
                    if (equipSlotType == eEquipSlotType.Helmet)
                        return true;
                }
                break;
            case eEquipmentType.Armor:
                {
                    if (equipSlotType == eEquipSlotType.Armor)
                        return true;
                }
                break;
            case eEquipmentType.Pants:
                {
                    if (equipSlotType == eEquipSlotType.Pants)
                        return true;
                }
                break;
            case eEquipmentType.Boots:
                {
                    if (equipSlotType == eEquipSlotType.Boots)
                        return true;
                }
                break;
            case eEquipmentType.Glove:
                {
                    if (equipSlotType == eEquipSlotType.Glove)
                        return true;
                }
                break;
            case eEquipmentType.Necklace:
                {
                    if (equipSlotType == eEquipSlotType.Necklace)
                        return true;
                }
                break;
            case eEquipmentType.Trinket:
                {
                    if (equipSlotType == eEquipSlotType.Trinket)
                        return true;
                }
                break;
            case eEquipmentType.Ring:
                {
                    if (equipSlotType == eEquipSlotType.Ring1 || equipSlotType == eEquipSlotType.Ring2)
                        return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Cached localized label per equipmentType; an equipmentType with no case leaves the cache
    /// empty, so the switch runs again on the next call.
    /// </summary>
    public string GetEquipmentTypeString()
    {
        if (equipmentTypeString == string.Empty)
        {
            switch (equipmentType)
            {
                case eEquipmentType.Weapon:
                    equipmentTypeString = Locale.Text("무기");
                    break;
                case eEquipmentType.Helmet:
                    equipmentTypeString = Locale.Text("헬멧");
                    break;
                case eEquipmentType.Armor:
                    equipmentTypeString = Locale.Text("갑옷");
                    break;
                case eEquipmentType.Pants:
                    equipmentTypeString = Locale.Text("바지");
                    break;
                case eEquipmentType.Boots:
                    equipmentTypeString = Locale.Text("신발");
                    break;
                case eEquipmentType.Glove:
                    equipmentTypeString = Locale.Text("글러브");
                    break;
                case eEquipmentType.Necklace:
                    equipmentTypeString = Locale.Text("목걸이");
                    break;
                case eEquipmentType.Trinket:
                    equipmentTypeString = Locale.Text("장신구");
                    break;
                case eEquipmentType.Ring:
                    equipmentTypeString = Locale.Text("반지");
                    break;
            }
        }

        return equipmentTypeString;
    }

    /// <summary>
    /// Coarser label: weapon, armor for the five worn slots or accessory for the three jewelry
    /// slots. Runes are tested first by itemType, so their equipmentType is never read here.
    /// </summary>
    public string GetBasicEquipmentTypeString()
    {
        if (basicEquipmentTypeString == string.Empty)
        {
            if (IsRune())
            {
                basicEquipmentTypeString = Locale.Text("룬");
            }
            else
            {
                switch (equipmentType)
                {
                    case eEquipmentType.Weapon:
                        basicEquipmentTypeString = Locale.Text("무기");
                        break;
                    case eEquipmentType.Helmet:
                    case eEquipmentType.Armor:
                    case eEquipmentType.Pants:
                    case eEquipmentType.Boots:
                    case eEquipmentType.Glove:
                        basicEquipmentTypeString = Locale.Text("방어구");
                        break;
                    case eEquipmentType.Necklace:
                    case eEquipmentType.Trinket:
                    case eEquipmentType.Ring:
                        basicEquipmentTypeString = Locale.Text("장신구");
                        break;
                }
            }
        }

        return basicEquipmentTypeString;
    }

    /// <summary>
    /// Cached localized label for Sword, Bow or Staff; any other weaponType returns string.Empty.
    /// </summary>
    public string GetWeaponTypeString()
    {
        if (weaponTypeString == string.Empty)
        {
            switch (weaponType)
            {
                case eWeaponType.Sword:
                    weaponTypeString = Locale.Text("검");
                    break;
                case eWeaponType.Bow:
                    weaponTypeString = Locale.Text("활");
                    break;
                case eWeaponType.Staff:
                    weaponTypeString = Locale.Text("지팡이");
                    break;
            }
        }

        return weaponTypeString;
    }

    /// <summary>
    /// Cached localized label for the four armor types; any other armorType returns string.Empty.
    /// </summary>
    public string GetArmorTypeString()
    {
        if (armorTypeString == string.Empty)
        {
            switch (armorType)
            {
                case eArmorType.Fabric:
                    armorTypeString = Locale.Text("천");
                    break;
                case eArmorType.Leather:
                    armorTypeString = Locale.Text("가죽");
                    break;
                case eArmorType.Chain:
                    armorTypeString = Locale.Text("사슬");
                    break;
                case eArmorType.Plate:
                    armorTypeString = Locale.Text("판금");
                    break;
            }
        }

        return armorTypeString;
    }

    /// <summary>
    /// Consumables read isItemRandomBox when the label is first built; because the result is
    /// cached, a later change of that flag shows only after ResetLoadedString.
    /// </summary>
    public string GetItemTypeString()
    {
        if (itemTypeString == string.Empty)
        {
            switch (itemType)
            {
                case eItemType.Equipment:
                    itemTypeString = Locale.Text("장비");
                    break;
                case eItemType.Consumeable:
                    if (isItemRandomBox)
                        itemTypeString = Locale.Text("랜덤 아이템 박스");
                    else
                        itemTypeString = Locale.Text("소모품");
                    break;
                case eItemType.Material:
                    itemTypeString = Locale.Text("재료");
                    break;
                case eItemType.Rune:
                    itemTypeString = Locale.Text("룬");
                    break;
                case eItemType.Jewel:
                    itemTypeString = Locale.Text("소켓 아이템(보석)");
                    break;
            }
        }

        return itemTypeString;
    }

    /// <summary>
    /// Only the Portion consume type has a label; any other returns string.Empty.
    /// </summary>
    public string GetConsumeTypeString()
    {
        if (consumeTypeString == string.Empty)
        {
            switch (consumeType)
            {
                case eConsumeType.Portion:
                    consumeTypeString = Locale.Text("포션");
                    break;
            }
        }

        return consumeTypeString;
    }

    /// <summary>
    /// True if any entry matches both stat type and calc type, so a Value Attack and a Percentage
    /// Attack count as different stats.
    /// </summary>
    public bool IsExistStat(Sysanex.eStatType statType, eStatValueCalcType statValueCalcType)
    {
        for (int i = 0; i < statAddList.Count; i++)
        {
            if (statAddList[i].statType == statType && statAddList[i].statValueCalcType == statValueCalcType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Sums a score over statAddList: long stats add GetStatLongValue for the entry's type and calc
    /// type, CriticalDamage adds its float total * 100, and other float stats their float total *
    /// 1000. A Critical total of 2.88 adds 2880 and a CriticalDamage total of 6.3 adds 630. Each
    /// entry adds the total for its whole type, so a float type listed twice adds that total twice.
    /// </summary>
    public long GetItemBattlePower()
    {
        long power = 0;

        for (int i = 0; i < statAddList.Count; i++)
        {
            StatAddInfo addInfo = statAddList[i];

            if (Util.IsLongValueType(addInfo.statType))
                power += GetStatLongValue(addInfo.statType, addInfo.statValueCalcType);
            else
            {
                if (addInfo.statType == eStatType.CriticalDamage)
                    power += Util.ToLong(GetStatFloatValue(addInfo.statType) * 100.0f);
                else
                    power += Util.ToLong(GetStatFloatValue(addInfo.statType) * 1000.0f);
            }
        }

        return power;
    }

    /// <summary>
    /// Exposes the stack limit as an int.
    /// </summary>
    public int GetMaxStackCount()
    {
        return maxStackCount;
    }

    /// <summary>
    /// Returns the same maxStackCount as GetMaxStackCount, so the level limit and the stack limit
    /// are one value.
    /// </summary>
    public int GetMaxLevel()
    {
        return maxStackCount;
    }

    /// <summary>
    /// Overwrites the stack limit; SetData resets it to MAX_COUNT for equipmentable items, so
    /// whichever runs later wins.
    /// </summary>
    public void SetMaxStackCount(int count)
    {
        maxStackCount = count;
    }

    public void SetLevel(int level)
    {
        level = Mathf.Clamp(level, 1, GetMaxStackCount());
    }

    /// <summary>
    /// Stores minutes as milliseconds, so 5 minutes becomes 300000. minute * 1000 * 60 is int
    /// arithmetic and overflows before the float assignment for inputs above 35791.
    /// </summary>
    public void SetDuration(int minute)
    {
        duration = minute * 1000 * 60;
    }

    /// <summary>
    /// Converts back with float division and Mathf.RoundToInt, so 90000 ms is 1.5 minutes and
    /// rounds to 2.
    /// </summary>
    public int GetDurationMinute()
    {
        return Mathf.RoundToInt(duration / (1000 * 60));
    }

    /// <summary>
    /// Writes the persistent fields into i1.a at indexes 0..7: ID, quality, clamped reinforce
    /// level, count, lock as int, both seeds and socketCount. A socketed item goes into i1.b at
    /// 0..6 in the same order, without socketCount. With no socket item i1.b[0] is set to None,
    /// which LoadSaveData reads as empty; a socket item whose ID is None leaves i1.b untouched.
    /// </summary>
    public void SetSaveData()
    {
        i1.a[0] = (int)itemID;
        i1.a[1] = (int)itemQuality;
        // The level is clamped on save as well as on load, so 12 on a non-S item is written as 5.
        i1.a[2] = Mathf.Clamp((int)reinforceLevel, 0, GetMaxReinforceLevel(itemQuality));
        i1.a[3] = (int)count;
        i1.a[4] = ExtensionMethods.ToInt(itemLock);
        i1.a[5] = randomSeed;
        i1.a[6] = randomSeed2;
        i1.a[7] = socketCount;

        // Both the null check and the ID check must pass before i1.b receives the socket item's
        // fields.
        if (socketItem != null)
        {
            if (socketItem.itemID != eItemID.None)
            {
                i1.b[0] = (int)socketItem.itemID;
                i1.b[1] = (int)socketItem.itemQuality;
                i1.b[2] = Mathf.Clamp((int)socketItem.reinforceLevel, 0, GetMaxReinforceLevel(socketItem.itemQuality));
                i1.b[3] = (int)socketItem.count;
                i1.b[4] = ExtensionMethods.ToInt(socketItem.itemLock);
                i1.b[5] = socketItem.randomSeed;
                i1.b[6] = socketItem.randomSeed2;
            }
        }
        else
        {
            i1.b[0] = (int)eItemID.None;
        }
    }

    /// <summary>
    /// Copies the saved per-instance fields from copyItem onto this item and runs SetData so names
    /// and stats are rebuilt. itemID and the type fields are not copied, so this item must already
    /// carry its own.
    /// </summary>
    public void InitItemInfo(ItemInfo copyItem)
    {
        itemQuality = copyItem.itemQuality;
        reinforceLevel = copyItem.reinforceLevel;
        count = copyItem.count;
        itemLock = copyItem.itemLock;
        randomSeed = copyItem.randomSeed;
        randomSeed2 = copyItem.randomSeed2;
        socketCount = copyItem.socketCount;

        // Checking the ID as well as null skips socket items carrying None.
        if (copyItem.socketItem != null && copyItem.socketItem.itemID != eItemID.None)
        {
            // A fresh item from ItemData supplies the socket item's own type fields before the
            // saved fields are placed on top.
            socketItem = ItemData.Instance.GetItem(copyItem.socketItem.itemID, true);
            socketItem.itemQuality = copyItem.socketItem.itemQuality;
            socketItem.reinforceLevel = copyItem.socketItem.reinforceLevel;
            socketItem.count = copyItem.socketItem.count;
            socketItem.itemLock = copyItem.socketItem.itemLock;
            socketItem.randomSeed = copyItem.socketItem.randomSeed;
            socketItem.randomSeed2 = copyItem.socketItem.randomSeed2;
            // The socket item is refreshed with its own SetData; this item's SetData does not
            // touch socketItem.
            socketItem.SetData();
        }

        SetData();
    }

    /// <summary>
    /// Restores fields from i1.a and i1.b in the order SetSaveData writes them. Nothing is
    /// recomputed here: names and stats need SetData or InitItemInfo afterwards, and the socket
    /// item is a bare ItemInfo holding only these fields.
    /// </summary>
    public void LoadSaveData()
    {
        itemID = (eItemID)(int)i1.a[0];
        itemQuality = (eItemQuality)(int)i1.a[1];
        // Clamped against the quality just read, which is why quality is restored first.
        reinforceLevel = Mathf.Clamp((int)i1.a[2], 0, GetMaxReinforceLevel(itemQuality));
        count = (int)i1.a[3];
        itemLock = ExtensionMethods.ToBool(i1.a[4]);

        // Indexes 5..7 are read only when the array is long enough, so a shorter array leaves the
        // seeds and socketCount at their current values; indexes 0..4 and b[1..6] are read without
        // a length check.
        if (i1.a.Length > 5)
            randomSeed = (int)i1.a[5];

        if (i1.a.Length > 6)
            randomSeed2 = (int)i1.a[6];

        if (i1.a.Length > 7)
            socketCount = (int)i1.a[7];

        // An empty i1.b or a None ID at b[0] means no socket item, and socketItem then keeps
        // whatever it held.
        if (i1.b.Length > 0 && i1.b[0] != (int)eItemID.None)
        {
            socketItem = new ItemInfo();
            socketItem.itemID = (eItemID)(int)i1.b[0];
            socketItem.itemQuality = (eItemQuality)(int)i1.b[1];
            socketItem.reinforceLevel = Mathf.Clamp((int)i1.b[2], 0, GetMaxReinforceLevel(socketItem.itemQuality));
            socketItem.count = (int)i1.b[3];
            socketItem.itemLock = ExtensionMethods.ToBool(i1.b[4]);
            socketItem.randomSeed = (int)i1.b[5];
            socketItem.randomSeed2 = (int)i1.b[6];
        }
    }

    /// <summary>
    /// Clears every cached label so each getter looks its text up again through Locale.Text on the
    /// next call.
    /// </summary>
    public void ResetLoadedString()
    {
        itemName = string.Empty;
        justItemName = string.Empty;
        jewelName = string.Empty;
        equipmentTypeString = string.Empty;
        basicEquipmentTypeString = string.Empty;
        armorTypeString = string.Empty;
        itemTypeString = string.Empty;
        consumeTypeString = string.Empty;
        weaponTypeString = string.Empty;
    }

    /// <summary>
    /// Refreshes derived data for equipment, rune and jewel items and returns at once for any other
    /// item.
    /// </summary>
    public void SetData()
    {
        if (IsEquipmentItem() == false)
            return;

        // Both name caches are cleared because the quality and first stat they are built from may
        // have changed.
        justItemName = string.Empty;
        jewelName = string.Empty;

        // SetItemStat must come first: it replaces the list, and SetStatPower then fills values
        // into the new entries.
        SetItemStat();
        SetStatPower();

        if (IsJewel())
        {
            tooltip = string.Format("* {0}", Locale.Text("소켓에 장착 할 수 있습니다."));
            shortTooltip = string.Format("* {0}", Locale.Text("소켓 장착용 보석"));
        }

        // Resets the stack limit to MAX_COUNT, replacing any earlier SetMaxStackCount value.
        if (equipmentable)
            maxStackCount = MAX_COUNT;
    }

    /// <summary>
    /// Raises quality one step with the integer value clamped to 0..4. It refreshes neither stats
    /// nor names, so SetData is needed afterwards.
    /// </summary>
    public void IncreaseQuality()
    {
        itemQuality = (eItemQuality)(Mathf.Clamp((int)itemQuality + 1, 0, 4));
    }

    /// <summary>
    /// 3000 times a quality multiplier: B 12 (36000), A 30 (90000), and 1 (3000) for C, S or any
    /// other value.
    /// </summary>
    public long GetPriceForPromotion()
    {
        float price = 1.0f;

        switch (itemQuality)
        {
            case Sysanex.eItemQuality.B:
                price = 12;
                break;
            case Sysanex.eItemQuality.A:
                price = 30;
                break;
        }

        return Util.ToLong(3000 * price);
    }

    /// <summary>
    /// Materials needed for the next reinforce: floor(1 + (level + 1) * r), with r = 1.5 for runes
    /// and weapons and 1 otherwise. A weapon at level 2 needs floor(5.5) = 5, and armor at level 2
    /// needs 4.
    /// </summary>
    public int GetNeedMaterialCountForReinforce()
    {
        float refactor = 1.0f;

        if (IsRune())
            refactor = 1.5f;
        else if (equipmentType == eEquipmentType.Weapon)
            refactor = 1.5f;

        return Mathf.FloorToInt(1 + ((int)reinforceLevel + 1) * refactor);
    }

    /// <summary>
    /// Essence needed: ceil(2 + (level + 1) * q * r), where q is the quality value clamped to 1..2
    /// and r is as in GetNeedMaterialCountForReinforce. A weapon with quality value 3 at level 2
    /// needs 2 + 3 * 2 * 1.5 = 11; armor with quality value 0 at level 2 needs 2 + 3 * 1 = 5.
    /// </summary>
    public int GetNeedEssenceCountForReinforce()
    {
        float refactor = 1.0f;

        if (IsRune())
            refactor = 1.5f;
        else if (equipmentType == eEquipmentType.Weapon)
            refactor = 1.5f;

        return Mathf.CeilToInt(2 + ((int)reinforceLevel + 1) * Mathf.Clamp((int)itemQuality, 1, 2) * refactor);
    }

    /// <summary>
    /// Four per quality step: quality value 0 needs 4 and value 2 needs 12.
    /// </summary>
    public int GetNeedMaterialCountForPromotion()
    {
        return 4 * ((int)itemQuality + 1);
    }

    /// <summary>
    /// One more than the quality value.
    /// </summary>
    public int GetNeedMaterialCountForSynthesis()
    {
        return (int)itemQuality + 1;
    }

    /// <summary>
    /// Reinforce level at which promotion opens: 50 for S and 5 for every other quality, the same
    /// values as GetMaxReinforceLevel.
    /// </summary>
    public int GetReinforceMaxLevelForUpgrade()
    {
        switch (itemQuality)
        {
            case eItemQuality.S:
                return 50;
            default:
                return 5;
        }
    }

    /// <summary>
    /// Picks the reinforce material by item kind. Weapons use Metal, Leather and Fabric armor use
    /// Fabric, any other armorType Panel, jewels JewelPiece, and all remaining items, accessories
    /// and runes included, Powder. From level 30 each kind switches to its Reinforced counterpart,
    /// while GetStatLongValue keeps its lower formula through level 30.
    /// </summary>
    public eItemID GetMaterialForReinforce()
    {
        if (reinforceLevel < 30)
        {
            if (IsWeapon())
                return eItemID.Metal;
            else if (IsArmor())
            {
                switch (armorType)
                {
                    case eArmorType.Leather:
                    case eArmorType.Fabric:
                        return eItemID.Fabric;
                    default:
                        return eItemID.Panel;
                }
            }
            else if (IsJewel())
                return eItemID.JewelPiece;
            else
                return eItemID.Powder;
        }
        else
        {
            if (IsWeapon())
                return eItemID.ReinforcedMetal;
            else if (IsArmor())
            {
                switch (armorType)
                {
                    case eArmorType.Leather:
                    case eArmorType.Fabric:
                        return eItemID.ReinforcedFabric;
                    default:
                        return eItemID.ReinforcedPanel;
                }
            }
            else if (IsJewel())
                return eItemID.ReinforcedJewelPiece;
            else
                return eItemID.ReinforcedPowder;
        }
    }

    /// <summary>
    /// Like GetPriceForPromotion, but S also costs 30: 3000, 36000, 90000 and 90000 for C, B, A and
    /// S.
    /// </summary>
    public long GetPriceForSynthesis()
    {
        float price = 1.0f;

        switch (itemQuality)
        {
            case Sysanex.eItemQuality.B:
                price = 12;
                break;
            case Sysanex.eItemQuality.A:
                price = 30;
                break;
            case Sysanex.eItemQuality.S:
                price = 30;
                break;
        }

        return Util.ToLong(3000 * price);
    }

    /// <summary>
    /// 10000 + 5000 * level^2.2, cut down to a whole thousand by the integer division and
    /// multiplication. Level 0 gives 10000, and level 5 gives about 10000 + 5000 * 34.49 = 182464,
    /// charged as 182000.
    /// </summary>
    public long GetPriceForReinforce()
    {
        return (Util.ToLong(10000 + 5000 * Mathf.Pow(reinforceLevel, 2.2f)) / 1000) * 1000;
    }

    /// <summary>
    /// Treats count as the level: true only when count equals maxStackCount exactly, so a count
    /// above the limit reads false.
    /// </summary>
    public bool IsMaxLevel()
    {
        if (count == maxStackCount)
            return true;

        return false;
    }

    /// <summary>
    /// Promotion opens once reinforceLevel reaches GetReinforceMaxLevelForUpgrade, for example
    /// level 5 for a B item.
    /// </summary>
    public bool CanItemPromotion()
    {
        if (reinforceLevel >= GetReinforceMaxLevelForUpgrade())
            return true;

        return false;
    }

    public bool IsMaxItemQuality()
    {
        if (itemQuality == eItemQuality.S)
            return true;

        return false;
    }

    /// <summary>
    /// Equipment items below level 50 can be reinforced. The limit here is 50 for every quality;
    /// the per-quality cap of GetMaxReinforceLevel is applied when saving and loading.
    /// </summary>
    public bool CanReinforce()
    {
        if (IsEquipmentItem() == false)
            return false;

        if (reinforceLevel < 50)
            return true;

        return false;
    }

    /// <summary>
    /// Success rate starts at 1 and drops linearly with level, clamped to 0.05..1; an unlisted
    /// quality keeps 1. C multiplies its step by the level itself, B, A and S by level + 1.
    /// Non-weapon C at level 10 gives 1 - 10 * 0.03 = 0.7, non-weapon A at level 4 gives 1 - 5 *
    /// 0.1 = 0.5, and S at level 30 gives 1 - 31 * 0.05, which is negative and clamps to 0.05.
    /// </summary>
    public float GetSuccessRateForReinforce()
    {
        float rate = 1.0f;
        float factor = 0.0f;

        // factor stays 0 for non-weapons; a weapon with quality value 1 adds 0.03 to the per-level
        // step of C, B and A, while S ignores it.
        if (equipmentType == eEquipmentType.Weapon)
            factor = 0.02f + ((int)itemQuality * 0.01f);

        switch (itemQuality)
        {
            case eItemQuality.C:
                rate = Mathf.Clamp(1.0f - (reinforceLevel * (0.03f + factor)), 0.05f, 1.0f);
                break;
            case eItemQuality.B:
                rate = Mathf.Clamp(1.0f - ((reinforceLevel + 1) * (0.05f + factor)), 0.05f, 1.0f);
                break;
            case eItemQuality.A:
                rate = Mathf.Clamp(1.0f - ((reinforceLevel + 1) * (0.1f + factor)), 0.05f, 1.0f);
                break;
            case eItemQuality.S:
                rate = Mathf.Clamp(1.0f - ((reinforceLevel + 1) * 0.05f), 0.05f, 1.0f);
                break;
        }

        return rate;
    }

    /// <summary>
    /// Truncates the rate to a whole percent with FloorToInt, so 0.755 gives 75, not 76.
    /// </summary>
    public int GetSuccessPercentForReinforce()
    {
        return Mathf.FloorToInt(GetSuccessRateForReinforce() * 100);
    }

    /// <summary>
    /// 30000 scaled by 1, 2, 5 and 12 for C (or any unlisted value), B, A and S: 30000, 60000,
    /// 150000 and 360000.
    /// </summary>
    public int GetCombinationPrice()
    {
        int price = 30000;

        switch (itemQuality)
        {
            case eItemQuality.B:
                price *= 2;
                break;
            case eItemQuality.A:
                price *= 5;
                break;
            case eItemQuality.S:
                price *= 12;
                break;
        }

        return price;
    }

    /// <summary>
    /// Static cap used when saving and loading reinforce levels: 50 for S and 5 for anything else.
    /// </summary>
    public static int GetMaxReinforceLevel(eItemQuality itemQuality)
    {
        switch (itemQuality)
        {
            case eItemQuality.S:
                return 50;
        }

        return 5;
    }

    /// <summary>
    /// Every item returns the same itemIcon atlas from UIManager.Instance.
    /// </summary>
    public UIAtlas GetAtlas()
    {
        return UIManager.Instance.itemIcon;
    }

    /// <summary>
    /// Maps equipmentType to three categories; any value not listed as armor or accessory, not only
    /// Weapon, returns Weapon.
    /// </summary>
    public eEquipmentCategoryType GetEquipmentCategoryType()
    {
        switch (equipmentType)
        {
            case eEquipmentType.Helmet:
            case eEquipmentType.Armor:
            case eEquipmentType.Pants:
            case eEquipmentType.Boots:
            case eEquipmentType.Glove:
                return eEquipmentCategoryType.Armor;
            case eEquipmentType.Necklace:
            case eEquipmentType.Trinket:
            case eEquipmentType.Ring:
                return eEquipmentCategoryType.Accessory;
            default:
                return eEquipmentCategoryType.Weapon;
        }
    }

    /// <summary>
    /// Runes, jewels and artifacts are identified by itemType, while weapon, armor and accessory
    /// tests use equipmentType.
    /// </summary>
    public bool IsRune()
    {
        return (itemType == eItemType.Rune);
    }

    public bool IsJewel()
    {
        return (itemType == eItemType.Jewel);
    }

    public bool IsArtifact()
    {
        return (itemType == eItemType.Artifact);
    }

    /// <summary>
    /// Empties the UI slot showing this item, marks the item unequipped and drops the slot
    /// reference. With no slot it returns before touching equipped.
    /// </summary>
    public void SetEmpty()
    {
        if (itemSlot == null)
            return;

        equipped = false;
        itemSlot.SetEmpty(true);
        itemSlot = null;
    }

    /// <summary>
    /// Drops the slot and character references and clears equipped without calling into the slot.
    /// </summary>
    public void SetUnequip()
    {
        itemSlot = null;
        equipped = false;
        equippedCharacter = null;
    }

    public bool CanCombination()
    {
        return canCombination;
    }

    /// <summary>
    /// S items never convert; for every other quality the canConvert flag decides.
    /// </summary>
    public bool CanConvert()
    {
        if (itemQuality == eItemQuality.S)
            return false;

        return canConvert;
    }

    public int GetMaterialAmountForConvert()
    {
        return GetMaterialAmountForConvert(itemQuality);
    }

    /// <summary>
    /// Every convertible quality (C, B, A) needs 10 materials; S or any other value returns 0. The
    /// parameter shadows the itemQuality field, so GetPriceForPurchase can ask about qualities
    /// other than the item's own.
    /// </summary>
    public int GetMaterialAmountForConvert(eItemQuality itemQuality)
    {
        switch (itemQuality)
        {
            case eItemQuality.C:
                return 10;
            case eItemQuality.B:
                return 10;
            case eItemQuality.A:
                return 10;
        }

        return 0;
    }

    /// <summary>
    /// Gold for converting: 5, 50 and 500 for C, B and A, tenfold per step, and 0 for S.
    /// </summary>
    public int GetGoldAmountForConvert()
    {
        switch (itemQuality)
        {
            case eItemQuality.C:
                return 5;
            case eItemQuality.B:
                return 50;
            case eItemQuality.A:
                return 500;
        }

        return 0;
    }

    /// <summary>
    /// The listed IDs are bought with the Jewel asset; every other item costs Gold.
    /// </summary>
    public eAssetType GetNeedAssetForPurchase()
    {
        switch (itemID)
        {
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
            case eItemID.PromotionStone:
            case eItemID.MagicFlower:
            case eItemID.AncientStone:
            case eItemID.DragonWing:
            case eItemID.DragonHeart:
            case eItemID.BlackBlood:
            case eItemID.SpritDead:
            case eItemID.ReinforcedMetal:
            case eItemID.ReinforcedFabric:
            case eItemID.ReinforcedPanel:
            case eItemID.ReinforcedPowder:
            case eItemID.ReinforcedJewelPiece:
            case eItemID.OblivionBead:
            case eItemID.BlessingJewel:
                return eAssetType.Jewel;
        }

        return eAssetType.Gold;
    }

    public int GetAmountForPurchase()
    {
        return GetAmountForPurchase(itemQuality);
    }

    /// <summary>
    /// Purchase bundle size. Listed IDs have fixed amounts: 1 for potions and OblivionBead, 20 for
    /// PromotionStone and 10 for the rest. Every other ID gets 20 whatever the quality, since each
    /// quality case and the final return all give 20. The itemID switch reads the field; only the
    /// quality switch uses the parameter.
    /// </summary>
    private int GetAmountForPurchase(eItemQuality itemQuality)
    {
        switch (itemID)
        {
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
                return 1;
            case eItemID.OblivionBead:
                return 1;
            case eItemID.BlessingJewel:
                return 10;
            case eItemID.AncientStone:
            case eItemID.DragonHeart:
            case eItemID.SpritDead:
                return 10;
            case eItemID.PromotionStone:
                return 20;
            case eItemID.ReinforcedMetal:
            case eItemID.ReinforcedFabric:
            case eItemID.ReinforcedPanel:
            case eItemID.ReinforcedPowder:
            case eItemID.ReinforcedJewelPiece:
                return 10;
        }

        switch (itemQuality)
        {
            case eItemQuality.B:
                return 20;
            case eItemQuality.A:
                return 20;
            case eItemQuality.S:
                return 20;
        }

        return 20;
    }

    /// <summary>
    /// Price per purchase. Potions and several items use fixed prices, others multiply the bundle
    /// size from GetAmountForPurchase: BlessingJewel 10 * 50 = 500, OblivionBead 1 * 800 = 800,
    /// StrangeEgg 20 * 50 = 1000. PromotionStone prices C, B and A at 10, 100 and 500. Any ID not
    /// listed, and a PromotionStone of S quality, returns 0.
    /// </summary>
    public int GetPriceForPurchase()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
                return 100;
            case eItemID.RarePortionDefence:
                return 300;
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.PortionCooltimeHit:
                return 150;
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                return 400;
            case eItemID.PortionAttackStamina:
                return 200;
            case eItemID.RarePortionAttackStamina:
                return 500;
            case eItemID.BlessingJewel:
                return GetAmountForPurchase() * 50;
            case eItemID.OblivionBead:
                return GetAmountForPurchase() * 800;
            case eItemID.StrangeEgg:
            case eItemID.DragonTeeth:
            case eItemID.EvilEssence:
                return GetAmountForPurchase() * 50;
            case eItemID.MagicFlower:
            case eItemID.DragonWing:
            case eItemID.BlackBlood:
                return 500;
            case eItemID.AncientStone:
            case eItemID.DragonHeart:
            case eItemID.SpritDead:
                return 1000;
            case eItemID.PromotionStone:
                {
                    switch (itemQuality)
                    {
                        case eItemQuality.C:
                            return 10;
                        case eItemQuality.B:
                            return 100;
                        case eItemQuality.A:
                            return 500;
                    }
                }
                break;
            // Base materials are priced along the conversion chain: price 10 times bundle 20 times
            // the conversion amounts of every lower step, then discounted. C gives 200, B 10 * 20
            // * 10 = 2000, A 10 * 20 * 10 * 10 * 0.3 = 6000 and S 10 * 20 * 10 * 10 * 10 * 0.2 =
            // 40000.
            case eItemID.Essence:
            case eItemID.Metal:
            case eItemID.Fabric:
            case eItemID.Panel:
            case eItemID.Powder:
            case eItemID.SynthesisMaterial:
            case eItemID.JewelPiece:
                {
                    float price = 10.0f;

                    int basePrice = Mathf.FloorToInt(GetAmountForPurchase(eItemQuality.C) * price);

                    switch (itemQuality)
                    {
                        case eItemQuality.C:
                            return basePrice;
                        case eItemQuality.B:
                            return Mathf.FloorToInt(price * GetAmountForPurchase(itemQuality) * GetMaterialAmountForConvert(eItemQuality.C));
                        case eItemQuality.A:
                            return Mathf.FloorToInt(price * GetAmountForPurchase(itemQuality) * GetMaterialAmountForConvert(eItemQuality.B) * GetMaterialAmountForConvert(eItemQuality.C) * 0.3f);
                        case eItemQuality.S:
                            return Mathf.FloorToInt(price * GetAmountForPurchase(itemQuality) * GetMaterialAmountForConvert(eItemQuality.A) * GetMaterialAmountForConvert(eItemQuality.B) * GetMaterialAmountForConvert(eItemQuality.C) * 0.2f);
                    }
                }
                break;
            // Reinforced materials multiply their bundle of 10: 1500 for the Metal, Powder and
            // JewelPiece variants and 1200 for Fabric and Panel.
            case eItemID.ReinforcedMetal:
            case eItemID.ReinforcedPowder:
            case eItemID.ReinforcedJewelPiece:
                {
                    return GetAmountForPurchase() * 150;
                }
            case eItemID.ReinforcedFabric:
            case eItemID.ReinforcedPanel:
                {
                    return GetAmountForPurchase() * 120;
                }
        }

        return 0;
    }

    /// <summary>
    /// Selling yields Essence of the same quality, fetched from ItemData.Instance; the amount comes
    /// from GetAssetAmountForSell.
    /// </summary>
    public ItemInfo GetItemForSell()
    {
        ItemInfo info = ItemData.Instance.GetItem(eItemID.Essence);
        info.itemQuality = itemQuality;
        return info;
    }

    /// <summary>
    /// Equipment, runes and jewels return reinforceLevel + 1, so 6 at level 5; consumables and
    /// materials return their count; any other type returns 1.
    /// </summary>
    public int GetAssetAmountForSell()
    {
        switch (itemType)
        {
            case eItemType.Equipment:
                return (int)reinforceLevel + 1;
            case eItemType.Rune:
                return (int)reinforceLevel + 1;
            case eItemType.Jewel:
                return (int)reinforceLevel + 1;
            case eItemType.Consumeable:
                return (int)count;
            case eItemType.Material:
                return (int)count;
        }

        return 1;
    }

    /// <summary>
    /// Colored name, a CR LF line break, then shortTooltip.
    /// </summary>
    public string GetItemShortTooltip()
    {
        return string.Format("{0}\r\n{1}", GetItemNameBBCode(), shortTooltip);
    }

    /// <summary>
    /// Promotion is open to equipment items except jewels and items already at S.
    /// </summary>
    public bool CanPromote()
    {
        if (IsEquipmentItem() == false)
            return false;

        if (IsJewel() == true)
            return false;

        if (itemQuality == eItemQuality.S)
            return false;

        return true;
    }

    /// <summary>
    /// Smithy recipe for the five Reinforced materials: material 1 is the matching base material,
    /// material 2 one of the ores, each with an amount, plus a jewel cost. ReinforcedMetal takes 10
    /// Metal, 40 Ore1 and 15 jewels. Every other ID returns None or 0 from all five lookups.
    /// </summary>
    public eItemID GetSmithyMaterial1()
    {
        switch (itemID)
        {
            case eItemID.ReinforcedMetal:
                return eItemID.Metal;
            case eItemID.ReinforcedFabric:
                return eItemID.Fabric;
            case eItemID.ReinforcedPanel:
                return eItemID.Panel;
            case eItemID.ReinforcedPowder:
                return eItemID.Powder;
            case eItemID.ReinforcedJewelPiece:
                return eItemID.JewelPiece;
        }
        return eItemID.None;
    }

    /// <summary>
    /// All five recipes take 10 of the base material.
    /// </summary>
    public int GetSmithyMaterialNeedAmount1()
    {
        switch (itemID)
        {
            case eItemID.ReinforcedMetal:
                return 10;
            case eItemID.ReinforcedFabric:
                return 10;
            case eItemID.ReinforcedPanel:
                return 10;
            case eItemID.ReinforcedPowder:
                return 10;
            case eItemID.ReinforcedJewelPiece:
                return 10;
        }
        return 0;
    }

    /// <summary>
    /// Ore1 to Ore5 pair with the Metal, Fabric, Panel, Powder and JewelPiece recipes in that
    /// order.
    /// </summary>
    public eItemID GetSmithyMaterial2()
    {
        switch (itemID)
        {
            case eItemID.ReinforcedMetal:
                return eItemID.Ore1;
            case eItemID.ReinforcedFabric:
                return eItemID.Ore2;
            case eItemID.ReinforcedPanel:
                return eItemID.Ore3;
            case eItemID.ReinforcedPowder:
                return eItemID.Ore4;
            case eItemID.ReinforcedJewelPiece:
                return eItemID.Ore5;
        }
        return eItemID.None;
    }

    /// <summary>
    /// Ore amounts: 40 for Metal and JewelPiece, 20 for Fabric and Panel, 30 for Powder.
    /// </summary>
    public int GetSmithyMaterialNeedAmount2()
    {
        switch (itemID)
        {
            case eItemID.ReinforcedMetal:
                return 40;
            case eItemID.ReinforcedFabric:
                return 20;
            case eItemID.ReinforcedPanel:
                return 20;
            case eItemID.ReinforcedPowder:
                return 30;
            case eItemID.ReinforcedJewelPiece:
                return 40;
        }
        return 0;
    }

    /// <summary>
    /// Jewel cost: 15 for Metal, 5 for Fabric and Panel, 10 for Powder and JewelPiece.
    /// </summary>
    public int GetSmithyNeedJewelAmount()
    {
        switch (itemID)
        {
            case eItemID.ReinforcedMetal:
                return 15;
            case eItemID.ReinforcedFabric:
                return 5;
            case eItemID.ReinforcedPanel:
                return 5;
            case eItemID.ReinforcedPowder:
                return 10;
            case eItemID.ReinforcedJewelPiece:
                return 10;
        }
        return 0;
    }

    /// <summary>
    /// Alchemy recipe for the ten potions: a lumber, a flower, an amount for each and a jewel cost.
    /// PortionDefence needs 40 Lumber1, 40 Flower1 and 10 jewels; RarePortionDefence needs 200 of
    /// each and 50 jewels. Other IDs return None or 0.
    /// </summary>
    public eItemID GetAlchemyMaterial1()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
            case eItemID.PortionCooltimeHit:
            case eItemID.RarePortionDefence:
                return eItemID.Lumber1;
            case eItemID.PortionAttackStamina:
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                return eItemID.Lumber2;
            case eItemID.RarePortionAttackStamina:
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
                return eItemID.Lumber3;
        }
        return eItemID.None;
    }

    /// <summary>
    /// Lumber amount: 40 for the basic defence potion, 20 for the other basic ones, 200 for the
    /// Rare defence potion and 100 for the other Rare ones.
    /// </summary>
    public int GetAlchemyMaterialNeedAmount1()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
                return 40;
            case eItemID.PortionAttackStamina:
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.PortionCooltimeHit:
                return 20;
            case eItemID.RarePortionDefence:
                return 200;
            case eItemID.RarePortionAttackStamina:
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                return 100;
        }
        return 0;
    }

    /// <summary>
    /// Flower per potion, chosen case by case; both defence potions use Flower1.
    /// </summary>
    public eItemID GetAlchemyMaterial2()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
                return eItemID.Flower1;
            case eItemID.PortionHasteCriticalDamage:
                return eItemID.Flower3;
            case eItemID.PortionCriticalTough:
                return eItemID.Flower2;
            case eItemID.PortionCooltimeHit:
                return eItemID.Flower2;
            case eItemID.PortionAttackStamina:
                return eItemID.Flower4;
            case eItemID.RarePortionDefence:
                return eItemID.Flower1;
            case eItemID.RarePortionAttackStamina:
                return eItemID.Flower5;
            case eItemID.RarePortionHasteCriticalDamage:
                return eItemID.Flower5;
            case eItemID.RarePortionCriticalTough:
                return eItemID.Flower3;
            case eItemID.RarePortionCooltimeHit:
                return eItemID.Flower4;
        }
        return eItemID.None;
    }

    /// <summary>
    /// Flower amounts use the same table as the lumber amounts, so each recipe takes equal counts
    /// of both.
    /// </summary>
    public int GetAlchemyMaterialNeedAmount2()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
                return 40;
            case eItemID.PortionAttackStamina:
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.PortionCooltimeHit:
                return 20;
            case eItemID.RarePortionDefence:
                return 200;
            case eItemID.RarePortionAttackStamina:
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                return 100;
        }
        return 0;
    }

    /// <summary>
    /// Jewel cost: 10, 20, 50 and 80 for the basic defence, other basic, Rare defence and other
    /// Rare potions.
    /// </summary>
    public int GetAlchemyNeedJewelAmount()
    {
        switch (itemID)
        {
            case eItemID.PortionDefence:
                return 10;
            case eItemID.PortionAttackStamina:
            case eItemID.PortionCriticalTough:
            case eItemID.PortionHasteCriticalDamage:
            case eItemID.PortionCooltimeHit:
                return 20;
            case eItemID.RarePortionDefence:
                return 50;
            case eItemID.RarePortionAttackStamina:
            case eItemID.RarePortionCriticalTough:
            case eItemID.RarePortionHasteCriticalDamage:
            case eItemID.RarePortionCooltimeHit:
                return 80;
        }
        return 0;
    }

    /// <summary>
    /// Potion strength: 0.7 for the basic attack and defence potions, 0.2 for the other three basic
    /// ones, 1.5 for the Rare attack and defence potions, and 0.5 for the remaining Rare potions
    /// and any other ID.
    /// </summary>
    public float GetPortionEffectRate()
    {
        if (itemID == eItemID.PortionAttackStamina || itemID == eItemID.PortionDefence)
            return 0.7f;
        else if (itemID == eItemID.PortionCriticalTough || itemID == eItemID.PortionHasteCriticalDamage || itemID == eItemID.PortionCooltimeHit)
            return 0.2f;
        else if (itemID == eItemID.RarePortionAttackStamina || itemID == eItemID.RarePortionDefence)
            return 1.5f;

        return 0.5f;
    }

    /// <summary>
    /// Rounds the rate to a whole percent: 70, 20, 150 or 50.
    /// </summary>
    public int GetPortionEffectPercentage()
    {
        return Mathf.RoundToInt(GetPortionEffectRate() * 100);
    }

    /// <summary>
    /// Names a jewel by the type of its first stat, caching the result in jewelName. statAddList
    /// must hold at least one entry or the index throws; a stat type with no case leaves the cache
    /// empty.
    /// </summary>
    private string GetJewelName()
    {
        if (jewelName == string.Empty)
        {
            switch (statAddList[0].statType)
            {
                case eStatType.Attack:
                    jewelName = Locale.Text("파워의 보석");
                    break;
                case eStatType.Stamina:
                    jewelName = Locale.Text("티탄의 보석");
                    break;
                case eStatType.Defence:
                    jewelName = Locale.Text("수호의 보석");
                    break;
                case eStatType.MagicDefence:
                    jewelName = Locale.Text("마법의 보석");
                    break;
                case eStatType.Resist:
                    jewelName = Locale.Text("저항력의 보석");
                    break;
                case eStatType.Evade:
                    jewelName = Locale.Text("민첩의 보석");
                    break;
                case eStatType.Critical:
                    jewelName = Locale.Text("크리티컬의 보석");
                    break;
                case eStatType.Haste:
                    jewelName = Locale.Text("공속의 보석");
                    break;
                case eStatType.Cooltime:
                    jewelName = Locale.Text("현인의 보석");
                    break;
                case eStatType.CriticalDamage:
                    jewelName = Locale.Text("강타의 보석");
                    break;
                case eStatType.Hit:
                    jewelName = Locale.Text("집중의 보석");
                    break;
                case eStatType.Tough:
                    jewelName = Locale.Text("강인함의 보석");
                    break;
                case eStatType.DamageReduce:
                    jewelName = Locale.Text("용의 보석");
                    break;
                case eStatType.MagicDamageReduce:
                    jewelName = Locale.Text("천사의 보석");
                    break;
            }
        }

        return jewelName;
    }

    /// <summary>
    /// Seven base sprites, each shared by two stat types and keyed on the first stat; like
    /// GetJewelName it needs at least one stat entry.
    /// </summary>
    private string GetJewelSprite(bool transparent = false)
    {
        string jewelSprite = string.Empty;

        switch (statAddList[0].statType)
        {
            case eStatType.Attack:
            case eStatType.CriticalDamage:
                jewelSprite = "jewel5";
                break;
            case eStatType.Evade:
            case eStatType.Haste:
                jewelSprite = "jewel8";
                break;
            case eStatType.Resist:
            case eStatType.Cooltime:
                jewelSprite = "jewel4";
                break;
            case eStatType.Critical:
            case eStatType.Hit:
                jewelSprite = "jewel7";
                break;
            case eStatType.Stamina:
            case eStatType.Tough:
                jewelSprite = "jewel1";
                break;
            case eStatType.Defence:
            case eStatType.DamageReduce:
                jewelSprite = "jewel2";
                break;
            case eStatType.MagicDefence:
            case eStatType.MagicDamageReduce:
                jewelSprite = "jewel3";
                break;
        }

        // S quality adds the prefix '2' and transparent adds the suffix '_a', so a transparent S
        // Haste jewel gives '2jewel8_a'.
        if (itemQuality == eItemQuality.S)
            jewelSprite = "2" + jewelSprite;

        if (transparent)
            jewelSprite += "_a";

        return jewelSprite;
    }

    /// <summary>
    /// Only helmets, weapons, body armor and pants can hold a socket; DoMakeSocket, HasSocket,
    /// HasSocketItem and SetSocketItem check this first.
    /// </summary>
    public bool CanHasSocket()
    {
        if (equipmentType == eEquipmentType.Helmet ||
            equipmentType == eEquipmentType.Weapon ||
            equipmentType == eEquipmentType.Armor ||
            equipmentType == eEquipmentType.Pants)
            return true;

        return false;
    }

    /// <summary>
    /// Opens one socket; items that cannot hold one are left unchanged.
    /// </summary>
    public void DoMakeSocket()
    {
        if (CanHasSocket() == false)
            return;

        socketCount = 1;
    }

    /// <summary>
    /// True only for a socket-capable item with a non-zero socketCount; it does not check whether a
    /// jewel is set.
    /// </summary>
    public bool HasSocket()
    {
        if (CanHasSocket() == false)
            return false;

        if (socketCount == 0)
            return false;

        return true;
    }

    /// <summary>
    /// True only when the item can hold a socket and socketItem is a non-null jewel with a real ID;
    /// the first failed check returns false.
    /// </summary>
    public bool HasSocketItem()
    {
        if (CanHasSocket() == false)
            return false;

        if (socketItem == null)
            return false;

        if (socketItem.itemID == eItemID.None)
            return false;

        if (socketItem.IsJewel() == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads socketItem directly, so it throws when the socket is empty; callers check
    /// HasSocketItem first.
    /// </summary>
    public string GetSocketItemSprite()
    {
        return socketItem.GetTransparentSprite();
    }

    /// <summary>
    /// Same precondition as GetSocketItemSprite; the ObscuredInt level is returned as an int.
    /// </summary>
    public int GetSocketItemReinforceLevel()
    {
        return socketItem.reinforceLevel;
    }

    /// <summary>
    /// Items that cannot hold a socket ignore the call. Otherwise a ShallowCopy without reset is
    /// stored, so the socket copy shares its statAddList with item, and a null item throws on the
    /// call.
    /// </summary>
    public void SetSocketItem(ItemInfo item)
    {
        if (CanHasSocket() == false)
            return;

        socketItem = item.ShallowCopy();
    }

    /// <summary>
    /// Clears the socket item only; socketCount stays, so HasSocket is still true.
    /// </summary>
    public void SetEmptySocketItem()
    {
        socketItem = null;
    }

    public ItemInfo GetSocketItem()
    {
        return socketItem;
    }

    /// <summary>
    /// Returns the position of the first entry with this stat type. 0 comes back for a match at
    /// index 0 and also for no match or a null list, so the result alone cannot tell them apart.
    /// </summary>
    public int GetStatIndex(eStatType statType)
    {
        if (statAddList == null)
        {
            return 0;
        }

        for (int i = 0; i < statAddList.Count; ++i)
        {
            if (statAddList[i].statType == statType)
            {
                return i;
            }
        }

        return 0;
    }
}
