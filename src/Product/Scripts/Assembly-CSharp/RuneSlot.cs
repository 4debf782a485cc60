/*
 * Holds one Item widget for a rune slot. Init creates the widget under itemContainer, and the
 * other methods forward to that widget, so Init has to run before any of them.
 */
using Sysanex;
using UnityEngine;

public class RuneSlot : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject itemContainer;

	private Item item;

	public void Init()
	{
		// Created at unit scale and at the container's origin so the widget sits centred in the
		// slot no matter how the prefab was saved.
		UnityEngine.GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "Item");
		gameObject.transform.SetParent(this.itemContainer.transform);
		gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		this.item = gameObject.GetComponent<Item>();
	}

	public void SetItem(ItemInfo itemInfo)
	{
		this.item.SetItem(itemInfo, true, false, true, false, false);
		this.item.SetItemSlot();
		// Links the item to the inventory scroll view, so dragging on the slot scrolls the list.
		this.item.SetDragScrollView(InventoryManager.Instance.scrollView);
	}

	public bool IsEmpty()
	{
		return this.item.IsEmpty();
	}

	public Item GetItem()
	{
		return this.item;
	}
}
