/*
 * Describes one shop entry. UpdateInfo maps the item id to the price asset and amount, the reward
 * asset and amount, a bonus, a purchase limit, a cooldown and an icon, and the other methods read
 * those fields. DoPurchase raises the purchase counters kept by StoreInfoClass and then reruns
 * UpdateInfo, so rewards that depend on the count are recomputed. DoUse stamps the use time that
 * CanUse and GetRemainTime measure cooldowns from. Daily jewel packages extend a finish time in
 * user save data and call the server, whose reply reaches OnResult and may queue a reward mail.
 * The remaining methods build localized titles, descriptions, prices and icons.
 */
using UnityEngine;
using Sysanex;

/// <summary>
/// Implements iWWWResult so DoPurchase can pass the instance itself to WWWManager.CallServerAPI and
/// get the server reply back in OnResult.
/// </summary>
public class StoreInfo : StoreInfoClass, iWWWResult
{
    /// <summary>
    /// Every switch in the class branches on this value. Only the id constructor sets it, so an
    /// instance built with the parameterless constructor keeps the enum default.
    /// </summary>
    private eStoreItemID storeItemID;
    /// <summary>
    /// Stays None for every non-cash entry. Each cash entry sets its own matching value, which
    /// GetRealStoreItemID exposes.
    /// </summary>
    private eRealStoreItemID realStoreItemID;
    /// <summary>
    /// Groups the entry as free, gold, honor, jewel or cash. IsFree, DoPurchase, GetItemTitle and
    /// ResetEvent branch on it.
    /// </summary>
    private eStoreType storeType;
    /// <summary>
    /// The asset spent to buy the entry; needAmount is how much of it. Cash entries use
    /// eAssetType.Cash.
    /// </summary>
    private eAssetType needAsset;
    /// <summary>
    /// A float because cash prices carry decimals such as 4.99. For conversion entries it also
    /// feeds Mathf.FloorToInt when the reward is derived.
    /// </summary>
    private float needAmount;
    /// <summary>
    /// The kind of reward. Most display, use and purchase branches test it before storeItemID.
    /// </summary>
    private eAssetType returnAsset;
    /// <summary>
    /// Only the BlessingJewel and BlessingJewelPackage cases build this, together with
    /// reunturnItem. Other entries keep whatever an earlier UpdateInfo left here, starting at null.
    /// </summary>
    private AssetInfoClass returnAssetInfo;
    private ItemInfo reunturnItem;
    /// <summary>
    /// The reward quantity, whose unit depends on returnAsset. It is seconds for Speed and Speed3X
    /// (1200 means 20 minutes), a count for boxes and tickets, and an amount for currencies.
    /// </summary>
    private int returnAmount;
    /// <summary>
    /// The extra reward shown after a plus sign. Only the CashToJewel cases assign it, so a fresh
    /// instance of any other entry keeps 0, and GetReturnAmount adds nothing for it.
    /// </summary>
    private int bonus;
    /// <summary>
    /// CanPurchase treats 0 as no limit. A positive value caps purchaseCount.
    /// </summary>
    private int maxPurchaseCount;
    /// <summary>
    /// Empty means no custom icon, and GetSpriteForReturn then falls back to the sprite for
    /// returnAsset.
    /// </summary>
    private string sprite = string.Empty;
    /// <summary>
    /// Returned by GetDetail for entries that have no fixed odds text.
    /// </summary>
    private string detail;
    /// <summary>
    /// Stays at the enum default when a case sets no atlas. GetAtlasForReturn treats that default
    /// as "use the atlas of returnAsset".
    /// </summary>
    private eAtlasType atlas;
    /// <summary>
    /// The cooldown in seconds between uses, compared with the seconds elapsed since useTime. For
    /// example, FreeCoin uses 30 * 60 = 1800. Cases that do not set it keep the previous value,
    /// which is 0 on a fresh instance.
    /// </summary>
    private int delayTime;
    /// <summary>
    /// The days of 3x speed that GetDesc1 lists for CashToJewel5 (7) and CashToJewel6 (14).
    /// </summary>
    private int bonus3xSpeedDay;

    /// <summary>
    /// Leaves every field at its default and skips UpdateInfo, so the entry has no price or reward
    /// until something else fills it.
    /// </summary>
    public StoreInfo()
    {

    }

    /// <summary>
    /// The id must be stored before UpdateInfo runs, because UpdateInfo switches on it to fill
    /// every derived field.
    /// </summary>
    public StoreInfo(eStoreItemID storeItemID)
    {
        this.storeItemID = storeItemID;
        UpdateInfo();
    }

    /// <summary>
    /// When called, this refreshes only the FreeCoin entry. Its gold reward depends on stage
    /// progress and guild effects that change during play.
    /// </summary>
    private void Update()
    {
        // Nothing is refreshed before GameManager reports initialization, so DataManager data is
        // never read too early from here.
        if (GameManager.inited == false)
            return;

        // FreeCoin is the one entry whose reward is recomputed from game data on a timer. Every
        // other entry only changes on construction or purchase.
        if (storeItemID == eStoreItemID.FreeCoin)
        {
            // Throttles the refresh to one frame in sixty, for example frames 60, 120 and 180.
            if (Time.frameCount % 60 == 0)
            {
                UpdateInfo();
            }
        }
    }

