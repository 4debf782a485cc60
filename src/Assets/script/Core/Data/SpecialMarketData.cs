/*
 * Builds a daily special market. SpecialMarketData holds one SpecialMarketInfo for every
 * eSpecialMarketItemID, picks four of them to sell and hides the ones already bought. SetData must
 * run first: it loads the saved day and purchase list from JSON, calls CheckReset, then calls
 * MakeItemList. A purchase goes from SpecialMarketInfo.DoPurchased to its parent's RemoveSellItem,
 * which records the ID so later rebuilds leave it out until the day changes. Each
 * SpecialMarketInfo fills its price and reward in its constructor from a fixed table switched on
 * its ID, picks cash prices by the current language, and exposes them to the UI through getters.
 */
using System.Collections.Generic;

using JsonFx.Json;

using Sysanex;

public class SpecialMarketData : SpecialMarketDataClass
{
    #region Member Variables

    /// <summary>
    /// Set only at the end of SetData. It stays false when SetData got an empty string and no sell
    /// list was built.
    /// </summary>
    bool inited;
    /// <summary>
    /// Number of distinct offers MakeItemList gathers before purchased ones are filtered out, so
    /// the visible list can end up shorter.
    /// </summary>
    const int SELL_ITEM_COUNT = 4;

    /// <summary>
    /// Indexed by eSpecialMarketItemID value. The constructor adds entries in enum order, and
    /// MakeItemList relies on marketItemList[(int)id] being that ID's entry.
    /// </summary>
    List<SpecialMarketInfo> marketItemList = new List<SpecialMarketInfo>();
    /// <summary>
    /// Today's offers. It holds references to entries of marketItemList, not new instances, and it
    /// is the list GetMarketItemList hands out.
    /// </summary>
    List<SpecialMarketInfo> marketSellItemList = new List<SpecialMarketInfo>();
    #endregion

    #region Constructors

    /// <summary>
    /// Builds every SpecialMarketInfo up front, one per ID from 0 to Max - 1. Each gets this object
    /// as parent so its DoPurchased can reach RemoveSellItem.
    /// </summary>
    public SpecialMarketData()
    {
        for (int i = 0; i < (int)eSpecialMarketItemID.Max; i++)
        {
            marketItemList.Add(new SpecialMarketInfo(this, (eSpecialMarketItemID)i));
        }
    }

    #endregion

