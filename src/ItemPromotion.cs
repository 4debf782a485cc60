/*
 * Shows a promotion dialog that previews the item one quality step higher, lists the promotion
 * stones held against those needed along with the gold price, and opens the progress dialog once
 * every check passes. Show stores the item and clears the promoted flag, then UpdateInfo fills
 * every widget. OnResult sets promoted when the progress dialog returns Confirm, and it refreshes
 * the display after any dialog returns. OnClick_Close reports Confirm to its caller if a promotion
 * finished while this dialog was open, otherwise Close.
 */
using UnityEngine;
using Sysanex;

// 아이템 승급: 승급석과 비용으로 아이템 품질을 올린다.
public class ItemPromotion : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public Item itemSlot;
	public Item resultItemSlot;
	public UISprite materialIcon;
	public UILabel materialAmount;
	public UILabel priceAmount;
	public UILabel buttonLabel;

	ItemInfo item;
	bool promoted;

	public void Show(ItemInfo item)
	{
		this.item = item;
		// Cleared on every Show so a promotion from an earlier opening is not reported again on
		// close.
		promoted = false;

		Util.SetTitleFont(title);
		title.text = Locale.Text("승급");
		buttonLabel.text = Locale.Text("승급");

		UpdateInfo();
	}

	ItemInfo GetMaterial()
	{
		// The stone is looked up at the item's current quality, so after a promotion a different
		// stone and count are shown.
		return Singleton<ItemData>.Instance.GetItem(eItemID.PromotionStone, item.itemQuality);
	}

	void UpdateInfo()
	{
		itemSlot.SetItem(item);

		// The preview raises the quality on a shallow copy, leaving the item shown in itemSlot at
		// its current quality.
		ItemInfo result = item.ShallowCopy();
		result.IncreaseQuality();
		result.SetData();
		resultItemSlot.SetItem(result);

		ItemInfo material = GetMaterial();
		materialIcon.atlas = material.GetAtlas();
		materialIcon.spriteName = material.GetSprite();
		materialAmount.text = string.Format("{0}/{1}", InventoryManager.Instance.GetItemCount(material), item.GetNeedMaterialCountForPromotion());

		priceAmount.text = item.GetPriceForPromotion().ToNumberFormat();
	}

	public void OnClick_Promotion()
	{
		SoundManager.PlayButtonClick();

		// Checks run in this order: promotability, stones, then gold, and the first failing check
		// shows its message and stops.
		if (item.CanItemPromotion() == false || item.IsMaxItemQuality())
		{
			Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("더 이상 승급할 수 없습니다."), 0, 2.3f);
			return;
		}

		if (InventoryManager.Instance.IsEnoughItem(GetMaterial(), item.GetNeedMaterialCountForPromotion()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, GetMaterial(), item.GetNeedMaterialCountForPromotion());
			return;
		}

		if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, item.GetPriceForPromotion()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Gold, item.GetPriceForPromotion());
			return;
		}

		MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemPromotionProgress, item);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.CloseMessageBox(promoted ? eMessageBoxResult.Confirm : eMessageBoxResult.Close);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.ItemPromotionProgress && result == eMessageBoxResult.Confirm)
		{
			promoted = true;
		}

		UpdateInfo();
	}
}
