/*
 * Displays one row of the disassemble list. Init moves the given Item object under the row's slot
 * and resets its scale and position. It then shows the item's name and the icon and amount of the
 * asset the item yields.
 */
using UnityEngine;

// 분해할 아이템 한 줄: 분해할 아이템과 분해해서 얻는 것
public class ItemSellItem : MonoBehaviour
{
	public GameObject slot;
	public UILabel itemName;
	public UISprite resultIcon;
	public UILabel resultAmount;

	private Item item;

	public void Init(Item item)
	{
		this.item = item;

		item.transform.SetParent(slot.transform);
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;

		ItemInfo itemInfo = item.GetItem();
		itemName.text = itemInfo.GetItemNameBBCode();

		ItemInfo sellItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetItemForSell());
		resultIcon.atlas = sellItem.GetAtlas();
		resultIcon.spriteName = sellItem.GetSprite();
		resultAmount.text = string.Format("x{0}", itemInfo.GetAssetAmountForSell());
	}
}