    #region Functions
    public void SetData(string data)
    {
        // An empty save leaves savedDay, the purchases and the sell list untouched, and inited
        // stays false.
        if (data == string.Empty)
            return;

        // Deserialized into the base class, so only its saved fields are read; the two values are
        // then copied onto this instance.
        SpecialMarketDataClass savedData = JsonReader.Deserialize<SpecialMarketDataClass>(data);
        this.savedDay = savedData.savedDay;
        this.purchasedItemList = savedData.purchasedItemList;

        // Runs before MakeItemList, so a save from another day first has its purchases cleared and
        // its offers rebuilt.
        CheckReset();

        MakeItemList();

        inited = true;
    }
    /// <summary>
    /// Fills marketSellItemList until it holds SELL_ITEM_COUNT distinct IDs, then drops any whose
    /// ID is in purchasedItemList. Entries already in the list are kept and count toward the four.
    /// </summary>
    void MakeItemList()
    {
        // Added into the first GetRandom argument so that each pass asks with a different value.
        int tryCount = 0;

        // Only ends once four distinct IDs are held, so eSpecialMarketItemID.Max must be at least
        // SELL_ITEM_COUNT.
        while (marketSellItemList.Count < SELL_ITEM_COUNT)
        {
            // The first argument is tryCount + savedDay * 10 + 30 + month * 1000. For example, the
            // first try on day 5 of month 3 gives 0 + 50 + 30 + 3000 = 3080, and the next try
            // gives 3081. The other two arguments bound the ID between 0 and Max - 1.
            eSpecialMarketItemID itemID = (eSpecialMarketItemID)Util.GetRandom(tryCount + savedDay * 10 + 30 + Util.GetNowMonth() * 1000, 0, (int)eSpecialMarketItemID.Max - 1);
            bool isNew = true;
            // Linear duplicate check. On a repeat nothing is added and only tryCount advances.
            for (int i = 0; i < marketSellItemList.Count; i++)
            {
                SpecialMarketInfo item = marketSellItemList[i];
                if (itemID == item.marketItemID)
                {
                    isNew = false;
                    break;
                }
            }
            if (isNew)
            {
                marketSellItemList.Add(marketItemList[(int)itemID]);
            }
            tryCount++;
        }

        // Walks backwards so that removing an entry does not shift the entries still to be
        // checked.
        for (int i = marketSellItemList.Count - 1; i >= 0; i--)
        {
            SpecialMarketInfo marketInfo = marketSellItemList[i];
            for (int j = 0; j < purchasedItemList.Count; j++)
            {
                // purchasedItemList stores IDs as ints, so the enum is cast for the comparison.
                if ((int)marketInfo.marketItemID == purchasedItemList[j])
                {
                    marketSellItemList.Remove(marketInfo);
                    break;
                }
            }
        }

    }
    /// <summary>
    /// Records the purchase before removing the offer. The ID then stays filtered out by
    /// MakeItemList until CheckReset clears the list on a new day.
    /// </summary>
    public void RemoveSellItem(SpecialMarketInfo marketItem)
    {
        purchasedItemList.Add((int)marketItem.marketItemID);

        marketSellItemList.Remove(marketItem);
    }
    /// <summary>
    /// Returns the live list, not a copy, so removals made through DoPurchased show up in it
    /// without fetching it again.
    /// </summary>
    public List<SpecialMarketInfo> GetMarketItemList()
    {
        return marketSellItemList;
    }
    /// <summary>
    /// Compares Util.GetNowDay() with savedDay. On a change it stores the new day, forgets all
    /// purchases and tops the sell list up through MakeItemList. On the same day it does nothing.
    /// </summary>
    public void CheckReset()
    {
        if (Util.GetNowDay() != savedDay)
        {
            savedDay = Util.GetNowDay();

            purchasedItemList.Clear();
            MakeItemList();
        }
    }
    #endregion
}

/// <summary>
/// One market entry: what it costs (needAsset, needAmount), what it gives (returnAsset,
/// returnAmount and, for items, returnItem), and an eRealStoreItemID that is set for the two Cash
/// entries.
/// </summary>
public class SpecialMarketInfo 
{
    #region Member Variables
    public eSpecialMarketItemID marketItemID;

    /// <summary>
    /// Set to None for every entry paid with Gold or Jewel; only the two Cash entries set another
    /// value.
    /// </summary>
    eRealStoreItemID realStoreItemID;

    eAssetType needAsset;
    /// <summary>
    /// A float because Cash prices carry cents, e.g. 29.99; Gold and Jewel prices are whole
    /// numbers.
    /// </summary>
    float needAmount;
    eAssetType returnAsset;

    /// <summary>
    /// Bundles the reward's asset type, amount, item ID and quality; it is filled at the end of
    /// SetItem.
    /// </summary>
    AssetInfoClass returnAssetInfo = new AssetInfoClass();
    /// <summary>
    /// Stays null unless returnAsset is Item. The getters read it only on that branch.
    /// </summary>
    ItemInfo returnItem;
    int returnAmount;

    string sprite = string.Empty;
    string detail;

    eAtlasType atlas;

    int delayTime;
    SpecialMarketData parent;
    #endregion

