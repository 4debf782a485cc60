/*
 * Shows a purchase dialog for an item and buys it. Show looks up the item in ItemData by id and
 * quality and displays that entry's amount, price asset and price. OnClick_Purchase checks funds
 * and then inventory space, deducts the price, adds the purchased amount, closes with Confirm and
 * shows a toast. OnResult does nothing.
 */
using UnityEngine;
using Sysanex;

// 아이템 구입
public class ItemShop : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public Item itemSlot;
	public UILabel itemName;
	public UILabel amount;
	public UISprite priceIcon;
	public UILabel price;
	public UILabel buttonLabel;

	ItemInfo item;

	public void Show(ItemInfo item)
	{
		// The stored and purchased item is the one ItemData returns for this id and quality, not
		// the instance passed in.
		this.item = Singleton<ItemData>.Instance.GetItem(item.itemID, item.itemQuality);

		Util.SetTitleFont(title);
		title.text = Locale.Text("아이템 구입");
		buttonLabel.text = Locale.Text("구매");

		itemSlot.SetItem(this.item, false, false, false, false, true);
		itemName.text = this.item.GetItemNameBBCode();
		amount.text = string.Format("x{0}", this.item.GetAmountForPurchase());

		priceIcon.atlas = Util.GetAssetAtlas(this.item.GetNeedAssetForPurchase());
		priceIcon.spriteName = Util.GetAssetSprite(this.item.GetNeedAssetForPurchase());
		price.text = this.item.GetPriceForPurchase().ToNumberFormat();
	}

	public void OnClick_Purchase()
	{
		SoundManager.PlayButtonClick();

		eAssetType asset = item.GetNeedAssetForPurchase();
		long needAmount = item.GetPriceForPurchase();

		if (Singleton<DataManager>.Instance.IsEnoughAsset(asset, needAmount) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, asset, needAmount);
			return;
		}

		// Funds are checked first, so when both funds and space are short only the funds dialog
		// appears.
		if (InventoryManager.Instance.IsFullInventory())
		{
			Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
			return;
		}

		// Gold or another asset is deducted only after both checks pass, so a failed purchase
		// takes nothing.
		Singleton<DataManager>.Instance.UpdateAsset(asset, -needAmount);
		InventoryManager.Instance.AddItem(item, item.GetAmountForPurchase());

		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

		Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 구입 했습니다."), 0, 2.3f);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
