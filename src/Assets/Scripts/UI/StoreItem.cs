/*
 * Fills one store row from a StoreInfo and hands its purchase button on to StoreUI. Init must run
 * before any click, because OnClick_Purchase passes on the item that Init stored.
 */
using UnityEngine;

// 상점 화면의 상품 한 줄
public class StoreItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel title;
	public UISprite needIcon;
	public UILabel price;
	public UIButton button;

	StoreInfo item;

	public void Init(StoreInfo item)
	{
		this.item = item;

		icon.atlas = item.GetAtlasForReturn();
		icon.spriteName = item.GetSpriteForReturn();
		title.text = item.GetItemTitle();
		needIcon.atlas = item.GetAtlasForNeed();
		needIcon.spriteName = item.GetSpriteForNeed();
		// 무료 상품은 남은 시간, 현금 상품은 가격, 나머지는 필요한 재화의 양
		if (item.IsFree())
			price.text = item.GetRemainTime();
		else if (item.GetNeedAsset() == Sysanex.eAssetType.Cash)
			price.text = item.GetPrice();
		else
			price.text = item.GetNeedAmount().ToInt().ToNumberFormat();

		// The button works only while CanPurchase and CanUse both hold.
		button.isEnabled = item.CanPurchase() && item.CanUse();
	}

	public void OnClick_Purchase()
	{
		SoundManager.PlayButtonClick();
		// Nothing is bought here. StoreUI first opens a confirmation box and remembers the item.
		StoreUI.Instance.Purchase(item);
	}
}
