/*
 * Lets the player pick a gem from inventory for an item. Show hides the panel and the info label,
 * raises the panel depth and clears the grid, and AddItem runs 0.1 seconds later. AddItem fills
 * the grid from GetJewelryItemList, or shows a message when there are no gems. SetSelect hands the
 * chosen gem to the inventory detail view and closes with Confirm.
 */
using System.Collections.Generic;
using UnityEngine;

// 소켓에 장착할 보석 선택
public class SocketItemSelect : SingletonMono_Destroyable<SocketItemSelect>
{
	public UIPanel mainPanel;
	public UIPanel panel;
	public UIGrid grid;
	public UIScrollView scrollView;
	public UILabel title;
	public UILabel info;

	ItemInfo baseItem;

	public void Show(ItemInfo baseItem)
	{
		this.baseItem = baseItem;

		Util.SetTitleFont(title);
		title.text = Locale.Text("보석 선택");

		panel.gameObject.SetActive(false);
		info.gameObject.SetActive(false);
		panel.depth = mainPanel.depth + 1;

		Util.DestroyChild(grid.gameObject, true);
		Invoke("AddItem", 0.1f);
	}

	void AddItem()
	{
		List<Item> slotList = InventoryManager.Instance.GetJewelryItemList(baseItem);
		// The panel is shown only when there are gems; otherwise only the info label becomes
		// visible.
		if (slotList.Count > 0)
		{
			panel.gameObject.SetActive(true);

			for (int i = 0; i < slotList.Count; i++)
			{
				GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "Item");
				go.transform.SetParent(grid.transform);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localPosition = Vector3.zero;

				Item item = go.GetComponent<Item>();
				// Each new slot shows the ItemInfo from the inventory slot, so SetSelect passes on
				// that same object.
				item.SetItem(slotList[i].GetItem());
				item.SetDragScrollView(scrollView);
				item.SetOnClickSelect(true);
			}
		}
		else
		{
			info.gameObject.SetActive(true);
			info.text = Locale.Text("보석이 인벤토리에 없습니다.");
		}

		grid.Reposition();
	}

	public void SetSelect(Item selectedItem)
	{
		InventoryUI.Instance.detailItemInfo.SetSocketItem(selectedItem.GetItem());
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