    /// <summary>
    /// Rebuilds the derived fields from storeItemID, with one case per entry. Each case writes only
    /// the fields it names, so atlas, sprite, bonus, delayTime and returnAssetInfo keep earlier
    /// values when a case leaves them out. An id without a case changes nothing. DoPurchase reruns
    /// it so values tied to totalPurchaseCount or game state stay current.
    /// </summary>
    public void UpdateInfo()
    {
        switch (storeItemID)
        {
            #region 스피드
            case eStoreItemID.FreeSpeed2X:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.Speed;
                    // Both the reward and the cooldown are 20 * 60 = 1200 seconds.
                    returnAmount = 20 * 60;
                    delayTime = 20 * 60;
                    maxPurchaseCount = 0;
                }
                break;
            case eStoreItemID.AdvertisementSpeed3X:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    // The price in Jewel is 0 when AppInfo.PURCHASED_VERSION is true and 100
                    // otherwise.
                    if (AppInfo.PURCHASED_VERSION == true)
                    {
                        needAmount = 0;
                    }
                    else
                    {
                        needAmount = 100;
                    }
                    returnAsset = eAssetType.Speed3X;

                    // The guild effect lookup needs DataManager, so it runs only after
                    // initialization. An effect value of 0.25 gives 1200 + ceil(1200 * 0.25) =
                    // 1500 seconds. Before initialization the reward is the plain 1200.
                    if (GameManager.inited)
                    {
                        returnAmount = 20 * 60 + Mathf.CeilToInt(20 * 60 * Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.Game3xSpeedDurationIncrease));
                    }
                    else
                    {
                        returnAmount = 20 * 60;
                    }
                    // The cooldown stays at 1200 seconds even when the guild effect lengthens the
                    // reward.
                    delayTime = 20 * 60;
                    maxPurchaseCount = 0;
                }
                break;
            #endregion

            #region 무료 상점
            case eStoreItemID.FreeCoin:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.Gold;

                    // Base gold grows by 100 for each full hundred of the highest cleared stage,
                    // through integer division. A stage level of 250 gives 250 / 100 = 2, so gold
                    // = 100 * 3 = 300. Below 100, gold stays at 100.
                    int gold = 100;
                    if (GameManager.inited)
                    {
                        gold *= (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() / 100) + 1;
                    }

                    // Adds the guild effect as a fraction of the gold and rounds up. With 300 gold
                    // and an effect of 0.1, the result is ceil(330) = 330. Before initialization
                    // the plain base is used.
                    if (GameManager.inited)
                    {
                        returnAmount = Mathf.CeilToInt(gold + gold * Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.StoreFreeGoldAmountIncrease));
                    }
                    else
                    {
                        returnAmount = gold;
                    }
                    // FreeCoin can be claimed once every 1800 seconds.
                    delayTime = 30 * 60;
                    maxPurchaseCount = 0;

                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gold_1";
                }
                break;
            case eStoreItemID.RandomJewel1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    // The free jewel box waits 48 * 60 * 60 = 172800 seconds between claims.
                    delayTime = 48 * 60 * 60;
                    maxPurchaseCount = 0;

                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_jewel_free";
                }
                break;
            case eStoreItemID.RandomRuneB:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    // The B-grade boxes use 24 hours (86400 s), except RandomArmorB, which uses 12
                    // hours (43200 s).
                    delayTime = 24 * 60 * 60;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_rune_b";
                }
                break;
            case eStoreItemID.RandomWeaponB:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    delayTime = 24 * 60 * 60;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_weapon_b";
                }
                break;
            case eStoreItemID.RandomArmorB:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    delayTime = 12 * 60 * 60;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_armor_b";
                }
                break;
            case eStoreItemID.RandomAccessoryB:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.FreeShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 0;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    delayTime = 24 * 60 * 60;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_acessory_b";
                }
                break;
            #endregion

            #region 골드 상점
            // Gold shop entries set no cooldown, so on a fresh instance delayTime stays 0.
            case eStoreItemID.StageJump100A:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 10000;
                    returnAsset = eAssetType.StageJump;
                    returnAmount = 100;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "stagejump";
                }
                break;
            case eStoreItemID.GoldToSilver1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 10;
                    returnAsset = eAssetType.Silver;
                    // Each gold-to-silver entry pays 100 silver per gold. Here FloorToInt(10 *
                    // 100) = 1000; GoldToSilver5 turns 100000 gold into 10,000,000 silver.
                    returnAmount = Mathf.FloorToInt(needAmount * 100);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "icon_silver";
                }
                break;
            case eStoreItemID.GoldToSilver2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 100;
                    returnAsset = eAssetType.Silver;
                    returnAmount = Mathf.FloorToInt(needAmount * 100);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "icon_silver";
                }
                break;
            case eStoreItemID.GoldToSilver3:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 1000;
                    returnAsset = eAssetType.Silver;
                    returnAmount = Mathf.FloorToInt(needAmount * 100);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "icon_silver";
                }
                break;
            case eStoreItemID.GoldToSilver4:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 10000;
                    returnAsset = eAssetType.Silver;
                    returnAmount = Mathf.FloorToInt(needAmount * 100);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "icon_silver";
                }
                break;
            case eStoreItemID.GoldToSilver5:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.GoldShop;
                    needAsset = eAssetType.Gold;
                    needAmount = 100000;
                    returnAsset = eAssetType.Silver;
                    returnAmount = Mathf.FloorToInt(needAmount * 100);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "icon_silver";
                }
                break;
            #endregion

            #region 명예 상점
            case eStoreItemID.StageJump100B:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    // Honor shop entries are priced in HonorPoint. Apart from the two blessing
                    // jewel entries, the limited ones here are the ticket entries, at five
                    // purchases each.
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 50;
                    returnAmount = 100;
                    returnAsset = eAssetType.StageJump;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "stagejump";
                }
                break;
            case eStoreItemID.HonorSpeed3x1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 100;
                    // Gives 1 * 60 * 60 = 3600 seconds of 3x speed.
                    returnAmount = 1 * 60 * 60;
                    returnAsset = eAssetType.Speed3X;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "speed2x_icon";
                }
                break;
            case eStoreItemID.HonorResetTicket:              
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAmount = 1;
                    returnAsset = eAssetType.ResetTicket;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "reset_ticket";
                }
                break;
            case eStoreItemID.BlessingJewel:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 100;
                    returnAsset = eAssetType.Item;
                    returnAmount = 10;
                    // Limited to ten purchases. CanPurchase compares purchaseCount with this
                    // value.
                    maxPurchaseCount = 10;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_blessing_jewel";

                    // Describes the reward as an item (BlessingJewel, quality A, amount 10)
                    // instead of a currency. GetReturnAssetInfo hands it out, and GetToolTip reads
                    // reunturnItem.
                    returnAssetInfo = new AssetInfoClass();
                    returnAssetInfo.assetType = returnAsset;
                    returnAssetInfo.itemID = eItemID.BlessingJewel;
                    returnAssetInfo.amount = returnAmount;
                    returnAssetInfo.itemQuility = eItemQuality.A;
                    reunturnItem = Singleton<ItemData>.Instance.GetItem(returnAssetInfo.itemID);
                }
                break;
            case eStoreItemID.IncreaseMaxCountForDungeonTicket:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAsset = eAssetType.DungeonTicket;
                    returnAmount = 1;
                    // Each purchase raises the stored maximum dungeon ticket count by one in
                    // DoPurchase, up to five purchases.
                    maxPurchaseCount = 5;
                }
                break;
            case eStoreItemID.IncreaseMaxCountForPvPTicket:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAsset = eAssetType.PvPTicket;
                    returnAmount = 1;
                    // Same as the dungeon entry, but raises the PvP ticket maximum.
                    maxPurchaseCount = 5;
                }
                break;
            case eStoreItemID.RandomJewel2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;

                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_jewel";
                }
                break;
            case eStoreItemID.RandomRuneAS1:   
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_rune";
                }
                break;
            case eStoreItemID.RandomWeaponAS1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 300;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_weapon";
                }
                break;
            case eStoreItemID.RandomArmorAS1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 100;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_armor";
                }
                break;
            case eStoreItemID.RandomAccessoryAS1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.HonorShop;
                    needAsset = eAssetType.HonorPoint;
                    needAmount = 200;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_acessory";
                }
                break;
            #endregion

            #region 영구 상점
            case eStoreItemID.PaidSpeed2X:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    // Jewel shop entries are priced in Jewel. None of them sets a cooldown.
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 1500;
                    returnAsset = eAssetType.Speed;
                    // 3 * 24 * 60 * 60 = 259200 seconds, which GetItemTitle shows as 3 days.
                    returnAmount = 3 * 24 * 60 * 60;
                    maxPurchaseCount = 0;
                }
                break;
            case eStoreItemID.JewelResetTicket:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 500;
                    returnAmount = 1;
                    returnAsset = eAssetType.ResetTicket;
                    maxPurchaseCount = 0;

                    atlas = eAtlasType.UIIcon;
                    sprite = "reset_ticket";
                }
                break;
            case eStoreItemID.RandomJewel3:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 1000;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_jewel";
                }
                break;
            case eStoreItemID.RandomRuneAS2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 1000;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_rune";
                }
                break;
            case eStoreItemID.RandomWeaponAS2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 1200;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_weapon";
                }
                break;
            case eStoreItemID.RandomArmorAS2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 700;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_armor";
                }
                break;
            case eStoreItemID.RandomAccessoryAS2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 800;
                    returnAsset = eAssetType.RandomBox;
                    returnAmount = 1;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "chest_random_acessory";
                }
                break;   
            case eStoreItemID.JewelToGold1:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 10;
                    returnAsset = eAssetType.Gold;
                    // Each jewel buys 500 gold. 10 jewels give 5000, and JewelToGold4's 10000
                    // jewels give 5,000,000.
                    returnAmount = Mathf.FloorToInt(needAmount * 500);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gold_2";
                }
                break;
            case eStoreItemID.JewelToGold2:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 100;
                    returnAsset = eAssetType.Gold;
                    returnAmount = Mathf.FloorToInt(needAmount * 500);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gold_3";
                }
                break;
            case eStoreItemID.JewelToGold3:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 1000;
                    returnAsset = eAssetType.Gold;
                    returnAmount = Mathf.FloorToInt(needAmount * 500);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gold_4";
                }
                break;
            case eStoreItemID.JewelToGold4:
                {
                    realStoreItemID = eRealStoreItemID.None;
                    storeType = eStoreType.JewelShop;
                    needAsset = eAssetType.Jewel;
                    needAmount = 10000;
                    returnAsset = eAssetType.Gold;
                    returnAmount = Mathf.FloorToInt(needAmount * 500);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gold_5";
                }
                break;
            #endregion

            #region 캐쉬 상점
            // Each cash entry assigns a default needAmount and then a per-language override.
            // Languages without a case keep the default. GetPrice and GetNeedAmount read the
            // result.
            case eStoreItemID.LiteDailyJewelPackage:
                {
                    realStoreItemID = eRealStoreItemID.LiteDailyJewelPackage;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Package;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_everyday200";
                    needAmount = 4.99f;
                    // The switch runs after the default is assigned, so its value wins. Unlisted
                    // languages keep 4.99.
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 4800; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 10.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 510; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 30; break;
                    }
                }
                break;
            case eStoreItemID.DailyJewelPackage:
                {
                    realStoreItemID = eRealStoreItemID.DailyJewelPackage;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Package;
                    returnAmount = 1;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_everyday200";
                    needAmount = 8.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 9800; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 22.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 1020; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 60; break;
                    }                    
                }
                break;
            case eStoreItemID.StarterPackage1:
                {
                    realStoreItemID = eRealStoreItemID.StarterPackage1;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Package;
                    returnAmount = 1;
                    // A one-time purchase: CanPurchase fails once purchaseCount reaches 1.
                    maxPurchaseCount = 1;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "beginner_package_a";
                    needAmount = 8.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 9800; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 25.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 1020; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 60; break;
                    }
                }
                break;
            case eStoreItemID.StarterPackage2:
                {
                    realStoreItemID = eRealStoreItemID.StarterPackage2;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Package;
                    returnAmount = 1;
                    maxPurchaseCount = 1;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "beginner_package_b";
                    needAmount = 39.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 43000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 100; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 4340; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 278; break;
                    }
                }
                break;
            case eStoreItemID.BlessingJewelPackage:
                {
                    realStoreItemID = eRealStoreItemID.BlessingJewelPackage;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Item;
                    returnAmount = 150;
                    maxPurchaseCount = 10;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "blessing_jewel_package";

                    // Uses the same item description as the honor-shop BlessingJewel case, but
                    // with 150 jewels per purchase.
                    returnAssetInfo = new AssetInfoClass();
                    returnAssetInfo.assetType = returnAsset;
                    returnAssetInfo.itemID = eItemID.BlessingJewel;
                    returnAssetInfo.amount = returnAmount;
                    returnAssetInfo.itemQuility = eItemQuality.A;
                    reunturnItem = Singleton<ItemData>.Instance.GetItem(returnAssetInfo.itemID);
                    needAmount = 29.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 32000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 30; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 3260; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 223; break;
                    }
                }
                break;  
            case eStoreItemID.Speed3x1:
                {
                    realStoreItemID = eRealStoreItemID.Speed1;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Speed3X;
                    // 2 * 24 * 3600 = 172800 seconds. This entry has no Portuguese case, so that
                    // language keeps 4.49.
                    returnAmount = 2 * 24 * 3600;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "speed2x_icon";
                    needAmount = 4.49f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 4800; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 600; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 30; break;
                    }
                }
                break;
            case eStoreItemID.Speed3x2:
                {
                    realStoreItemID = eRealStoreItemID.Speed2;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Speed3X;
                    // 28 * 24 * 3600 = 2419200 seconds, which GetItemTitle shows as 28 days.
                    returnAmount = 28 * 24 * 3600;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.UIIcon;
                    sprite = "speed2x_icon";
                    needAmount = 25.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 28000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 28.5f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 3100; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 168; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel1:
                {
                    realStoreItemID = eRealStoreItemID.Jewel1;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 100;
                    // The bonus is fixed for CashToJewel1 to 3 (20, 80 and 200). For CashToJewel4
                    // to 6 it grows with totalPurchaseCount.
                    bonus = 20;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_1";
                    needAmount = 0.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 1000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 2.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 100; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 8; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel2:
                {
                    realStoreItemID = eRealStoreItemID.Jewel2;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 500;
                    bonus = 80;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_2";
                    needAmount = 4.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 4800; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 12.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 500; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 30; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel3:
                {
                    realStoreItemID = eRealStoreItemID.Jewel3;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 1000;
                    bonus = 200;
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_3";
                    needAmount = 8.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 9800; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 20.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 1020; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 60; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel4:
                {
                    realStoreItemID = eRealStoreItemID.Jewel4;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 3000;
                    // The extra is round(400 * n / 3) for n lifetime purchases, clamped to 0..6000
                    // (returnAmount * 2). Two purchases give round(266.67) = 267, so bonus = 1067.
                    // From 45 purchases on, the extra hits 6000 and bonus = 6800.
                    bonus = 800 + Mathf.Clamp(Mathf.RoundToInt(400 * totalPurchaseCount / 3f), 0, returnAmount * 2);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_4";
                    needAmount = 26.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 29000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 60.99f; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 3020; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 178; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel5:
                {
                    realStoreItemID = eRealStoreItemID.Jewel5;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 5000;
                    // The extra is round(1000 * n / 2), capped at 10000. One purchase gives 500
                    // and bonus = 2200; three give 1500 and bonus = 3200. The cap applies from 20
                    // purchases on.
                    bonus = 1700 + Mathf.Clamp(Mathf.RoundToInt(1000 * totalPurchaseCount / 2f), 0, returnAmount * 2);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_5";
                    bonus3xSpeedDay = 7;
                    needAmount = 44.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 48000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 110; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 5000; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 283; break;
                    }
                }
                break;
            case eStoreItemID.CashToJewel6:
                {
                    realStoreItemID = eRealStoreItemID.Jewel6;
                    storeType = eStoreType.CashShop;
                    needAsset = eAssetType.Cash;
                    returnAsset = eAssetType.Jewel;
                    returnAmount = 10000;
                    // The extra is round(2000 * n / 1.5), capped at 30000 (returnAmount * 3).
                    // Three purchases give 4000 and bonus = 9000. At 23 purchases the raw value,
                    // 30667, exceeds the cap.
                    bonus = 5000 + Mathf.Clamp(Mathf.RoundToInt(2000 * totalPurchaseCount / 1.5f), 0, returnAmount * 3);
                    maxPurchaseCount = 0;
                    atlas = eAtlasType.ShopIcon;
                    sprite = "shop_gem_6";
                    bonus3xSpeedDay = 14;
                    needAmount = 89.99f;
                    switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
                    {
                        case eSupportLanguage.Korean:
                            needAmount = 96000; break;
                        case eSupportLanguage.Portuguese:
                            needAmount = 200; break;
                        case eSupportLanguage.Japanese:
                            needAmount = 10000; break;
                        case eSupportLanguage.ChineseSimplified:
                            needAmount = 588; break;
                    }
                }
                break;
            #endregion
        }
    }

    /// <summary>
    /// True for every FreeShop entry, and for AdvertisementSpeed3X by id.
    /// </summary>
    public bool IsFree()
    {
        if (storeType == eStoreType.FreeShop || GetStoreItemID() == eStoreItemID.AdvertisementSpeed3X)
            return true;
        return false;
    }

    /// <summary>
    /// With maxPurchaseCount 5, a purchaseCount of 4 returns true and 5 returns false. A limit of 0
    /// always returns true.
    /// </summary>
    public bool CanPurchase()
    {
        if (maxPurchaseCount == 0)
            return true;

        if (purchaseCount < maxPurchaseCount)
            return true;

        return false;
    }

    /// <summary>
    /// Records one purchase. Both counters rise before UpdateInfo, so recomputed bonuses already
    /// count this purchase. Ticket entries raise the matching stored maximum. Package entries
    /// extend a subscription and notify the server, whose answer comes back through OnResult.
    /// </summary>
    public void DoPurchase()
    {
        // purchaseEventDate is stamped on the first purchase only for cash entries whose
        // returnAsset is None. All other entries skip the stamp.
        if (storeType == eStoreType.CashShop)
        {
            if (returnAsset == eAssetType.None)
            {
                if (purchaseCount == 0)
                {
                    purchaseEventDate = Util.Now();
                }
            }
        }
        purchaseCount++;
        totalPurchaseCount++;
        UpdateInfo();
        if (returnAsset == eAssetType.PvPTicket)
        {
            Singleton<DataManager>.Instance.userData.userSaveData.maxPvPTicketCount++;
        }
        else if (returnAsset == eAssetType.DungeonTicket)
        {
            Singleton<DataManager>.Instance.userData.userSaveData.maxDungeonTicketCount++;
        }
        else if (returnAsset == eAssetType.Package)
        {
            // The value 0 identifies DailyJewelPackage to the server, and 1 the lite package.
            // Other Package entries, such as the starter packages, also send 0 and leave both
            // finish times alone.
            int packageType = 0;

            if (GetStoreItemID() == eStoreItemID.DailyJewelPackage)
            {
                if (Singleton<DataManager>.Instance.userData.userSaveData.dailyJewelPackageFinishTime == string.Empty)
                {                    
                    // With no finish time yet, the subscription ends 60*60*24*30 = 2592000 seconds
                    // (30 days) from now. Otherwise 30 days are added to the stored finish time,
                    // so two purchases stack to 60 days.
                    Singleton<DataManager>.Instance.userData.userSaveData.dailyJewelPackageFinishTime = Util.GetAddTime(60*60*24*30);
                }
                else
                {
                    Singleton<DataManager>.Instance.userData.userSaveData.dailyJewelPackageFinishTime = Util.GetAddTime(Singleton<DataManager>.Instance.userData.userSaveData.dailyJewelPackageFinishTime, 60 * 60 * 24 * 30);
                }
            }
            else if (GetStoreItemID() == eStoreItemID.LiteDailyJewelPackage)
            {
                packageType = 1;
                // Same stacking rule, applied to the lite package's own finish time.
                if (Singleton<DataManager>.Instance.userData.userSaveData.liteDailyJewelPackageFinishTime == string.Empty)
                {
                    Singleton<DataManager>.Instance.userData.userSaveData.liteDailyJewelPackageFinishTime = Util.GetAddTime(60 * 60 * 24 * 30);
                }
                else
                {
                    Singleton<DataManager>.Instance.userData.userSaveData.liteDailyJewelPackageFinishTime = Util.GetAddTime(Singleton<DataManager>.Instance.userData.userSaveData.liteDailyJewelPackageFinishTime, 60 * 60 * 24 * 30);
                }
            }
            RequestSetSendDailyPackage request = new RequestSetSendDailyPackage();
            request.userID = Singleton<DataManager>.Instance.GetUserID();
            request.packageType = packageType;
            // The reply reaches OnResult on this instance, because the instance passes itself as
            // the iWWWResult.
            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SetSendDailyPackage, request.ToJson());
        }
    }

    /// <summary>
    /// Stamps useTime, which starts the cooldown that CanUse and GetRemainTime measure, then
    /// applies the speed reward through BuffManager. Speed passes false as the third argument and
    /// Speed3X passes true. Entries with other reward assets only get the time stamp.
    /// </summary>
    public void DoUse()
    {
        useTime = Util.Now();
        if (returnAsset == eAssetType.Speed)
        {
            SingletonMono_Destroyable<BuffManager>.Instance.AddBuff(eBuffMenuType.Speed, returnAmount, false);
        }
        else if (returnAsset == eAssetType.Speed3X)
        {
            SingletonMono_Destroyable<BuffManager>.Instance.AddBuff(eBuffMenuType.Speed, returnAmount,true);
            // A second AddBuff of the same amount is issued when the save data still reports 0
            // remaining 3x seconds after the first call.
            if(Singleton<DataManager>.Instance.userData.userSaveData.GetRemainSecFor3xSpeed() == 0)
            {
                SingletonMono_Destroyable<BuffManager>.Instance.AddBuff(eBuffMenuType.Speed, returnAmount, true);
            }
        }
    }

    /// <summary>
    /// An entry that was never used can always be used. Otherwise remainSec is delayTime minus the
    /// seconds since useTime. FreeCoin (1800) used 1000 s ago leaves 800, so the method returns
    /// false. Only a negative remainder unlocks the entry, so an elapsed time equal to delayTime
    /// still returns false.
    /// </summary>
    public bool CanUse()
    {
        if (useTime == string.Empty)
            return true;

        long remainSec = delayTime - Util.GetDiffSec(Util.Now(), useTime);

        if (remainSec < 0)
            return true;

        return false;
    }

    /// <summary>
    /// Builds "&lt;asset&gt; &lt;amount&gt;&lt;unit&gt;+&lt;bonus&gt;&lt;unit&gt;", reusing index
    /// {2} for both units. It uses the raw returnAmount and bonus, without the event doubling that
    /// GetAmount applies.
    /// </summary>
    public string GetCashJewelItemTitle()
    {
        return string.Format("{0} {1}{2}+{3}{2}", Util.GetAssetString(returnAsset), returnAmount.ToNumberFormat(), Util.GetAssetAmountString(returnAsset), bonus.ToNumberFormat());
    }

    /// <summary>
    /// Chooses a localized title by reward kind. Speed rewards show a fixed duration for named
    /// entries and minutes for the rest. Random boxes, tickets, packages, items and currencies each
    /// have their own format. Any combination without a matching branch falls through to
    /// string.Empty.
    /// </summary>
    public string GetItemTitle(bool justTitle = true)
    {
        if (returnAsset == eAssetType.Speed || returnAsset == eAssetType.Speed3X)
        {
            if (storeType == eStoreType.CashShop)
            {
                if (storeItemID == eStoreItemID.Speed3x1)
                {
                    // The 2 and 28 days here match the 2 * 24 * 3600 and 28 * 24 * 3600 second
                    // rewards in UpdateInfo.
                    return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), 2, Locale.Text("일"));
                }
                else if (storeItemID == eStoreItemID.Speed3x2)
                {
                    return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), 28, Locale.Text("일"));
                }
            }
            else
            {
                if (storeItemID == eStoreItemID.HonorSpeed3x1)
                {
                    return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), 12, Locale.Text("시간"));
                }
                else if (storeItemID == eStoreItemID.PaidSpeed2X)
                {
                    // Three days, matching PaidSpeed2X's 259200 seconds.
                    return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), 3, Locale.Text("일"));
                }
                else
                {
                    // Minutes come from integer division of seconds: FreeSpeed2X's 1200 gives 20,
                    // and AdvertisementSpeed3X with 1500 gives 25.
                    return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), returnAmount / 60, Locale.Text("분"));
                }
            }
        }
        else
        {
            if (storeItemID == eStoreItemID.StarterPackage1)
            {
                return Locale.Text("초보자 패키지 A");
            }
            else if (storeItemID == eStoreItemID.StarterPackage2)
            {
                return Locale.Text("초보자 패키지 B");
            }
            else if (returnAsset == eAssetType.RandomBox)
            {
                // Box ids with a RandomBox reward but no case here leave the switch and end at
                // string.Empty.
                switch (storeItemID)
                {
                    #region 랜덤 상자
                    case eStoreItemID.RandomJewel1:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("보석 A 등급"));
                        }
                    case eStoreItemID.RandomJewel2:
                    case eStoreItemID.RandomJewel3:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("보석 A~S 등급"));
                        }
                    case eStoreItemID.RandomRuneB:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("룬 B 등급"));
                        }
                    case eStoreItemID.RandomWeaponB:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("무기 B 등급"));
                        }
                    case eStoreItemID.RandomArmorB:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("방어구 B 등급"));
                        }
                    case eStoreItemID.RandomAccessoryB:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("장신구 B 등급"));
                        }
                    case eStoreItemID.RandomRuneAS1:
                    case eStoreItemID.RandomRuneAS2:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("룬 A~S 등급"));
                        }
                    case eStoreItemID.RandomWeaponAS1:
                    case eStoreItemID.RandomWeaponAS2:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("무기 A~S 등급"));
                        }
                    case eStoreItemID.RandomArmorAS1:
                    case eStoreItemID.RandomArmorAS2:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("방어구 A~S 등급"));
                        }
                    case eStoreItemID.RandomAccessoryAS1:
                    case eStoreItemID.RandomAccessoryAS2:
                        {
                            return string.Format("{0}: {1}", Locale.Text("랜덤 상자"), Locale.Text("장신구 A~S 등급"));
                        }
                        #endregion
                }
            }
            else if (returnAsset == eAssetType.DungeonTicket)
            {
                // Shows the current maximum and the value after one more purchase, for example
                // 5->6. The numbers are read from save data on every call, so they stay in step
                // with DoPurchase.
                return string.Format("{0}\r\n{1} {2}->{3}", Util.GetAssetString(returnAsset), Locale.Text("최대 보유량 증가"), Singleton<DataManager>.Instance.userData.userSaveData.maxDungeonTicketCount, (int) (Singleton<DataManager>.Instance.userData.userSaveData.maxDungeonTicketCount) + 1);
            }
            else if (returnAsset == eAssetType.PvPTicket)
            {
                return string.Format("{0}\r\n{1} {2}->{3}", Util.GetAssetString(returnAsset), Locale.Text("최대 보유량 증가"), Singleton<DataManager>.Instance.userData.userSaveData.maxPvPTicketCount, (int)(Singleton<DataManager>.Instance.userData.userSaveData.maxPvPTicketCount) + 1);
            }
            else if (returnAsset == eAssetType.Package)
            {
                if (justTitle == false)
                {
                    if (GetStoreItemID() == eStoreItemID.DailyJewelPackage)
                    {
                        if (Singleton<DataManager>.Instance.userData.userSaveData.IsSubscriptionDailyJewel())
                        {
                            string str = Locale.Text("30일간 매일 보석 패키지 B");
                            return str;
                        }
                    }
                    else
                    {
                        if (Singleton<DataManager>.Instance.userData.userSaveData.IsSubscriptionLiteDailyJewel())
                        {
                            string str = Locale.Text("30일간 매일 보석 패키지 A");
                            return str;
                        }
                    }
                }

                // DailyJewelPackage gets the B title. Every other Package entry that reaches this
                // point, including any id other than the two daily packages, gets the A title.
                if (GetStoreItemID() == eStoreItemID.DailyJewelPackage)
                {
                    return Locale.Text("30일간 매일 보석 패키지 B");
                }
                else
                {
                    return Locale.Text("30일간 매일 보석 패키지 A");
                }
            }
            else if (returnAsset == eAssetType.Item)
            {
                // The name lookup serves both blessing jewel entries. Any other Item entry falls
                // through to string.Empty.
                ItemInfo item = Singleton<ItemData>.Instance.GetItem(eItemID.BlessingJewel);
                if (storeItemID == eStoreItemID.BlessingJewel || storeItemID == eStoreItemID.BlessingJewelPackage)
                    return string.Format("{0} {1}{2}", item.GetItemName(), returnAmount.ToNumberFormat(), Util.GetAssetAmountString(returnAsset));
            }
            else
            {
                // Both stage-jump entries show "+100" followed by the localized label, because
                // each has a returnAmount of 100.
                if (storeItemID == eStoreItemID.StageJump100A || storeItemID == eStoreItemID.StageJump100B)
                    return string.Format("+{0} {1}", returnAmount, Locale.Text("스테이지 점프"));
                else if (storeItemID == eStoreItemID.HonorResetTicket || storeItemID == eStoreItemID.JewelResetTicket)
                    return string.Format("{0} {1}{2}", Util.GetAssetString(eAssetType.ResetTicket), returnAmount, Util.GetAssetAmountString(eAssetType.ResetTicket));
                else
                {
                    // Other currency rewards show only the total when bonus is 0. Otherwise they
                    // show the base from GetReturnAmount(false) plus GetBonusAmount. For
                    // CashToJewel2 on an odd purchase count, that is 1000 + 160.
                    if (bonus == 0)
                    {
                        return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), GetReturnAmount().ToNumberFormat(), Util.GetAssetAmountString(returnAsset));
                    }
                    else
                    {
                        return string.Format("{0} {1}{2}+{3}{2}", Util.GetAssetString(returnAsset), GetReturnAmount(false).ToNumberFormat(), Util.GetAssetAmountString(returnAsset), GetBonusAmount().ToNumberFormat());
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The base reward times the event factor. CashToJewel3 gives 1000 on an even
    /// totalPurchaseCount and 2000 on an odd one.
    /// </summary>
    public int GetAmount()
    {
        return returnAmount * GetEventFactor();
    }

    /// <summary>
    /// The bonus gets the same doubling: CashToJewel3 shows 200 or 400.
    /// </summary>
    public int GetBonusAmount()
    {
        return bonus * GetEventFactor();
    }

    public string GetDailyPackageARemainTime()
    {
        // Pairs a localized label with the lite package's remaining time, as formatted by the save
        // data.
        return string.Format("{0}: {1}", Locale.Text("남은 시간"), Singleton<DataManager>.Instance.userData.userSaveData.GetRemainTimeForLiteDailyJewel());
    }

    public string GetDailyPackageBRemainTime()
    {
        // Same as the lite version, for DailyJewelPackage.
        return string.Format("{0}: {1}", Locale.Text("남은 시간"), Singleton<DataManager>.Instance.userData.userSaveData.GetRemainTimeForDailyJewel());
    }

    public string GetDesc1()
    {
        if (storeItemID == eStoreItemID.DailyJewelPackage)
        {
            // The daily amounts listed here (400 jewels and 20 honor points, or 200 and 10 for the
            // lite package) are the same ones OnResult puts in the reward mail.
            return string.Format("{0}+{1} {2}{3}", string.Format(Locale.Text("30일간 매일 보석 {0}개"), 400), Util.GetAssetString(eAssetType.HonorPoint), 20, Util.GetAssetAmountString(eAssetType.HonorPoint));
        }
        else if (storeItemID == eStoreItemID.LiteDailyJewelPackage)
        {
            return string.Format("{0}+{1} {2}{3}", string.Format(Locale.Text("30일간 매일 보석 {0}개"), 200), Util.GetAssetString(eAssetType.HonorPoint), 10, Util.GetAssetAmountString(eAssetType.HonorPoint));
        }
        else if (storeItemID == eStoreItemID.CashToJewel5)
        {
            // Index {7}, the localized label, is printed first. It is followed by the jewel
            // amounts with the event factor applied and the bonus days of 3x speed.
            return string.Format("{7}: {0} {1}{2}+{3}{2}+{4} {5}{6}", Util.GetAssetString(returnAsset), GetAmount().ToNumberFormat(), Util.GetAssetAmountString(returnAsset), GetBonusAmount().ToNumberFormat(), Util.GetAssetString(eAssetType.Speed3X), GetBonus3XSpeedDay(), Locale.Text("일"), Locale.Text("구매 시 지급"));
        }
        else if (storeItemID == eStoreItemID.CashToJewel6)
        {
            return string.Format("{7}: {0} {1}{2}+{3}{2}+{4} {5}{6}", Util.GetAssetString(returnAsset), GetAmount().ToNumberFormat(), Util.GetAssetAmountString(returnAsset), GetBonusAmount().ToNumberFormat(), Util.GetAssetString(eAssetType.Speed3X), GetBonus3XSpeedDay(), Locale.Text("일"), Locale.Text("구매 시 지급"));
        }
        else if (storeItemID == eStoreItemID.CashToJewel1 || storeItemID == eStoreItemID.CashToJewel2 || storeItemID == eStoreItemID.CashToJewel3 || storeItemID == eStoreItemID.CashToJewel4)
        {
            return string.Format("{4}: {0} {1}{2}+{3}{2}", Util.GetAssetString(returnAsset), GetAmount().ToNumberFormat(), Util.GetAssetAmountString(returnAsset), GetBonusAmount().ToNumberFormat(),  Locale.Text("구매 시 지급"));
        }
        else if (storeItemID == eStoreItemID.StarterPackage1)
        {
            // The starter package text hard-codes 2000 jewels (8000 for package B) plus a
            // localized weapon label.
            return string.Format("{2}: {0}+{1}", string.Format("{0} {1}{2}", Util.GetAssetString(eAssetType.Jewel), 2000, Util.GetAssetAmountString(eAssetType.Jewel)), Locale.Text("A급 무기 3종"), Locale.Text("구매 시 지급"));
        }
        else if (storeItemID == eStoreItemID.StarterPackage2)
        {
            return string.Format("{2}: {0}+{1}", string.Format("{0} {1}{2}", Util.GetAssetString(eAssetType.Jewel), 8000, Util.GetAssetAmountString(eAssetType.Jewel)), Locale.Text("S급 무기 3종"), Locale.Text("구매 시 지급"));
        }
        else if (storeItemID == eStoreItemID.BlessingJewelPackage)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(eItemID.BlessingJewel);
            // BlessingJewelPackage reuses the BlessingJewel item's tooltip as its description.
            return string.Format("{0}", item.tooltip);
        }
        else if (storeItemID == eStoreItemID.Speed3x2)
        {
            // Only Speed3x2 gets this note. Speed3x1 returns string.Empty.
            return string.Format("* {0}", Locale.Text("게임을 실행하지 않아도 시간이 소모 됩니다."));
        }
        return string.Empty;
    }

    bool CanApplyEvent()
    {
        // An odd lifetime purchase count turns doubling on. After one purchase the next is shown
        // doubled; after two it is not. Because DoPurchase increments first, the values shown
        // before a purchase follow the parity of purchases already made.
        return totalPurchaseCount % 2 == 1;
    }

    public int GetEventFactor()
    {
        // GetAmount and GetBonusAmount multiply by this factor.
        if (CanApplyEvent())
            return 2;
        return 1;
    }

    public string GetDesc2()
    {
        // Both daily packages share the same note, since DoPurchase extends their existing finish
        // time.
        if (storeItemID == eStoreItemID.DailyJewelPackage || storeItemID == eStoreItemID.LiteDailyJewelPackage)
        {
            return string.Format("* {0}", Locale.Text("중복 구매 시 기간 연장"));
        }
        else if (
            storeItemID == eStoreItemID.CashToJewel1 ||
            storeItemID == eStoreItemID.CashToJewel2 ||
            storeItemID == eStoreItemID.CashToJewel3 ||
            storeItemID == eStoreItemID.CashToJewel4 ||
            storeItemID == eStoreItemID.CashToJewel5 ||
            storeItemID == eStoreItemID.CashToJewel6)
        {
            // The localized sentence follows CanApplyEvent, so it flips with each purchase.
            if (CanApplyEvent())
                return Locale.Text("이번 구매 시 2+1 혜택이 적용 됩니다.");
            else
                return Locale.Text("2번 구매 시 2+1 혜택이 적용 됩니다.");
        }
        else if (storeItemID == eStoreItemID.StarterPackage1)
        {
            // Each weapon gets quality A and a SetData call before its BBCode name is read, so the
            // names reflect that quality.
            ItemInfo assasin = Singleton<ItemData>.Instance.GetItem(eItemID.AssassinSword);
            assasin.itemQuality = eItemQuality.A;
            assasin.SetData();

            ItemInfo bow = Singleton<ItemData>.Instance.GetItem(eItemID.Bow);
            bow.itemQuality = eItemQuality.A;
            bow.SetData();

            ItemInfo staff = Singleton<ItemData>.Instance.GetItem(eItemID.Staff);
            staff.itemQuality = eItemQuality.A;
            staff.SetData();

            return string.Format("{0}, {1}, {2}", assasin.GetItemNameBBCode(), bow.GetItemNameBBCode(), staff.GetItemNameBBCode());
        }
        else if (storeItemID == eStoreItemID.StarterPackage2)
        {
            // Same sequence as package A, but with quality S.
            ItemInfo assasin = Singleton<ItemData>.Instance.GetItem(eItemID.AssassinSword);
            assasin.itemQuality = eItemQuality.S;
            assasin.SetData();

            ItemInfo bow = Singleton<ItemData>.Instance.GetItem(eItemID.Bow);
            bow.itemQuality = eItemQuality.S;
            bow.SetData();

            ItemInfo staff = Singleton<ItemData>.Instance.GetItem(eItemID.Staff);
            staff.itemQuality = eItemQuality.S;
            staff.SetData();

            return string.Format("{0}, {1}, {2}", assasin.GetItemNameBBCode(), bow.GetItemNameBBCode(), staff.GetItemNameBBCode());
        }
        return string.Empty;
    }

    public UIAtlas GetAtlasForReturn()
    {
        // The enum default means UpdateInfo chose no atlas, so the atlas for the reward asset type
        // is used.
        if (atlas == default(eAtlasType))
            return Util.GetAssetAtlas(returnAsset);
        return Util.GetAtlas(atlas);
    }

    public string GetSpriteForReturn()
    {
        // An empty sprite falls back to the one Util returns for returnAsset. For example,
        // PaidSpeed2X sets none and gets the sprite for eAssetType.Speed.
        if (sprite == string.Empty)
            return Util.GetAssetSprite(returnAsset);
        return sprite;
    }

    public UIAtlas GetAtlasForNeed()
    {
        // The price icon always comes from needAsset, never from the atlas or sprite fields.
        return Util.GetAssetAtlas(needAsset);
    }

    public string GetSpriteForNeed()
    {
        return Util.GetAssetSprite(needAsset);
    }

    public eAssetType GetNeedAsset()
    {
        return needAsset;
    }

    public eAssetType GetReturnAsset()
    {
        return returnAsset;
    }

    public AssetInfoClass GetReturnAssetInfo()
    {
        return returnAssetInfo;
    }

    public float GetNeedAmount()
    {
        return needAmount;
    }

    public string GetPrice()
    {
        eSupportLanguage current = Singleton<Locale>.Instance.GetCurrentSupportLanguage();

        // Portuguese puts the unit first and forces two decimals, so 10.99 becomes "<unit> 10.99".
        // Other languages put the ToNumberFormat amount before the unit.
        if (current == eSupportLanguage.Portuguese)
            return string.Format("{0} {1:0.00}", Util.GetPriceUnit(), needAmount);

        return string.Format("{0}{1}", needAmount.ToNumberFormat(), Util.GetPriceUnit());
    }

    public int GetReturnAmount(bool applyBonus = true)
    {
        // CashToJewel amounts go through the event factor. CashToJewel1 gives 120 on even counts
        // and 240 on odd ones, or 100 and 200 with applyBonus false.
        if (storeItemID == eStoreItemID.CashToJewel1 ||
            storeItemID == eStoreItemID.CashToJewel2 ||
            storeItemID == eStoreItemID.CashToJewel3 ||
            storeItemID == eStoreItemID.CashToJewel4 ||
            storeItemID == eStoreItemID.CashToJewel5 ||
            storeItemID == eStoreItemID.CashToJewel6)
        {
            if (applyBonus)
                return GetAmount() + GetBonusAmount();
            return GetAmount();
        }
        else
        {
            // Every other entry returns returnAmount + bonus and ignores applyBonus.
            return returnAmount + bonus;
        }
    }

    /// <summary>
    /// Returns a localized label while the entry is available, and the remaining cooldown
    /// otherwise. The label depends on the entry, on PURCHASED_VERSION, and on whether the highest
    /// cleared stage is at least 100.
    /// </summary>
    public string GetRemainTime()
    {
        if (storeItemID == eStoreItemID.FreeSpeed2X)
        {
            if (AppInfo.PURCHASED_VERSION == true)
            {
                if (useTime == string.Empty)
                    return Locale.Text("무료");
            }
            else
            {
                // In the non-purchased version, an unused FreeSpeed2X shows the same label as
                // AdvertisementSpeed3X once the highest cleared stage reaches 100.
                if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 100)
                {
                    if (useTime == string.Empty)
                        return Locale.Text("광고");
                }
                else
                {
                    if (useTime == string.Empty)
                        return Locale.Text("무료");
                }
            }
        }
        else if (storeItemID == eStoreItemID.FreeCoin)
        {
            if (useTime == string.Empty)
                return Locale.Text("무료");
        }
        else if (storeItemID == eStoreItemID.AdvertisementSpeed3X)
        {
            if (useTime == string.Empty)
                return Locale.Text("광고");
        }
        else
        {
            // For every other entry, an empty useTime is set to now, so this call itself starts
            // the cooldown. remainSec then equals delayTime.
            if (useTime == string.Empty)
                useTime = Util.Now();
        }

        // Uses the same formula as CanUse. FreeSpeed2X (1200 s) used 300 s ago leaves 900.
        long remainSec = delayTime - Util.GetDiffSec(Util.Now(), useTime);

        // Once the remainder is negative, the cooldown is over and a label is returned instead of
        // a time. The label choice repeats the stage-100 rule for FreeSpeed2X.
        if (remainSec < 0)
        {
            if (storeItemID == eStoreItemID.AdvertisementSpeed3X)
            {
                return Locale.Text("광고");
            }
            else
            {
                if (AppInfo.PURCHASED_VERSION == false)
                {
                    if (storeItemID == eStoreItemID.FreeSpeed2X)
                    {
                        if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 100)
                        {
                            return Locale.Text("광고");
                        }
                        else
                        {
                            return Locale.Text("무료");
                        }
                    }
                    else
                    {
                        return Locale.Text("무료");
                    }
                }
                else
                {
                    return Locale.Text("무료");
                }
            }
        }

        // Shows at most two units: days with hours, hours with minutes, minutes alone, or seconds
        // alone. Lower units are dropped, and a zero second unit is left out, so 1 day 0 hours
        // prints only the day.
        RemainTimeInfo info = Util.GetRemainTimeInfo(remainSec);

        if (info.day > 0)
        {
            if (info.hour > 0)
            {
                return string.Format("{0}{1} {2}{3}", info.day, Locale.Text("일"), info.hour, Locale.Text("시"));
            }
            else
            {
                return string.Format("{0}{1}", info.day, Locale.Text("일"));
            }
        }

        if (info.hour > 0)
        {
            if (info.min > 0)
            {
                return string.Format("{0}{1} {2}{3}", info.hour, Locale.Text("시"), info.min, Locale.Text("분"));
            }
            else
            {
                return string.Format("{0}{1}", info.hour, Locale.Text("시"));
            }
        }

        if (info.min > 0)
        {
            return string.Format("{0}{1}", info.min, Locale.Text("분"));
        }

        return string.Format("{0}{1}", info.sec, Locale.Text("초"));
    }

    public string GetToolTip()
    {
        // Item rewards use the short tooltip from reunturnItem, which UpdateInfo sets in both Item
        // cases. Everything else uses the default title.
        if (returnAsset == eAssetType.Item)
            return reunturnItem.shortTooltip;

        return GetItemTitle();
    }

    public eStoreType GetStoreType()
    {
        return storeType;
    }

    public eStoreItemID GetStoreItemID()
    {
        return storeItemID;
    }

    public eRealStoreItemID GetRealStoreItemID()
    {
        return realStoreItemID;
    }

    /// <summary>
    /// Handles only SetSendDailyPackage and ignores failures. On success with needToSendReward, it
    /// builds a mail holding the package's daily reward and hands it to AddMail.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.SetSendDailyPackage)
        {
            if (result == eServerResult.Success)
            {
                // The data for this API type is cast straight to SetSendDailyPackageInfo.
                SetSendDailyPackageInfo response = (SetSendDailyPackageInfo)data;

                if (response.needToSendReward == true)
                {
                    MailInfo _mailInfo = new MailInfo();
                    _mailInfo.title = Locale.Text("매일 보석 패키지");
                    _mailInfo.assetList = new System.Collections.Generic.List<AssetInfoClass>();

                    // DailyJewelPackage mails 400 jewels and 20 honor points. Any other entry gets
                    // 200 and 10.
                    if (GetStoreItemID() == eStoreItemID.DailyJewelPackage)
                    {
                        _mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Jewel, amount = 400 });
                        _mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.HonorPoint, amount = 20 });
                    }
                    else
                    {
                        _mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Jewel, amount = 200 });
                        _mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.HonorPoint, amount = 10 });
                    }
                    Singleton<DataManager>.Instance.userData.AddMail(_mailInfo, 7);
                }
            }
        }
    }

    public string GetDetail()
    {
        if (returnAsset == eAssetType.RandomBox)
        {
            switch (storeItemID)
            {
                case eStoreItemID.RandomRuneAS1:
                case eStoreItemID.RandomWeaponAS1:
                case eStoreItemID.RandomArmorAS1:
                case eStoreItemID.RandomAccessoryAS1:
                case eStoreItemID.RandomRuneAS2:
                case eStoreItemID.RandomWeaponAS2:
                case eStoreItemID.RandomArmorAS2:
                case eStoreItemID.RandomAccessoryAS2:
                case eStoreItemID.RandomJewel2:
                case eStoreItemID.RandomJewel3:
                    // {0} is filled once and printed on both grade lines. The percentages are
                    // fixed text.
                    return string.Format("A {0}: 70%\r\nS {0}: 30%\r\n\r\n", Locale.Text("등급 획득 확율"));
            }            
        }

        return detail;
    }

    public int GetRemainCanPurchaseCount()
    {
        // With maxPurchaseCount 10 and 3 purchases, this gives 7. Unlimited entries (0) yield zero
        // or a negative number, for example -3.
        return maxPurchaseCount - purchaseCount;
    }

    /// <summary>
    /// Clears purchaseEventDate and purchaseCount but not totalPurchaseCount, so event parity and
    /// the growing gem bonuses carry over. Non-cash entries return early. Among cash entries,
    /// BlessingJewelPackage always resets; the others reset only when returnAsset is None.
    /// </summary>
    public void ResetEvent()
    {
        if (storeType != eStoreType.CashShop)
            return;
        if (storeItemID != eStoreItemID.BlessingJewelPackage)
            if (returnAsset != eAssetType.None)
                return;

        purchaseEventDate = string.Empty;
        purchaseCount = 0;
    }

    public int GetBonus3XSpeedDay()
    {
        return bonus3xSpeedDay;
    }
}