    #region Constructors
    /// <summary>
    /// Leaves every field at its default: there is no parent, SetItem is not called and returnItem
    /// stays null.
    /// </summary>
    public SpecialMarketInfo ()
	{}
	/// <summary>
	/// SetItem switches on marketItemID, so the ID is assigned before the call.
	/// </summary>
	public SpecialMarketInfo(SpecialMarketData parent, eSpecialMarketItemID marketItemID) 
    {
        this.parent = parent;
        this.marketItemID = marketItemID;
        SetItem();
    }

    /// <summary>
    /// Fills price and reward from a fixed per-ID table, then copies the reward into
    /// returnAssetInfo and, for item rewards, loads the ItemInfo. The Cash cases read the language
    /// when the entry is built, so a later language change does not reprice an entry that already
    /// exists.
    /// </summary>
    void SetItem()
    {
        switch (marketItemID)
        {
            case eSpecialMarketItemID.Sword1:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Sword;
                returnAssetInfo.itemQuility = eItemQuality.A;

                needAsset = eAssetType.Gold;
                needAmount = 30000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;
            case eSpecialMarketItemID.Staff1:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Staff;
                returnAssetInfo.itemQuility = eItemQuality.A;

                needAsset = eAssetType.Gold;
                needAmount = 30000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;
            case eSpecialMarketItemID.Bow1:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Bow;
                returnAssetInfo.itemQuility = eItemQuality.A;

                needAsset = eAssetType.Gold;
                needAmount = 30000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;

            case eSpecialMarketItemID.Sword2:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Sword;
                returnAssetInfo.itemQuility = eItemQuality.S;

                needAsset = eAssetType.Gold;
                needAmount = 300000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;
            case eSpecialMarketItemID.Staff2:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Staff;
                returnAssetInfo.itemQuility = eItemQuality.S;

                needAsset = eAssetType.Gold;
                needAmount = 300000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;
            case eSpecialMarketItemID.Bow2:
                realStoreItemID = eRealStoreItemID.None;
                returnAssetInfo.itemID = eItemID.Bow;
                returnAssetInfo.itemQuility = eItemQuality.S;

                needAsset = eAssetType.Gold;
                needAmount = 300000;
                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;

            case eSpecialMarketItemID.BlessingJewel10:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Gold;
                needAmount = 200000;

                returnAssetInfo.itemID = eItemID.BlessingJewel;
                returnAssetInfo.itemQuility = eItemQuality.A;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.BlessingJewel130:
                realStoreItemID = eRealStoreItemID.BlessingJewelPackage;
                returnAssetInfo.itemID = eItemID.BlessingJewel;
                returnAssetInfo.itemQuility = eItemQuality.A;

                needAsset = eAssetType.Cash;
                needAmount = 29.99f;
                // Languages without a case keep the 29.99 default; Japanese, for example, sets
                // 3260.
                switch (Locale.Instance.GetCurrentSupportLanguage())
                {
                    case eSupportLanguage.Korean:
                        needAmount = 32000;
                        break;
                    case eSupportLanguage.Portuguese:
                        needAmount = 30;
                        break;
                    case eSupportLanguage.Japanese:
                        needAmount = 3260;
                        break;
                    case eSupportLanguage.ChineseSimplified:
                        needAmount = 223;
                        break;
                }
                returnAsset = eAssetType.Item;
                returnAmount = 200;
                break;

            // Honor and reset-ticket rewards set no item ID, so returnItem stays null for them.
            case eSpecialMarketItemID.Honor100:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Gold;
                needAmount = 100000;
                returnAsset = eAssetType.HonorPoint;
                returnAmount = 100;
                break;
            case eSpecialMarketItemID.Honor200:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 300;
                returnAsset = eAssetType.HonorPoint;
                returnAmount = 200;
                break;

            case eSpecialMarketItemID.WorldMapResetTicket2:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 800;
                returnAsset = eAssetType.ResetTicket;
                returnAmount = 2;
                break;
            case eSpecialMarketItemID.WorldMapResetTicket5:
                realStoreItemID = eRealStoreItemID.Jewel2;
                needAsset = eAssetType.Cash;
                returnAsset = eAssetType.ResetTicket;
                returnAmount = 5;

                // The default 4.99 holds unless the language matches a case below; Portuguese, for
                // example, gives 10.99.
                needAmount = 4.99f;
                switch (Locale.Instance.GetCurrentSupportLanguage())
                {
                    case eSupportLanguage.Korean:
                        needAmount = 4900;
                        break;
                    case eSupportLanguage.Portuguese:
                        needAmount = 10.99f;
                        break;
                    case eSupportLanguage.Japanese:
                        needAmount = 510;
                        break;
                    case eSupportLanguage.ChineseSimplified:
                        needAmount = 30;
                        break;
                }

                break;

            case eSpecialMarketItemID.Potion10A1:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 1000;

                returnAssetInfo.itemID = eItemID.PortionAttackStamina;
                returnAssetInfo.itemQuility = eItemQuality.C;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10A2:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 500;

                returnAssetInfo.itemID = eItemID.PortionDefence;
                returnAssetInfo.itemQuility = eItemQuality.C;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10A3:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 750;

                returnAssetInfo.itemID = eItemID.PortionCriticalTough;
                returnAssetInfo.itemQuility = eItemQuality.C;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10A4:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 750;

                returnAssetInfo.itemID = eItemID.PortionHasteCriticalDamage;
                returnAssetInfo.itemQuility = eItemQuality.C;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10A5:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 750;

                returnAssetInfo.itemID = eItemID.PortionCooltimeHit;
                returnAssetInfo.itemQuility = eItemQuality.C;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;

            case eSpecialMarketItemID.Potion10B1:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 2500;

                returnAssetInfo.itemID = eItemID.RarePortionAttackStamina;
                returnAssetInfo.itemQuility = eItemQuality.B;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10B2:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 1500;

                returnAssetInfo.itemID = eItemID.RarePortionDefence;
                returnAssetInfo.itemQuility = eItemQuality.B;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10B3:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 2000;

                returnAssetInfo.itemID = eItemID.RarePortionCriticalTough;
                returnAssetInfo.itemQuility = eItemQuality.B;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10B4:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 2000;

                returnAssetInfo.itemID = eItemID.RarePortionHasteCriticalDamage;
                returnAssetInfo.itemQuility = eItemQuality.B;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;
            case eSpecialMarketItemID.Potion10B5:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 2000;

                returnAssetInfo.itemID = eItemID.RarePortionCooltimeHit;
                returnAssetInfo.itemQuility = eItemQuality.B;

                returnAsset = eAssetType.Item;
                returnAmount = 10;
                break;

            case eSpecialMarketItemID.DragonHeart20:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 1500;

                returnAssetInfo.itemID = eItemID.DragonHeart;
                returnAssetInfo.itemQuility = eItemQuality.S;

                returnAsset = eAssetType.Item;
                returnAmount = 20;
                break;

            case eSpecialMarketItemID.AcientStone20:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 1500;

                returnAssetInfo.itemID = eItemID.AncientStone;
                returnAssetInfo.itemQuility = eItemQuality.S;

                returnAsset = eAssetType.Item;
                returnAmount = 20;
                break;

            case eSpecialMarketItemID.SoulOfTheDead20:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 1500;

                returnAssetInfo.itemID = eItemID.SpritDead;
                returnAssetInfo.itemQuility = eItemQuality.S;

                returnAsset = eAssetType.Item;
                returnAmount = 20;
                break;

            case eSpecialMarketItemID.OblivionBead:
                realStoreItemID = eRealStoreItemID.None;
                needAsset = eAssetType.Jewel;
                needAmount = 800;

                returnAssetInfo.itemID = eItemID.OblivionBead;
                returnAssetInfo.itemQuility = eItemQuality.A;

                returnAsset = eAssetType.Item;
                returnAmount = 1;
                break;
        }

        // Runs for every ID after the switch, so returnAssetInfo carries the reward type and
        // amount whether or not the reward is an item.
        returnAssetInfo.assetType = returnAsset;
        returnAssetInfo.amount = returnAmount;

        // Only item rewards get an ItemInfo. The quality is set before SetData so that the item's
        // data is built for that quality.
        if (returnAsset == eAssetType.Item)
        {
            returnItem = Singleton<ItemData>.Instance.GetItem(returnAssetInfo.itemID);
            returnItem.itemQuality = returnAssetInfo.itemQuility;
            returnItem.SetData();
        }
    }
    #endregion


