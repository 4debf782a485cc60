/*
 * Lets the player pick one synthesis material from inventory. Like the gem picker, Show resets
 * state and AddItem fills the grid 0.1 seconds later. Candidates already in ItemSynthesis's
 * material slots are skipped. SetSelect stores the chosen ItemInfo and closes with Confirm, and
 * ItemSynthesis then reads it through GetSelectedItem.
 */
using System.Collections.Generic;
using UnityEngine;

// 합성 재료 선택
public class SynthesisItemSelect : SingletonMono_Destroyable<SynthesisItemSelect>
{
	public UIPanel mainPanel;
	public UIPanel panel;
	public UIGrid grid;
	public UIScrollView scrollView;
	public UILabel title;
	public UILabel info;

	ItemInfo baseItem;
	ItemInfo selectedItem;

	public void Show(ItemInfo baseItem)
	{
		this.baseItem = baseItem;
		// Cleared on each Show so that an earlier pick is not returned for a new selection.
		selectedItem = null;

		Util.SetTitleFont(title);
		title.text = Locale.Text("아이템 선택");

		panel.gameObject.SetActive(false);
		info.gameObject.SetActive(false);
		panel.depth = mainPanel.depth + 1;

		Util.DestroyChild(grid.gameObject, true);
		Invoke("AddItem", 0.1f);
	}

	void AddItem()
	{
		List<ItemInfo> excludeList = ItemSynthesis.Instance.GetMaterialList();
		List<Item> slotList = InventoryManager.Instance.GetSynthesisItemList(baseItem);

		// Only the items actually shown are counted, so if every candidate is already a material
		// the empty message appears instead of an empty panel.
		int count = 0;
		for (int i = 0; i < slotList.Count; i++)
		{
			if (excludeList.Contains(slotList[i].GetItem()))
				continue;

			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "Item");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;

			Item item = go.GetComponent<Item>();
			item.SetItem(slotList[i].GetItem());
			item.SetDragScrollView(scrollView);
			item.SetOnClickSelect(true);
			count++;
		}

		if (count > 0)
		{
			panel.gameObject.SetActive(true);
		}
		else
		{
			info.gameObject.SetActive(true);
			info.text = Locale.Text("아이템이 인벤토리에 없습니다.");
		}

		grid.Reposition();
	}

	public void SetSelect(Item selectedItem)
	{
		this.selectedItem = selectedItem.GetItem();
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}

	public ItemInfo GetSelectedItem()
	{
		return selectedItem;
	}
}
