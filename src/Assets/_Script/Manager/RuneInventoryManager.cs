/*
 * Drives the rune inventory grid, with one RuneSlot per column: two built into the grid plus one
 * created for each expansion recorded in user data. Init builds the slots and places the stored
 * runes. AddItem fills the first empty slot and records the rune in the user data list, and that
 * list's count decides when the inventory is full. DoExpand asks for confirmation through the
 * message box, and on confirm OnResult adds a slot and raises the stored expansion count. SwapRune
 * empties every slot and lays the stored list out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuneInventoryManager : SingletonMono_Destroyable<RuneInventoryManager>, iMessageBox
{
	public UIPanel panel;
	public UIGrid grid;
	public UIScrollView scrollView;

	private const int MAX_COL_COUNT = 20;
	private const int DEFAULT_COL_COUNT = 2;

	/// <summary>
	/// Slots added so far by this manager, used to number the names of new slots.
	/// </summary>
	private int expendedColCount;
	private SpringPanel springPanel;

	public void Init()
	{
		AddSlot();
		// Adds one slot per recorded expansion, so the grid matches GetTotalColCount.
		for (int i = 0; i < Singleton<DataManager>.Instance.userData.GetExpandedRuneInventoryColCount(); ++i)
		{
			AddCol();
		}

		List<ItemInfo> itemList = Singleton<DataManager>.Instance.userData.userRuneInventoryData.initItemList;
		for (int i = 0; i < itemList.Count; ++i)
		{
			ItemInfo item = itemList[i];
			// Passing false both places each initial item and adds it to the user item list.
			AddItem(item, false);
		}
	}

	public void Show()
	{
		ResetView();
	}

	/// <summary>
	/// Snaps the scroll panel back to its origin with a fixed clip offset, then stops any
	/// SpringPanel motion and retargets it to that position so it does not drag the view back.
	/// </summary>
	void ResetView()
	{
		grid.Reposition();

		panel.transform.localPosition = new Vector3(0f, 0f, 0f);
		panel.clipOffset = new Vector2(51.3f, 7.4f);
		if (springPanel == null)
		{
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}
		if (springPanel != null)
		{
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	/// <summary>
	/// Expects the grid to already hold RuneSlot children at its first two indexes.
	/// </summary>
	void AddSlot()
	{
		for (int i = 0; i < DEFAULT_COL_COUNT; ++i)
		{
			Transform child = grid.transform.GetChild(i);
			RuneSlot go = child.gameObject.GetComponent<RuneSlot>();
			go.Init();
		}
	}

	void AddCol()
	{
		int slotIndex = DEFAULT_COL_COUNT + expendedColCount;


		GameObject newSlot = Util.CreateGameObject(eGamePrefabType.UI, "RuneSlot");
		newSlot.transform.SetParent(grid.transform);
		newSlot.transform.localScale = new Vector3(1f, 1f, 1f);
		newSlot.transform.localPosition = Vector3.zero;
		// Indexes below 10 are zero-padded so name order matches index order, e.g. slot 5 becomes
		// RuneSlot05 and slot 12 becomes RuneSlot12.
		if (slotIndex < 10)
		{
			newSlot.name = string.Format("RuneSlot0{0}", slotIndex);
		}
		else
		{
			newSlot.name = string.Format("RuneSlot{0}", slotIndex);
		}
		RuneSlot slot = newSlot.GetComponent<RuneSlot>();
		slot.Init();

		++expendedColCount;
		grid.Reposition();
	}

	public bool AddItem(ItemInfo newItem, bool ignoreCheckFull = false)
	{
		if (!newItem.IsRune())
		{
			return false;
		}

		return AddNewItem(newItem, ignoreCheckFull);
	}

	/// <summary>
	/// ignoreCheckFull true means the item is already in the user list, so it is placed without the
	/// capacity check and is not added a second time.
	/// </summary>
	bool AddNewItem(ItemInfo item, bool ignoreCheckFull = false)
	{
		RuneSlot blankSlot = GetEmptySlot(ignoreCheckFull);
		if (blankSlot != null)
		{
			blankSlot.SetItem(item);
			item.equipped = true;
			if (ignoreCheckFull == false)
			{
				GetItemDataList().Add(item);
			}
			return true;
		}

		return false;
	}

	public RuneSlot GetEmptySlot(bool ignoreCheckFull = false)
	{
		if (ignoreCheckFull == false)
		{
			if (IsFullInventory())
			{
				return null;
			}
		}

		// Scans every grid child except the last one and returns the first empty RuneSlot.
		for (int i = 0; i < grid.transform.childCount - 1; ++i)
		{
			Transform child = grid.GetChild(i);
			RuneSlot slot = child.GetComponent<RuneSlot>();
			if (slot == null)
				continue;
			if (slot.IsEmpty() == false)
				continue;
			return slot;
		}

		return null;
	}

	public void RemoveItem(ItemInfo item)
	{
		item.SetEmpty();
		GetItemDataList().Remove(item);
	}

	public bool IsFullInventory()
	{
		// Capacity comes from user data, not from the grid: e.g. 2 default plus 3 expansions gives
		// 5, so 5 stored runes count as full.
		return GetItemCount() >= GetTotalColCount();
	}

	public int GetEmptySlotCount()
	{
		return GetTotalColCount() - GetItemCount();
	}

	List<ItemInfo> GetItemDataList()
	{
		return Singleton<DataManager>.Instance.userData.userRuneInventoryData.GetItemList(false);
	}

	int GetItemCount()
	{
		return GetItemDataList().Count;
	}

	public int GetTotalColCount()
	{
		return DEFAULT_COL_COUNT + Singleton<DataManager>.Instance.userData.GetExpandedRuneInventoryColCount();
	}

	public void DoExpand()
	{
		// 메세지박스 띄우고 젬 확인함!
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, Sysanex.eAssetType.Jewel, Singleton<DataManager>.Instance.userData.GetAmountForExpandRuneSlot(), Locale.Text("룬 슬롯 확장"), Locale.Text("룬 슬롯을 확장할까요?"), Locale.Text("취소"), Locale.Text("슬롯 확장"));
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				// On confirm, the grid gains a slot, the stored count rises to match, and the
				// inventory UI rechecks its expand button.
				AddCol();
				Singleton<DataManager>.Instance.userData.IncreaseRuneInventoryCol();
				SingletonMono_Destroyable<InventoryUI>.Instance.CheckExpandButton();
			}
		}
	}

	/// <summary>
	/// Clears the item of every occupied slot, then places the whole stored list again with
	/// ignoreCheckFull true so nothing is listed twice, and refreshes the character info if that UI
	/// is shown.
	/// </summary>
	public void SwapRune()
	{
		for (int i = 0; i < grid.transform.childCount - 1; ++i)
		{
			Transform child = grid.GetChild(i);
			RuneSlot slot = child.GetComponent<RuneSlot>();
			if (slot == null)
				continue;
			if (slot.IsEmpty())
				continue;
			slot.GetItem().SetEmpty(true);
		}

		List<ItemInfo> itemList = GetItemDataList();
		for (int i = 0; i < itemList.Count; ++i)
		{
			ItemInfo item = itemList[i];
			AddItem(item, true);
		}

		if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow())
		{
			SingletonMono_Destroyable<CharacterInventoryUI>.Instance.characterInfoItem.UpdateInfo();
		}
	}
}