    #region Functions

    /// <summary>
    /// Equipment shows its name alone. Other items and non-item assets add the amount and unit:
    /// BlessingJewel10, for example, gives the item name, a space, 10 formatted by ToNumberFormat,
    /// then the asset's unit string.
    /// </summary>
    public string GetItemTitle()
    {
        if (returnAsset == eAssetType.Item)
        {
            if (returnItem.itemType == eItemType.Equipment)
            {
                return string.Format("{0}", returnItem.GetItemName());
            }
            else
            {
                return string.Format("{0} {1}{2}", returnItem.GetItemName(), returnAmount.ToNumberFormat(), Util.GetAssetAmountString(returnAsset));
            }
        }
        else
        {
            return string.Format("{0} {1}{2}", Util.GetAssetString(returnAsset), returnAmount.ToNumberFormat(), Util.GetAssetAmountString(returnAsset));
        }
    }
    /// <summary>
    /// Item rewards take the atlas from their ItemInfo; every other asset takes it from Util by
    /// asset type.
    /// </summary>
    public UIAtlas GetAtlasForReturn()
    {
        if (returnAsset == eAssetType.Item)
        {
            return returnItem.GetAtlas();
        }
        else
        {
            return Util.GetAssetAtlas(returnAsset);
        }

    }
    /// <summary>
    /// Same split as GetAtlasForReturn: item rewards use the ItemInfo sprite, other rewards the
    /// asset-type sprite.
    /// </summary>
    public string GetSpriteForReturn()
    {
        if (returnAsset == eAssetType.Item)
        {
            return returnItem.GetSprite();
        }
        else
        {
            return Util.GetAssetSprite(returnAsset);
        }

    }
    public ItemInfo GetReturnItem()
    {
        return returnItem;
    }
    /// <summary>
    /// The price icon comes from the needed asset type through Util, with no item lookup.
    /// </summary>
    public UIAtlas GetAtlasForNeed()
    {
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
    public int GetReturnAmount()
    {
        return returnAmount;
    }
    /// <summary>
    /// Items use the ItemInfo short tooltip; other rewards reuse GetItemTitle.
    /// </summary>
    public string GetToolTip()
    {
        if (returnAsset == eAssetType.Item)
        {
            return returnItem.GetItemShortTooltip();
        }
        else
        {
            return GetItemTitle();
        }

    }

    public eRealStoreItemID GetRealStoreItemID()
    {
        return realStoreItemID;
    }
    /// <summary>
    /// Delegates to the parent so the purchase is recorded and the offer is removed from the shared
    /// sell list.
    /// </summary>
    public void DoPurchased()
    {
        parent.RemoveSellItem(this);
    }
    /// <summary>
    /// Portuguese puts the unit first and prints two decimals, so 10.99 shows as the unit, a space,
    /// then 10.99. Every other language prints ToNumberFormat of the amount followed directly by
    /// the unit.
    /// </summary>
    public string GetPrice()
    {
        switch (Locale.Instance.GetCurrentSupportLanguage())
        {
            case eSupportLanguage.Portuguese:
                return string.Format("{0} {1:0.00}", Util.GetPriceUnit(), needAmount);
        }
        return string.Format("{0}{1}", needAmount.ToNumberFormat(), Util.GetPriceUnit());
    }
    #endregion
}
