/*
 * Describes the magic cube exchanges the game offers. Each MagicCubeInfo states what an exchange
 * consumes: a number of items of one type and quality, plus a gold price. It also states what the
 * exchange yields: item type, quality and count. The constructor fills those fields by product ID
 * and builds titles and descriptions through Locale.Text, so Locale must be initialized first, or
 * the text comes back empty. MagicCubeData builds the fixed list of three products in ID order.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Sysanex;
using UnityEngine.UI;

public class MagicCubeInfo
{
    public eMagicCubeProductID productID;
    public string productTitle;
    public string productSprite;
    public string productDescript;
    /// <summary>
    /// Defaults to Gold; each shown product sets it again explicitly.
    /// </summary>
    public eAssetType productAsset = eAssetType.Gold;
    public long productAmount;
    public int needMaterialCount;

    public eItemType materialItemType;
    public eItemID materialItemID;
    public eItemQuality materialItemQuality;
    public int materialReinfoceLevel;
    
    public eItemType resultItemType;
    public eItemID resultItemItemID;
    public eItemQuality resultItemQuality;

    /// <summary>
    /// Defaults to 1; only the soul dust product changes it, to 2.
    /// </summary>
    public int resultAmount = 1;

    public MagicCubeInfo()
    {
        
    }

    /// <summary>
    /// Each product sets the material filter and result fields. A product ID with no case keeps the
    /// defaults: Gold, 0 price, 0 materials, 1 result.
    /// </summary>
    public MagicCubeInfo(eMagicCubeProductID productID)
    {
        this.productID = productID;
        switch (productID)
        {
            case eMagicCubeProductID.SocketJewelry:
                // The " A" and " B" suffixes tell apart the two jewel products, which share one
                // localized title.
                productTitle = string.Format("{0} A", Locale.Text("S급 소켓 보석 뽑기"));
                productSprite = "cube_product_1";
                needMaterialCount = 4;
                // needMaterialCount is assigned just before this line because the description
                // formats it in as {0}.
                productDescript = string.Format(Locale.Text("A급 소켓 보석 아이템 {0}개로 S급 소켓 보석 1개를 랜덤하게 획득합니다."), needMaterialCount);

                materialItemType = eItemType.Jewel;
                materialItemQuality = eItemQuality.A;
                materialReinfoceLevel = 0;

                resultItemType = eItemType.Jewel;
                resultItemQuality = eItemQuality.S;

                productAsset = eAssetType.Gold;
                productAmount = 200000;
                
                break;
            case eMagicCubeProductID.SocketJewelry2:
                productTitle = string.Format("{0} B", Locale.Text("S급 소켓 보석 뽑기"));
                productSprite = "cube_product_1";
                needMaterialCount = 2;
                productDescript = string.Format(Locale.Text("S급 소켓 보석 {0}개로 S급 소켓 보석 1개를 랜덤하게 획득합니다."), needMaterialCount);
                materialItemType = eItemType.Jewel;
                materialItemQuality = eItemQuality.S;
                materialReinfoceLevel = 0;

                resultItemType = eItemType.Jewel;
                resultItemQuality = eItemQuality.S;

                productAsset = eAssetType.Gold;
                productAmount = 150000;

                break;
            case eMagicCubeProductID.PromoteStoneToSoulDust:
                productTitle = string.Format("{0} {1}", Locale.Text("영혼의 가루"), Locale.Text("변환"));
                productSprite = "soul_powder";
                needMaterialCount = 1;
                // resultAmount must be set before the description formats it as {1}, or the text
                // would show the default 1.
                resultAmount = 2;
                productDescript = string.Format(Locale.Text("A급 승급석 {0}개로 영혼의 가루 {1}개를 획득합니다."), needMaterialCount, resultAmount);
                materialItemType = eItemType.Material;
                materialItemID = eItemID.PromotionStone;
                materialItemQuality = eItemQuality.A;
                materialReinfoceLevel = 0;

                resultItemType = eItemType.Material;
                resultItemItemID = eItemID.DustOfSoul;
                resultItemQuality = eItemQuality.B;

                productAsset = eAssetType.Gold;
                productAmount = 20000;

                break;
        }
    }
}

public class MagicCubeData
{
    public List<MagicCubeInfo> productList = new List<MagicCubeInfo>();

    public MagicCubeData()
    {
        // Relies on the three product IDs having the values 0 to 2; a larger count would create
        // products with no case in the constructor.
        for (int i = 0; i < 3; i++)
        {
            productList.Add(new MagicCubeInfo((eMagicCubeProductID)i));
        }
    }
}
