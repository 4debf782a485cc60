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
		price.text = item.GetPrice();

		button.isEnabled = item.CanPurchase();
	}

	public void OnClick_Purchase()
	{
		SoundManager.PlayButtonClick();
		StoreUI.Instance.Purchase(item);
	}
}
