/*
 * Keeps a grid of inventory slots in step with the stored item list that DataManager holds. Init
 * takes the first two fixed rows from existing grid children, creates any expanded rows, loads the
 * starting items and sorts them. Adding merges units into matching stacks up to the maximum stack
 * size, or puts them in the first empty slot. Consuming walks the list from the end and decrements
 * or removes entries. Sort reorders the shared list and ShowItemSlot redraws slots from it in
 * order. Expansion asks through a message box, and OnResult adds the row when the player confirms.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;

using Sysanex;


/// <summary>
/// Implements iMessageBox so DoExpand can pass itself to MessageBoxManager and receive the answer
/// in OnResult.
/// </summary>
public class StorageManager : SingletonMono_Destroyable<StorageManager>,iMessageBox
{
    public                      UIPanel panel;
    public                      UIGrid grid;
    public                      UIScrollView scrollView;

    private const               int DEFAULT_ROW_COUNT = 2;
    private const               int DEFAULT_COL_COUNT = 7;

    /// <summary>
    /// Rows added at runtime beyond the two fixed ones; it sets capacity through GetAllSlotCount,
    /// e.g. one expanded row gives (2 + 1) * 7 = 21 slots.
    /// </summary>
    private int                 expendedRowCount = 0;

    /// <summary>
    /// Slot components in grid order, fixed rows first (indices 0 to 13) and then each added row;
    /// ShowItemSlot fills slots in this order.
    /// </summary>
    List<InventorySlot>         slotList = new List<InventorySlot>();
    
    /// <summary>
    /// Fetched lazily in ResetView and cached after the first successful lookup.
    /// </summary>
    private SpringPanel springPanel;

    /// <summary>
    /// Order matters: fixed slots are registered before expanded rows so slotList matches the grid,
    /// and items are loaded only after all slots exist so GetEmptySlot sees the full capacity.
    /// </summary>
    public void Init()
    {
        AddInventorySlot();

        for (int i = 0; i < Singleton<DataManager>.Instance.userData.GetExpandedStorageRowCount(); i++)
        {
            AddRow();
        }

        List<ItemInfo> initItemList = Singleton<DataManager>.Instance.userData.userStorageData.initItemList;
        ItemInfo item = null;

        for (int i = 0; i < initItemList.Count; i++)
        {
            item = initItemList[i];
            // With one argument this resolves to the private bool overload, because C# prefers a
            // candidate that needs no default arguments, so the full stored count is added at once
            // and AssetUI is not notified.
            AddItem(item);
        }

        // Redraws every slot in the sorted order chosen by the user's sort options.
        Sort();
    }

    public void Show()
    {
        ResetView();
    }


    /// <summary>
    /// Snaps the list back to its top: repositions the grid, resets the panel to the origin with a
    /// fixed clip offset and resizes it.
    /// </summary>
    void ResetView()
    {
        grid.Reposition();
        panel.transform.localPosition = new Vector3(0, 0, 0);
        panel.clipOffset = new Vector2(0, -4.9f);
        Util.SetPanelSize(panel);

        if(springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if(springPanel != null)
        {
            // Stopping the spring's coroutines halts any scroll animation still running.
            // Retargeting it to the reset position keeps it from pulling the panel back to where
            // it was before.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;            
        }
    }

    /// <summary>
    /// Expects the grid to already hold at least 14 child slots. The index walks rows then columns,
    /// e.g. row 1, column 3 gives 1 * 7 + 3 = 10.
    /// </summary>
    void AddInventorySlot()
    {
        for (int i = 0; i < DEFAULT_ROW_COUNT; i++)
        {
            for (int j = 0; j < DEFAULT_COL_COUNT; j++)
            {
                int index = i * DEFAULT_COL_COUNT + j;
                InventorySlot slot = grid.GetChild(index).GetComponent<InventorySlot>();
                slot.Init();
                slotList.Add(slot);
            }
        }
    }

    /// <summary>
    /// Creates seven new slot objects under the grid, registers them, moves the expand button after
    /// them and counts the new row.
    /// </summary>
    void AddRow()
    {
        for(int j=0; j<DEFAULT_COL_COUNT;j++)
        {
            int index = (DEFAULT_ROW_COUNT + expendedRowCount) * DEFAULT_COL_COUNT + j;
            GameObject goInventroySlot = Util.CreateGameObject(eGamePrefabType.UI, "InventorySlot");
            goInventroySlot.transform.SetParent(grid.transform);
            goInventroySlot.transform.localScale = new Vector3(1, 1, 1);
            goInventroySlot.transform.localPosition = Vector3.zero;
            goInventroySlot.name = "InventorySlot";
            Util.SetLayer(goInventroySlot.transform, eLayerType.WorldMapMenuUI);

            InventorySlot slot = goInventroySlot.GetComponent<InventorySlot>();
            slot.Init();
            slotList.Add(slot);
        }

        // 확장버튼 위치 변경
        Transform trExpandButtonTransform = SingletonMono_Destroyable<StorageUI>.Instance.expandInventoryButton.transform;

        // Parenting away and back leaves the expand button as the grid's last child, so after
        // Reposition it sits after the newly added slots.
        trExpandButtonTransform.transform.SetParent(grid.transform.parent);
        trExpandButtonTransform.transform.SetParent(grid.transform);
        // SetParent keeps world scale by default, which can change localScale, so the scale is
        // reset to one.
        trExpandButtonTransform.localScale = Vector3.one;

        expendedRowCount++;

        grid.Reposition();

        // Scrolling is turned on only once three rows have been added, i.e. five or more rows in
        // total.
        if(expendedRowCount >= 3)
        {
            scrollView.enabled = true;
        }
    }

    /// <summary>
    /// Splits the count into single-unit copies and merges each through the private overload, so
    /// the passed item itself is never stored. For count 3, three copies of count 1 are added one
    /// after another. AssetUI gets the matching total before and after.
    /// </summary>
    public void AddItem(ItemInfo item, int count = 1)
    {        
        long itemCountBeforeAdd = GetItemCount(item);

        for (int i = 0; i < count; i++)
        {
            ItemInfo targetToAdd = item.ShallowCopy(false);
            targetToAdd.count = 1;
            AddItem(targetToAdd);
        }

        SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset(item, itemCountBeforeAdd, GetItemCount(item));        
    }

    /// <summary>
    /// Returns false when a new entry had to be placed but no empty slot was found. Stackable items
    /// top up the first matching stack with room; otherwise they become new entries, and counts
    /// above the maximum stack size are split.
    /// </summary>
    private bool AddItem(ItemInfo newItem)
    {
        if (newItem.canStack == true)
        {
            ItemInfo stackableItem = GetStackableItem(newItem);

            if (stackableItem == null)
            {
                if (newItem.count <= newItem.GetMaxStackCount())
                {
                    return AddNewItem(newItem);
                }
                else
                {
                    // Example with maximum 10 and count 25: remain is 15. That is more than 10, so
                    // a copy holding 10 is placed and the recursive call handles the other 15.
                    // With count 14, a 10 is placed and then a 4.
                    int remain = newItem.count - newItem.GetMaxStackCount();
                    if (remain > 0)
                    {
                        if (remain <= newItem.GetMaxStackCount())
                        {
                            newItem.count = newItem.GetMaxStackCount();
                            AddNewItem(newItem.ShallowCopy(false));
                            newItem.count = remain;
                            return AddNewItem(newItem);
                        }
                        else
                        {
                            newItem.count = newItem.GetMaxStackCount();
                            AddNewItem(newItem.ShallowCopy(false));
                            newItem.count = remain;
                            AddItem(newItem);
                        }
                    }
                    else
                    {
                        return AddNewItem(newItem);
                    }
                }
            }
            else
            {
                // The strict comparison sends an exact fill to the else branch. Stack 7 + new 3
                // with maximum 10 gives 10, which is not less than 10, so the stack is set to 10
                // with remain 0 and the method returns true below. Stack 8 + 5 fills the stack and
                // recurses with 3.
                if (stackableItem.count + newItem.count < newItem.GetMaxStackCount())
                {
                    stackableItem.count = stackableItem.count + newItem.count;
                    // Refreshes the slot display so the new stack count is shown.
                    stackableItem.itemSlot.UpdateInfo();
                    return true;
                }
                else
                {
                    int remain = (stackableItem.count + newItem.count) - newItem.GetMaxStackCount();

                    stackableItem.count = newItem.GetMaxStackCount();
                    stackableItem.itemSlot.UpdateInfo();

                    newItem.count = remain;
                    if (newItem.count > 0)
                    {
                        return AddItem(newItem);
                    }
                }
            }
        }
        else
        {
            return AddNewItem(newItem);
        }

        return true;
    }

    /// <summary>
    /// Binds the item to the first empty slot, lets dragging it scroll the storage view, and
    /// appends it to the shared data list. That append is what GetItemCount counts, so capacity is
    /// measured in entries (stacks), not units.
    /// </summary>
    private bool AddNewItem(ItemInfo item)
    {
        InventorySlot emptySlot = GetEmptySlot();

        if (emptySlot != null)
        {
            emptySlot.SetItem(item);
            emptySlot.GetItem().SetDragScrollView(scrollView);
            GetItemDataList().Add(item);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry in list order that is stackable, has the same ID and quality, and
    /// can still take more units; null if none.
    /// </summary>
    private ItemInfo GetStackableItem(ItemInfo newItem)
    {
        ItemInfo itemToReturn = null;

        for (int i = 0; i < GetItemDataList().Count; i++)
        {
            itemToReturn = GetItemDataList()[i];
            if (itemToReturn.canStack == false)
            {
                continue;
            }
            if (itemToReturn.itemID != newItem.itemID)
            {
                continue;
            }
            if (itemToReturn.itemQuality != newItem.itemQuality)
            {
                continue;
            }
            if (!itemToReturn.CanAddToStack())
            {
                continue;
            }

            return itemToReturn;
        }

        return null;
    }

    /// <summary>
    /// Returns null early when the entry count has reached capacity, even if some slot reports
    /// empty; otherwise it returns the first empty, non-null slot in slotList order.
    /// </summary>
    public InventorySlot GetEmptySlot()
    {
        if (IsFullInventory())
        {
            return null;
        }

        for (int i = 0; i < slotList.Count; i++)
        {
            InventorySlot slot = slotList[i];
            if (slot == null)
            {
                continue;
            }
            if (!slot.IsEmpty())
            {
                continue;
            }

            return slot;
        }

        return null;
    }

    /// <summary>
    /// Counts stacks, not units: with two rows, 14 entries make the storage full whatever their
    /// counts.
    /// </summary>
    public bool IsFullInventory()
    {
        return GetItemCount() >= GetAllSlotCount();
    }

    /// <summary>
    /// E.g. three rows (21 slots) holding 18 entries leaves 3.
    /// </summary>
    public int GetEmptySlotCount()
    {
        return GetAllSlotCount() - GetItemCount();
    }

    /// <summary>
    /// All reads and writes go through this list in DataManager's user storage data; the slots only
    /// display it.
    /// </summary>
    private List<ItemInfo> GetItemDataList()
    {
        return Singleton<DataManager>.Instance.userData.userStorageData.GetItemList();
    }

    private int GetItemCount()
    {
        return GetItemDataList().Count;
    }

    private int GetAllSlotCount()
    {
        // Uses the local expanded-row counter, while GetTotalRowCount reads the saved count;
        // OnResult advances both together.
        return (DEFAULT_ROW_COUNT + expendedRowCount) * DEFAULT_COL_COUNT;
    }

    public void DoExpand()
    {
        // Only shows a question priced in jewels at the amount from user data; the expansion
        // itself happens in OnResult when the player confirms.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, eAssetType.Jewel, Singleton<DataManager>.Instance.userData.GetAmountForExpandStorageSlot(), Locale.Text("창고 슬롯 확장"), Locale.Text("창고 슬롯을 확장할까요?"), Locale.Text("취소"), Locale.Text("슬롯 확장"));
    }

    /// <summary>
    /// Returns true as soon as any stored item could go into a slot whose equipped item is not
    /// locked and is either missing or has lower battle power. The first pass casts slot types 0 to
    /// 8; the second repeats the test for Ring2 alone.
    /// </summary>
    public bool ExistAutoEquipItem(UserCharacterInfo character)
    {
        // 인벤토리에서 장착 가능한 아이템들을 모두 조회
        List<ItemInfo> itemList = GetItemDataList();
        for(int i=0; i< itemList.Count;i++)
        {
            ItemInfo item = itemList[i];
            // 장비아이템이 아님            
            if(!item.equipmentable)
            {
                continue;
            }
            // 장착 불가능한 종족의 아이템
            if(!character.CanEquipmentItem(item))
            {
                continue;
            }

            // Slot types are taken by casting 0 to 8 to eEquipSlotType; Ring2 is handled in the
            // pass below.
            for(int k =0; k< 9; k++)
            {
                eEquipSlotType slotType = (eEquipSlotType)k;

                // 나를 장착 할 수 없는 슬롯이오
                if (!item.CanEquipItemOnSlot(slotType))
                {
                    continue;
                }

                // 해당 슬롯에 어메이징 장비가 장착되어 있다
                ItemInfo currentEquipedItem = character.GetItem(slotType);
                // A locked equipped item blocks the slot, so no stored item is offered for it.
                if (currentEquipedItem != null && currentEquipedItem.itemLock == true)
                {
                    continue;
                }

                if(currentEquipedItem != null)
                {
                    // 이 아이템의 전투력이 장착된 아이템의 전투력보다 높다
                    if (currentEquipedItem.GetItemBattlePower() < item.GetItemBattlePower())
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

            }
        }

        eEquipSlotType targetSlot = eEquipSlotType.Ring2;

        // This pass has no equipmentable check and relies on CanEquipItemOnSlot and
        // CanEquipmentItem to filter items for Ring2.
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];

            ItemInfo currentEquipedItem = character.GetItem(targetSlot);
            if (currentEquipedItem != null && currentEquipedItem.itemLock == true)
            {
                continue;
            }

            // 나를 장착 할 수 없는 슬롯이오
            if (!item.CanEquipItemOnSlot(targetSlot))
            {
                continue;
            }

            if(!character.CanEquipmentItem(item))
            {
                continue;
            }

            if (currentEquipedItem != null)
            {
                // 이 아이템의 전투력이 장착된 아이템의 전투력보다 높다
                if (currentEquipedItem.GetItemBattlePower() < item.GetItemBattlePower())
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks at most one item per slot, indexed by the cast slot type in newItems. A stored item
    /// replaces the current pick only if it beats that pick's battle power. It must also beat the
    /// equipped item, or the slot must be empty. Ring2 is filled in a second pass.
    /// </summary>
    public List<SelectItemInfo> GetEquipAbleItemInfoList(UserCharacterInfo character)
    {
        List<SelectItemInfo> returnItemList = new List<SelectItemInfo>();

        // Indexed by the cast slot type; entries still null at the end are left out of the result.
        ItemInfo[] newItems = new ItemInfo[10];

        eEquipSlotType targetSlot;

        // 인벤토리에서 장착 가능한 아이템들을 모두 조회
        List<ItemInfo> itemList = GetItemDataList();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            // 장비아이템이 아님
            if (!item.equipmentable)
            {
                continue;
            }
            // 장착 불가능한 종족의 아이템
            if (!character.CanEquipmentItem(item))
            {
                continue;
            }

            for (int k = 0; k < 9; k++)
            {
                targetSlot = (eEquipSlotType)k;               

                // 나를 장착 할 수 없는 슬롯이오
                if (!item.CanEquipItemOnSlot(targetSlot))
                {
                    continue;
                }

                // 해당 슬롯에 어메이징 장비가 장착되어 있다
                ItemInfo currentEquipedItem = character.GetItem(targetSlot);
                if (currentEquipedItem != null && currentEquipedItem.itemLock == true)
                {
                    continue;
                }

                bool bShouldChange = false;
                // The first eligible item for a slot becomes a candidate at once; later ones must
                // have higher battle power than it.
                if (newItems[k] == null)
                {
                    bShouldChange = true;
                }
                else
                {
                    // newItemList에 넣어둔 장비의 전투력보다 내 전투력이 높다면
                    if (newItems[k].GetItemBattlePower() < item.GetItemBattlePower())
                    {
                        bShouldChange = true;
                    }
                }

                if (bShouldChange)
                {
                    item.toEquipSlotType = targetSlot;
                    if (currentEquipedItem != null)
                    {
                        // 이 아이템의 전투력이 장착된 아이템의 전투력보다 높다
                        if (currentEquipedItem.GetItemBattlePower() < item.GetItemBattlePower())
                        {
                            item.toEquipSlotType = targetSlot;
                            newItems[k] = item;
                        }
                    }
                    else
                    {
                        item.toEquipSlotType = targetSlot;
                        newItems[k] = item;
                    }
                }
            }
        }

        targetSlot = eEquipSlotType.Ring2;
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            ItemInfo currentEquipedItem = character.GetItem(targetSlot);
            if (currentEquipedItem != null && currentEquipedItem.itemLock == true)
            {
                continue;
            }

            // 나를 장착 할 수 없는 슬롯이오
            if (!item.CanEquipItemOnSlot(targetSlot))
            {
                continue;
            }

            if (!character.CanEquipmentItem(item))
            {
                continue;
            }

            // Skips the item already chosen for slot type 8, so the same item is not proposed for
            // both that slot and Ring2.
            if (newItems[8] != null)
            {
                if (newItems[8] == item)
                {
                    continue;
                }
            }

            bool bShouldChange = false;
            if (newItems[(int)targetSlot] == null)
            {
                bShouldChange = true;
            }
            else if (newItems[(int)targetSlot].GetItemBattlePower() < item.GetItemBattlePower())
            {
                bShouldChange = true;
            }


            if (bShouldChange)
            {
                item.toEquipSlotType = targetSlot;
                if (currentEquipedItem != null)
                {
                    // 이 아이템의 전투력이 장착된 아이템의 전투력보다 높다
                    if (currentEquipedItem.GetItemBattlePower() < item.GetItemBattlePower())
                    {
                        item.toEquipSlotType = targetSlot;
                        newItems[(int)targetSlot] = item;
                    }
                }
                else
                {
                    item.toEquipSlotType = targetSlot;
                    newItems[(int)targetSlot] = item;
                }
            }
        }

        // Results come out in slot-index order with empty slots dropped; the list is empty when
        // nothing qualifies.
        for (int i = 0; i < newItems.Length; i++)
        {
            if (newItems[i] == null)
            {
                continue;
            }

            returnItemList.Add(new SelectItemInfo { item = newItems[i] });
        }

        return returnItemList;
    }



    /// <summary>
    /// Clears the item state and then removes the entry from the shared list, which lowers
    /// GetItemCount and frees one unit of capacity.
    /// </summary>
    public void RemoveItem(ItemInfo item)
    {
        item.SetEmpty();
        GetItemDataList().Remove(item);
    }

    /// <summary>
    /// Sorts the shared list in place and then redraws the slots. Flag 2 orders by type level first
    /// and flag 3 by quality first; flag 0 picks the direction. If neither flag 2 nor flag 3 is
    /// set, the list keeps its order.
    /// </summary>
    public void Sort()
    {
        List<ItemInfo> itemDataList = new List<ItemInfo>();
        itemDataList.AddRange(GetItemDataList());

        bool[] equipSortOption = Singleton<DataManager>.Instance.GetItemSortOption();
        if (equipSortOption[2])
        {
            if (equipSortOption[0])
            {
                GetItemDataList().Sort((a, b) =>
                {
                    // Type level ascending, then quality descending, then item ID ascending, then
                    // larger stacks first. Two entries of the same type and quality with IDs 5 and
                    // 3 put ID 3 first.
                    var result = a.GetItemTypeLevel().CompareTo(b.GetItemTypeLevel());
                    if (result == 0)
                    {
                        result = b.GetItemQuality().CompareTo(a.GetItemQuality());
                    }
                    if (result == 0)
                    {
                        result = a.itemID.ToInt().CompareTo(b.itemID.ToInt());
                    }
                    if (result == 0)
                    {
                        result = b.count.CompareTo(a.count);
                    }
                    return result;
                });
            }
            else
            {
                GetItemDataList().Sort((a, b) =>
                {
                    // Only the type-level direction is reversed; the tie-breaks match the branch
                    // above.
                    var result = b.GetItemTypeLevel().CompareTo(a.GetItemTypeLevel());
                    if (result == 0)
                    {
                        result = b.GetItemQuality().CompareTo(a.GetItemQuality());
                    }
                    if (result == 0)
                    {
                        result = a.itemID.ToInt().CompareTo(b.itemID.ToInt());
                    }
                    if (result == 0)
                    {
                        result = b.count.CompareTo(a.count);
                    }
                    return result;
                });
            }
        }
        else if (equipSortOption[3])
        {
            if (equipSortOption[0])
            {
                GetItemDataList().Sort((a, b) =>
                {
                    // Quality descending first, then type level, ID and count as tie-breaks.
                    var result = b.GetItemQuality().CompareTo(a.GetItemQuality());
                    if (result == 0)
                    {
                        result = a.GetItemTypeLevel().CompareTo(b.GetItemTypeLevel());
                    }
                    if (result == 0)
                    {
                        result = a.itemID.ToInt().CompareTo(b.itemID.ToInt());
                    }
                    if (result == 0)
                    {
                        result = b.count.CompareTo(a.count);
                    }
                    return result;
                });
            }
            else
            {
                GetItemDataList().Sort((a, b) =>
                {
                    // Quality ascending first; the remaining tie-breaks are unchanged.
                    var result = a.GetItemQuality().CompareTo(b.GetItemQuality());
                    if (result == 0)
                    {
                        result = a.GetItemTypeLevel().CompareTo(b.GetItemTypeLevel());
                    }
                    if (result == 0)
                    {
                        result = a.itemID.ToInt().CompareTo(b.itemID.ToInt());
                    }
                    if (result == 0)
                    {
                        result = b.count.CompareTo(a.count);
                    }
                    return result;
                });
            }
        }

        List<ItemInfo> itemDataList2 = GetItemDataList();

        SortLockItemList(ref itemDataList2);

        ShowItemSlot();
    }

    /// <summary>
    /// Returns entries whose lock flag equals searchLockOn, keeping their current list order.
    /// </summary>
    private List<ItemInfo> GetLockItemList(bool searchLockOn)
    {
        List<ItemInfo> sortedList = new List<ItemInfo>();

        for (int i = 0; i < GetItemDataList().Count; i++)
        {
            if (GetItemDataList()[i].itemLock == searchLockOn)
            {
                sortedList.Add(GetItemDataList()[i]);
            }
        }

        return sortedList;
    }

    private void SortLockItemList(ref List<ItemInfo> itemList)
    {
        List<ItemInfo> resultList = new List<ItemInfo>();
        resultList.AddRange(GetLockItemList(true));
        resultList.AddRange(GetLockItemList(false));
    }

    /// <summary>
    /// Runs in two passes. The first empties every occupied slot. The second gives data entry n to
    /// slot n in slotList order. With 5 entries and 21 slots, slots 0 to 4 are filled and the rest
    /// stay empty.
    /// </summary>
    void ShowItemSlot()
    {
        List<ItemInfo> itemList = GetItemDataList();
        int dataCount = itemList.Count;
        int dataIndex = 0;

        for (int i = 0; i < slotList.Count; i++)
        {
            InventorySlot slot = slotList[i];
            if (slot.IsEmpty())
            {
                continue;
            }

            Item item = slot.GetItem();
            if (item.IsEmpty())
            {
                continue;
            }

            // Clearing every slot first keeps stale items out of slots beyond the new entry count.
            item.SetEmpty(true);
        }

        // Slots past the last data entry are skipped, so the loop runs over all slots but assigns
        // only while entries remain.
        for (int i = 0; i < slotList.Count; i++)
        {
            if (dataIndex < dataCount)
            {
                InventorySlot slot = slotList[i];
                Item item = slot.GetItem();
                item.SetItem(itemList[dataIndex],true);
                item.SetItemSlot();
                dataIndex++;
            }
        }
    }

    /// <summary>
    /// Reads the saved expansion count, so it is correct even before Init has built the rows.
    /// </summary>
    public int GetTotalRowCount()
    {
        return DEFAULT_ROW_COUNT + Singleton<DataManager>.Instance.userData.GetExpandedStorageRowCount();
    }

    /// <summary>
    /// Only a confirmed NeedAssetQuestion expands the storage. The row is added locally, then the
    /// saved count is increased, then StorageUI rechecks the expand button against the updated
    /// state.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.NeedAssetQuestion &&
            result == eMessageBoxResult.Confirm)
        {
            AddRow();
            Singleton<DataManager>.Instance.userData.IncreaseStorageRowCount();
            SingletonMono_Destroyable<StorageUI>.Instance.CheckExpandButton();
        }
    }

    /// <summary>
    /// Returns the slot of the first entry whose item type is Jewel, or null if there is none.
    /// </summary>
    public Item GetRune()
    {
        List<ItemInfo> itemList = GetItemDataList();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            if (item.itemType != eItemType.Jewel)
            {
                continue;
            }
            return item.itemSlot;
        }

        return null;

    }

    /// <summary>
    /// Matches on ID, quality and reinforce level and returns the first matching entry's slot in
    /// list order; null if none.
    /// </summary>
    public Item GetItem(ItemInfo searchItem)
    {
        List<ItemInfo> itemList = GetItemDataList();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            if (item.itemID != searchItem.itemID)
            {
                continue;
            }

            if (item.itemQuality != searchItem.itemQuality)
            {
                continue;
            }

            if (item.reinforceLevel != searchItem.reinforceLevel)
            {
                continue;
            }
            return item.itemSlot;
        }

        return null;
    }

    /// <summary>
    /// Returns the slot of the first equipment entry that is not a rune and matches quality,
    /// equipment type and reinforce level exactly.
    /// </summary>
    public Item GetEquipmentItem(global::Sysanex.eItemQuality itemQuality, eEquipmentType equipmentType,int reinforceLevel)
    {
        List<ItemInfo> itemList = GetItemDataList();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];

            if(item.IsEquipmentItem() == false)
            {
                continue;
            }
            if (item.IsRune() == true)
            {
                continue;
            }

            if (item.itemQuality != itemQuality)
            {
                continue;
            }

            if (item.equipmentType != equipmentType)
            {
                continue;
            }

            if (item.reinforceLevel != reinforceLevel)
            {
                continue;
            }
            return item.itemSlot;
        }

        return null;
    }

    /// <summary>
    /// Sums units over every stack with the same ID and quality, ignoring reinforce level; stacks
    /// of 10 and 4 give 14.
    /// </summary>
    public int GetItemCount(ItemInfo searchItem)
    {
        List<ItemInfo> itemList = GetItemDataList();
        int count = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            if (item.itemID != searchItem.itemID)
            {
                continue;
            }

            if (item.itemQuality != searchItem.itemQuality)
            {
                continue;
            }

            count += item.count;
        }

        return count;
    }

    /// <summary>
    /// Matches on ID only, so units of every quality are summed.
    /// </summary>
    public int GetItemCount(eItemID itemID)
    {
        List<ItemInfo> itemList = GetItemDataList();
        int count = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];
            if (item.itemID != itemID)
            {
                continue;
            }

            count += item.count;
        }

        return count;
    }

    /// <summary>
    /// Looks up the catalog ItemInfo for the ID and consumes through it, so matching then uses that
    /// entry's quality and reinforce level.
    /// </summary>
    public void ConsumeItem(eItemID itemID, int count)
    {
        long itemCountBeforeConsume = GetItemCount(itemID);
        int amountToConsume = count;

        ItemInfo item = Singleton<ItemData>.Instance.GetItem(itemID);
        ConsumeItem(item, count);
    }

    /// <summary>
    /// Takes one unit per iteration. AssetUI is given the count before consuming and the negative
    /// amount, whereas AddItem passes the count after adding.
    /// </summary>
    public void ConsumeItem(ItemInfo item, int count = 1)
    {
        long itemCountBeforeConsume = GetItemCount(item);
        int amountToConsume = count;

        // Iterations that find no matching entry change nothing, so asking for more units than are
        // stored empties the matches and stops there.
        for (; count > 0; count--)
        {
            ConsumeItem(item);
        }

        SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset(item, itemCountBeforeConsume, -amountToConsume);
    }

    /// <summary>
    /// Searches from the end, so the last matching stack is drawn down first: stacks [10, 4] become
    /// [10, 3]. An entry at count 1 is removed instead. The break right after removal keeps the
    /// loop from touching the shifted list.
    /// </summary>
    private void ConsumeItem(ItemInfo sourceItem)
    {
        List<ItemInfo> itemList = GetItemDataList();

        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            ItemInfo item = itemList[i];
            if (item.itemID != sourceItem.itemID)
            {
                continue;
            }
            if (item.itemQuality != sourceItem.itemQuality)
            {
                continue;
            }
            if (item.reinforceLevel != sourceItem.reinforceLevel)
            {
                continue;
            }

            if (item.count == 1)
            {
                RemoveItem(item);
                break;
            }

            item.count--;
            item.itemSlot.UpdateInfo();
            break;
        }
    }

    /// <summary>
    /// Consumes from the exact entry passed in, matched by reference rather than by ID.
    /// </summary>
    public void ConsumeSameItem(ItemInfo item, int count = 1)
    {
        long itemCountBeforeConsume = GetItemCount(item);
        int amountToConsume = count;

        for (; count > 0; count--)
        {
            ConsumeSameItem(item);
        }

        SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset(item, itemCountBeforeConsume, -amountToConsume);
    }

    /// <summary>
    /// If the entry reaches zero and is removed, later calls find no match and do nothing.
    /// </summary>
    private void ConsumeSameItem(ItemInfo sourceItem)
    {
        List<ItemInfo> itemList = GetItemDataList();

        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            ItemInfo item = itemList[i];
            if (item != sourceItem)
            {
                continue;
            }

            if (item.count == 1)
            {
                RemoveItem(item);
                break;
            }

            item.count--;
            item.itemSlot.UpdateInfo();
            break;
        }
    }

    /// <summary>
    /// Compares the unit total by ID and quality (reinforce level ignored) against the requested
    /// amount.
    /// </summary>
    public bool IsEnoughItem(ItemInfo item,int amount)
    {
        int totalCount = GetItemCount(item);
        if(totalCount >= amount)
        {
            return true;
        }
        return false;
    }

    #region 프롭 정렬
    /// <summary>
    /// Returns consumables of the Portion type, except those whose ID equals an excluded entry's
    /// itemID or upperItemID. The result is ordered by item ID, highest first. An empty exclude
    /// list excludes nothing.
    /// </summary>
    public List<ItemInfo> GetPotionItemList(List<ItemInfo> excludeItemList, bool sort = false)
    {
        List<ItemInfo> targetList = new List<ItemInfo>();

        List<ItemInfo> itemList = GetItemDataList();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo item = itemList[i];

            bool bFind = false;
            for (int j = 0; j < excludeItemList.Count; j++)
            {
                if (item.itemID == excludeItemList[j].itemID)
                {
                    bFind = true;
                    break;
                }
                else if (item.itemID == excludeItemList[j].upperItemID)
                {
                    bFind = true;
                    break;
                }
            }

            if (bFind)
            {
                continue;
            }

            if (item.itemType != eItemType.Consumeable)
            {
                continue;
            }
            if (item.consumeType != eConsumeType.Portion)
            {
                continue;
            }

            targetList.Add(item);
        }

        targetList.Sort((a, b) => b.itemID.ToInt().CompareTo(a.itemID.ToInt()));

        return targetList;
    }

    #endregion
}
