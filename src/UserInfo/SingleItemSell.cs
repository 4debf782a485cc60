/*
 * Dismantle dialog for one item. Show stores the item and builds an Item UI object from the UI
 * prefab to pass to ItemSellItem. OnClick_Extract removes the item, adds the item it yields, then
 * closes the detail view and this message box.
 */
using UnityEngine;

public class SingleItemSell : MonoBehaviour
{
	public UILabel title;
	public UILabel button;
	public ItemSellItem sellItem;

	private ItemInfo item;

	public void Show(ItemInfo item)
	{
		this.item = item;

		Util.SetTitleFont(title);
		title.text = Locale.Text("아이템 분해");
		button.text = Locale.Text("아이템 분해");

		GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "Item");
		Item inventoryItem = go.GetComponent<Item>();
		inventoryItem.SetItem(item);
		sellItem.Init(inventoryItem);
	}

	public void OnClick_Extract()
	{
		SoundManager.PlayButtonClick();

		// The yield amount and the resulting item are read before RemoveItem, while the source
		// item is still held.
		int getAmount = item.GetAssetAmountForSell();
		ItemInfo getItem = Singleton<ItemData>.Instance.GetItem(item.GetItemForSell());

		InventoryManager.Instance.RemoveItem(item);
		InventoryManager.Instance.AddItem(getItem, getAmount);

		InventoryUI.Instance.detailItemInfo.Close();
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

		Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 분해 했습니다."), 0, 2.3f);
	}
}
