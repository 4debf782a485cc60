/*
 * Draws one reward of a mail. For an item reward it rebuilds the ItemInfo from the mail's ID,
 * quality and random seeds to get the icon, then shows the reinforce level and, for non-equipment,
 * the amount. For any other asset it shows the asset icon and amount. Clicking it shows a tooltip
 * for the raw asset.
 */
using UnityEngine;

public class MailBoxAssetItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel reinforce;
    public GameObject itemCount;
    public UILabel itemCountLabel;
    public GameObject assetAmount;
    public UILabel assetAmountLabel;

    Sysanex.AssetInfoClass asset;
    ItemInfo item;

    public void Init(Sysanex.AssetInfoClass asset)
    {
        this.asset = asset;

        this.assetAmount.gameObject.SetActive(false);
        this.reinforce.gameObject.SetActive(false);
        this.itemCount.SetActive(false);

        if (this.asset.assetType == Sysanex.eAssetType.Item)
        {
            this.item = Singleton<ItemData>.Instance.GetItem(this.asset.itemID);
            this.item.itemQuality = this.asset.itemQuility;
            this.item.randomSeed = this.asset.randomSeed;
            this.item.randomSeed2 = this.asset.randomSeed2;
            // Quality and both seeds are copied in before SetData, so the item is built from the
            // mail's values before its icon is read.
            this.item.SetData();

            this.icon.atlas = item.GetAtlas();
            this.icon.spriteName = item.GetSprite();

            if (this.asset.reinforce > 0)
            {
                this.reinforce.gameObject.SetActive(true);
                this.reinforce.text = string.Format("+{0}", this.asset.reinforce);
            }

            if (this.item.IsEquipmentItem() == false)
            {
                this.itemCount.SetActive(true);
                this.itemCountLabel.text = this.asset.amount.ToString();
            }
        }
        else
        {
            this.icon.atlas = Util.GetAssetAtlas(this.asset.assetType);
            this.icon.spriteName = Util.GetAssetSprite(this.asset.assetType);
            this.assetAmount.gameObject.SetActive(true);
            // GoldBuff amounts are printed raw with a localized suffix; every other amount uses
            // number formatting.
            if(this.asset.assetType == Sysanex.eAssetType.GoldBuff)
            {
                this.assetAmountLabel.text = string.Format("{0}{1}", this.asset.amount, Locale.Text("시"));
            }
            else
            {
                this.assetAmountLabel.text = this.asset.amount.ToNumberFormat();
            }
        }
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void OnClick_Info()
    {
        SoundManager.PlayButtonClick();

        ToolTip.Instance.Show(this.asset, this.icon, ePosDirection.Auto);
    }
}
