/*
 * Keeps the inventory grid's slot views in step with the item list held in the user data, which is
 * the record the capacity checks, searches and consumption all read. Init registers the pre-placed
 * 4x7 slots, rebuilds saved expansion rows, loads saved items through the stacking path and sorts.
 * Added units merge into stacks of the same ID and quality up to the stack maximum, and the rest
 * goes to the first empty slot. Sort reorders the data list, and ShowItemSlot then repaints the
 * slots in list order. Every 180 frames, AutoSell can swap items picked by the sell options for
 * their sale items. Expansion runs through a message box whose confirm result adds a row.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// There is one scene instance through the destroyable singleton base. It implements iMessageBox so
/// MessageBoxManager can hand the expand dialog's result to OnResult.
/// </summary>
public class InventoryManager : SingletonMono_Destroyable<InventoryManager>, iMessageBox {

	public UIPanel				panel;
	/// <summary>
	/// Parent of every slot object. Its first 28 children must already carry InventorySlot
	/// components, because AddInventorySlot reads them by index.
	/// </summary>
	public UIGrid				grid;
	public UIScrollView			scrollView;

	/// <summary>
	/// AddRow and GetAllSlotCount use the literals 4 and 7 with the same meaning, so changing
	/// either constant means changing those literals too.
	/// </summary>
	const int					DEFAULT_ROW_COUNT = 4;
	const int					DEFAULT_COL_COUNT = 7;

	/// <summary>
	/// Rows added by AddRow on this instance. It starts at 0, so capacity is (4 + this) * 7; for
	/// example, 2 rows gives 42 slots.
	/// </summary>
	int							expendedRowCount;
	/// <summary>
	/// Slots in grid order, with the default 28 first and then 7 per added row. ShowItemSlot fills
	/// them by this index.
	/// </summary>
	List<InventorySlot>			slotList = new List<InventorySlot>();

	/// <summary>
	/// Looked up lazily on the first ResetView and reused afterwards.
	/// </summary>
	SpringPanel					springPanel;


//----------------------------------------------------------------
// Setup
//----------------------------------------------------------------
	public void				Init() {

		// Default slots must enter slotList before any added row so that list order matches grid
		// child order.
		AddInventorySlot();

		// Each AddRow raises expendedRowCount, so capacity is set before any saved item is placed.
		// Items beyond capacity would find no empty slot.
		for( int i = 0; i < Singleton<DataManager>.Instance.userData.GetExpandedInventoryRowCount(); i++ ) {
			AddRow();
		}

		var itemList = Singleton<DataManager>.Instance.userData.userInventoryData.initItemList;

		ItemInfo item = null;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];
			// This resolves to the private single-argument overload, because the candidate needing
			// no default argument wins. The saved count is therefore kept whole, stacks are split
			// as needed, and AssetUI is not notified.
			AddItem( item );
		}

		// Sorting also repaints every slot, so load order does not decide slot positions.
		Sort();

	}

//----------------------------------------------------------------
// Update
//----------------------------------------------------------------
	void						Update() {

		// AutoSell applies its own frame throttle and guards.
		AutoSell();

	}

//----------------------------------------------------------------
// View
//----------------------------------------------------------------
	public void				Show() {

		ResetView();

	}

	/// <summary>
	/// Puts the panel back at the origin with a fixed clip offset and stops any SpringPanel
	/// animation, so a running spring cannot pull the panel away from the reset position.
	/// </summary>
	void						ResetView() {
		grid.Reposition();

		panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f );
		panel.clipOffset = new Vector2(0f, 47 );

		Util.SetPanelSize( panel );

		if( springPanel == null ) {
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}

		if( springPanel != null ) {
			// Stopping the coroutines and targeting the current position leaves the spring nothing
			// to move toward.
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}

	}
	/// <summary>
	/// The outer loop runs 4 times and the inner loop 7 times, so children are taken row by row.
	/// For example, outer 1 and inner 3 give child index 1 * 7 + 3 = 10.
	/// </summary>
	void						AddInventorySlot() {


		for( int column = 0; column < DEFAULT_ROW_COUNT; column++ ) {

			for( int row = 0; row < DEFAULT_COL_COUNT; row++ ) {
				int				index = column * DEFAULT_COL_COUNT + row;

				InventorySlot	slot = grid.GetChild( index ).GetComponent<InventorySlot>(); 

				slot.Init();

				slotList.Add( slot );
			}
		}

	}

	void						AddRow() {

		for( int col = 0; col < 7; col++ ) {
			int				index = ( 4 + expendedRowCount ) * 7 + col;

			// Each clone is parented to the grid with unit scale and zero position; the Reposition
			// call at the end lays the new row out.
			GameObject		clone = Util.CreateGameObject( eGamePrefabType.UI, "InventorySlot" );

			clone.transform.SetParent( grid.transform );
			clone.transform.localScale = new Vector3(1, 1, 1 );
			clone.transform.localPosition = Vector3.zero;
			clone.name = "InventorySlot";

			InventorySlot	slot = clone.GetComponent<InventorySlot>(); 

			slot.Init();

			slotList.Add( slot );
		}

		// Parenting the expand button out of the grid and back in makes it the grid's last child,
		// so it stays after the new row.
		Transform			trEnd = InventoryUI.Instance.expandInventoryButton.transform;

		trEnd.transform.SetParent( grid.transform.parent );
		trEnd.transform.SetParent( grid.transform );
		// Scale is reset after the re-parenting so the button keeps unit scale inside the grid.
		trEnd.localScale = Vector3.one;
		// Incremented only after the 7 slots exist, which raises GetAllSlotCount by 7.
		expendedRowCount++;

		grid.Reposition();
	}

//----------------------------------------------------------------
// Item
//----------------------------------------------------------------
	public void				AddItem( ItemInfo item, int count = 1 ) {

		// A null item is ignored, and no asset update is sent.
		if( item == null )
			return;

		// The total is taken before adding so that AssetUI receives both the old and new totals.
		long			oldCount = GetItemCount( item );

		// Adds count separate one-unit copies, so each unit goes through stacking on its own. For
		// example, count 3 with an existing stack of 5 and a max of 10 ends at 8.
		for( int i = 0; i < count; i++ ) {
			// The copy keeps the caller's item out of the data list and slots.
			ItemInfo		newItem = item.ShallowCopy( false );

			newItem.count = 1;
			// This is the private overload; the public one is not re-entered here.
			AddItem( newItem );
		}

		SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset( item, oldCount, GetItemCount( item ) );
	}

	bool					AddItem( ItemInfo newItem ) {

		// Items that cannot stack go straight to a new slot, whatever their count.
		if( newItem.canStack ) {
			ItemInfo		stackableItem = GetStackableItem( newItem );

			if( stackableItem == null ) {

				// With no stack to join, an amount up to one full stack takes a single new slot.
				if( newItem.count <= newItem.GetMaxStackCount() )
					return AddNewItem( newItem );

				// The part that does not fit one stack. For example, count 15 with a max of 10
				// gives 5: a copy holding 10 is placed, then newItem itself is placed holding 5.
				int				newCount = newItem.count - newItem.GetMaxStackCount();

				if( newCount > 0 ) {
					if( newCount <= newItem.GetMaxStackCount() ) {
						newItem.count = (int)newItem.GetMaxStackCount();

						// A copy is used so the full stack and the remainder are separate objects;
						// newItem becomes the remainder.
						AddNewItem( newItem.ShallowCopy( false ) );

						newItem.count = newCount;
						return AddNewItem( newItem );
					}
					else {
						newItem.count = (int)newItem.GetMaxStackCount();
						AddNewItem( newItem.ShallowCopy( false ) );

						newItem.count = newCount;
						// Larger overflows recurse with the remainder, which may merge or split
						// again. This branch then reaches the final return true.
						AddItem( newItem );
					}
				}
				else {
					return AddNewItem( newItem );
				}
			}
			else {
				// The comparison is strict, so reaching exactly the max takes the else branch. For
				// example, a stack of 7 plus 3 with a max of 10 sets the stack to 10, leaves
				// newCount 0, and adds nothing more.
				if( stackableItem.count + newItem.count < newItem.GetMaxStackCount() ) {
					stackableItem.count += newItem.count;
					stackableItem.itemSlot.UpdateInfo();
					return true;
				}
				else {
					// For example, a stack of 8 plus 5 with a max of 10 fills the stack to 10 and
					// re-adds the remaining 3, which looks for another stack or a new slot.
					int				newCount = stackableItem.count + (int)newItem.count - newItem.GetMaxStackCount();

					stackableItem.count = (int)newItem.GetMaxStackCount();
					stackableItem.itemSlot.UpdateInfo();

					newItem.count = newCount;

					if( newItem.count > 0 )
						return AddItem( newItem );
				}
			}
		}
		else {
			return AddNewItem( newItem );
		}

		// Reached after an exact fill or a recursive overflow add.
		return true;

	}
	/// <summary>
	/// Returns false when no slot is free. The item is then neither shown nor added to the data
	/// list.
	/// </summary>
	bool					AddNewItem( ItemInfo item ) {

		// Data is set before the slot displays the item.
		item.SetData();

		InventorySlot		emptySlot = GetEmptySlot();

		if( emptySlot != null ) {
			emptySlot.SetItem( item );

			// The slot and the data list are updated together; the list's entry count is what
			// IsFullInventory measures.
			GetItemDataList().Add( item );

			// Newly placed equipment makes the UI check for a new-equipment indicator.
			if( item.IsEquipmentItem() == true )
				InventoryUI.Instance.CheckExistNewEquip();

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first entry in list order with the same ID and quality that is stackable and
	/// still accepts units. Reinforce level is not compared.
	/// </summary>
	ItemInfo				GetStackableItem( ItemInfo newItem ) {
		for( int i = 0; i < GetItemDataList().Count; i++ ) {
			ItemInfo		item = GetItemDataList()[i];

			if( item.canStack == false )
				continue;
			if( item.itemID != newItem.itemID )
				continue;
			if( item.itemQuality != newItem.itemQuality )
				continue;

			if( item.CanAddToStack() == false )
				continue;

			return item;
		}

		return null;
	}
	public InventorySlot	GetEmptySlot() {
		// Capacity is judged by the data list entry count, so once entries reach the slot count,
		// null is returned even if a slot reports empty.
		if( IsFullInventory() == true )
			return null;

		// Otherwise the first empty slot in slotList order is used; null entries are skipped.
		for( int i = 0; i < slotList.Count; i++ ) {
			InventorySlot	slot = slotList[i];
			if( slot == null )
				continue;

			if( slot.IsEmpty() == false )
				continue;

			return slot;
		}

		return null;
	}

	public bool				IsFullInventory() {
		// Counts list entries, not units. For example, 28 stacks with no added rows means the
		// inventory is full.
		return GetItemCount() >= GetAllSlotCount();
	}


	public int				GetEmptySlotCount() {

		return GetAllSlotCount() - GetItemCount();
	}

	List<ItemInfo>			GetItemDataList() {

		return Singleton<DataManager>.Instance.userData.userInventoryData.GetItemList();
	}

	int						GetItemCount() {
		return GetItemDataList().Count;
	}

	int						GetAllSlotCount() {
		// Uses the rows added on this instance, whereas GetTotalRowCount reads the saved count
		// from user data.
		return ( 4 + expendedRowCount ) * 7;
	}


	public void				DoExpand() {

		// The jewel cost comes from user data, and the player's answer arrives in OnResult.
		MessageBoxManager.Instance.Show( this, eMessageBoxType.NeedAssetQuestion, eAssetType.Jewel, Singleton<DataManager>.Instance.userData.GetAmountForExpandInventorySlot(), Locale.Text("인벤토리 슬롯 확장"), Locale.Text("인벤토리 슬롯을 확장할까요?"), Locale.Text("취소"), Locale.Text("슬롯 확장") );
	}

	/// <summary>
	/// Returns true on the first item the character can equip that would fill an empty slot, or
	/// that beats the battle power of an unlocked equipped item in a slot it fits.
	/// </summary>
	public bool				ExistAutoEquipItem( UserCharacterInfo character ) {

		List<ItemInfo>		itemList = GetItemDataList();
		eEquipSlotType		slotType = eEquipSlotType.NONE;

		ItemInfo		item;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];

			if( item.equipmentable == false )
				continue;

			if( character.CanEquipmentItem( item ) == false )
				continue;

			for( int j = 0; j < (int)eEquipSlotType.COUNT; j++ ) {
				slotType = (eEquipSlotType)j;

				if( item.CanEquipItemOnSlot( slotType ) == false )
					continue;

				ItemInfo			equipment = character.GetItem( slotType );

				// A locked equipped item blocks replacement in that slot.
				if( equipment != null && (bool)equipment.itemLock == true )
					continue;

				if( equipment != null ) {
					if( equipment.GetItemBattlePower() < item.GetItemBattlePower() ) {
						return true;
					}
				}
				else {
					return true;
				}
			}

		}

		// A second pass checks Ring2 on its own, using the same lock, fit and battle-power tests,
		// but without the equipmentable check.
		slotType = eEquipSlotType.Ring2;

		for( int i = 0; i < itemList.Count; i++ ) {

			item = itemList[i];

			ItemInfo			equipment = character.GetItem( slotType );

			if( equipment != null && (bool)equipment.itemLock == true )
				continue;

			if( item.CanEquipItemOnSlot( slotType ) == false )
				continue;

			if( character.CanEquipmentItem( item ) == false )
				continue;

			if( equipment != null ) {
				if( equipment.GetItemBattlePower() < item.GetItemBattlePower() ) {
					return true;
				}
			}
			else {
				return true;
			}

		}

		return false;

	}
//----------------------------------------------------------------
	public List<SelectItemInfo>			GetEquipAbleItemInfoList( UserCharacterInfo character ) {

		List<SelectItemInfo>			list = new List<SelectItemInfo>(); 

		ItemInfo[]		bestItem = new ItemInfo[(int)eEquipSlotType.COUNT + 1];

		eEquipSlotType		slotType = eEquipSlotType.NONE;

		List<ItemInfo>		itemList = GetItemDataList();
		ItemInfo			item;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];

			if( item.equipmentable == false )
				continue;

			if( character.CanEquipmentItem( item ) == false )
				continue;

			for( int j = 0; j < (int)eEquipSlotType.COUNT; j++ ) {
				slotType = (eEquipSlotType)j;

				if( item.CanEquipItemOnSlot( slotType ) == false )
					continue;

				ItemInfo			equipment = character.GetItem( slotType );

				if( equipment != null && (bool)equipment.itemLock == true )
					continue;

				bool		exist = false;

				// A candidate replaces the current best only if its battle power is strictly
				// higher, so ties keep the earlier item in list order.
				if( bestItem[j] == null ) {
					exist = true;
				}
				else {
					if( bestItem[j].GetItemBattlePower() < item.GetItemBattlePower() ) {
						exist = true;
					}
				}

				if( exist == true ) {

					if( equipment != null ) {
						if( equipment.GetItemBattlePower() < item.GetItemBattlePower() ) {
							// toEquipSlotType is written on the item itself. An item that wins
							// several slots keeps the last slot it won and can appear in several
							// bestItem entries.
							item.toEquipSlotType = slotType;
							bestItem[j] = item;
						}
					}
					else {
						item.toEquipSlotType = slotType;
						bestItem[j] = item;
					}
				}
			}

		}

		slotType = eEquipSlotType.Ring2;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];

			ItemInfo			equipment = character.GetItem( slotType );

			if( equipment != null && (bool)equipment.itemLock == true )
				continue;

			if( item.CanEquipItemOnSlot( slotType ) == false )
				continue;

			if( character.CanEquipmentItem( item ) == false )
				continue;

			// Items already chosen for any slot are skipped, so the Ring2 pass does not propose
			// them again.
			if( System.Array.IndexOf( bestItem, item ) >= 0 )
				continue;

			bool		exist = false;

			if( bestItem[(int)slotType] == null ) {
				exist = true;
			}
			else {
				if( bestItem[(int)slotType].GetItemBattlePower() < item.GetItemBattlePower() ) {
					exist = true;
				}
			}

			if( exist == true ) {

				item.toEquipSlotType = slotType;
				if( equipment != null ) {
					if( equipment.GetItemBattlePower() < item.GetItemBattlePower() ) {
						item.toEquipSlotType = slotType;
						bestItem[(int)slotType] = item;
					}
				}
				else {
					item.toEquipSlotType = slotType;
					bestItem[(int)slotType] = item;
				}
			}

		}

		// The result follows slot-type index order, with empty slots dropped.
		for( int i = 0; i < bestItem.Length; i++ ) {
			if( bestItem[i] == null ) {
				continue;
			}

			list.Add( new SelectItemInfo() { item = bestItem[i] } );
		}

		return list;

	}
//----------------------------------------------------------------
	public void				RemoveItem( ItemInfo item ) {

		// Removal is by reference and frees one entry of capacity.
		item.SetEmpty();
		GetItemDataList().Remove( item );

	}

	public void				Sort() {

		List<ItemInfo>		backupList = new List<ItemInfo>();

		backupList.AddRange( GetItemDataList() );

		// The first true category decides the sort, checked in this order: type, quality,
		// reinforce level, lock. If none is set, the list keeps its order.
		bool[]		filters = Singleton<DataManager>.Instance.GetItemSortOption();

		if( filters[(int)eItemSortOption.OptionItemType] == true ) {
			if( filters[(int)eItemSortOption.OrderByAsc] == true ) {
				// List.Sort is not stable, so ties are broken by quality (higher first), then item
				// ID, then count (larger first).
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = a.GetItemTypeLevel().CompareTo( b.GetItemTypeLevel() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
			else {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = b.GetItemTypeLevel().CompareTo( a.GetItemTypeLevel() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
		}
		else if( filters[(int)eItemSortOption.OptionItemQuality] == true ) {

			if( filters[(int)eItemSortOption.OrderByAsc] == true ) {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					// In quality sorting, the ascending flag compares b to a, putting higher
					// quality first; the other branch puts lower quality first.
					int result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.GetItemTypeLevel().CompareTo( b.GetItemTypeLevel() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
			else {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = a.GetItemQuality().CompareTo( b.GetItemQuality() );
					if( result == 0 )	result = a.GetItemTypeLevel().CompareTo( b.GetItemTypeLevel() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}

		}
		else if( filters[(int)eItemSortOption.OptionItemReinforceLevel] == true ) {
			if( filters[(int)eItemSortOption.OrderByAsc] == true ) {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					// In reinforce-level sorting, the ascending flag likewise compares b to a,
					// putting higher levels first.
					int result = b.reinforceLevel.ToInt().CompareTo( a.reinforceLevel.ToInt() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
			else {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = a.reinforceLevel.ToInt().CompareTo( b.reinforceLevel.ToInt() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
		}
		else if( filters[(int)eItemSortOption.OptionItemLock] == true ) {
			if( filters[(int)eItemSortOption.OrderByAsc] == true ) {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = b.itemLock.ToInt().CompareTo( a.itemLock.ToInt() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}
			else {
				GetItemDataList().Sort( delegate(ItemInfo a, ItemInfo b ) {
					int result = a.itemLock.ToInt().CompareTo( b.itemLock.ToInt() );
					if( result == 0 )	result = b.GetItemQuality().CompareTo( a.GetItemQuality() );
					if( result == 0 )	result = a.itemID.ToInt().CompareTo( b.itemID.ToInt() );
					if( result == 0 )	result = b.count.CompareTo( a.count );
					return result;
				} );
			}

		}

		var itemList = GetItemDataList();
		SortLockItemList( ref itemList );

		// The slots are repainted from the newly ordered list.
		ShowItemSlot();
	}

	/// <summary>
	/// Keeps list order and compares each entry's lock flag with the requested state.
	/// </summary>
	List<ItemInfo>			GetLockItemList( bool searchLockOn ) {
		List<ItemInfo>		list = new List<ItemInfo>();

		for( int i = 0; i < GetItemDataList().Count; i++ ) {
			if( GetItemDataList()[i].itemLock == searchLockOn ) {
				list.Add( GetItemDataList()[i] );
			}
		}

		return list;
	}

	void					SortLockItemList( ref List<ItemInfo> itemList ) {
		List<ItemInfo>		newList = new List<ItemInfo>();
		//잠금 목록 > 보통 목록
		newList.AddRange( GetLockItemList( true ) );
		newList.AddRange( GetLockItemList( false ) );
	}

	/// <summary>
	/// The first pass empties every occupied slot's item. The second fills slots 0 to count-1 with
	/// list entries, so slot position follows list order. Entries beyond the slot count are not
	/// shown.
	/// </summary>
	void					ShowItemSlot() {
		List<ItemInfo>		dataList = GetItemDataList();

		int					dataCount = dataList.Count;
		int					nIndex = 0;

		for( int i = 0; i < slotList.Count; i++ ) {
			InventorySlot		slot = slotList[i];
			if( slot.IsEmpty() == true )
				continue;

			Item				item = slot.GetItem();
			if( item.IsEmpty() == true )
				continue;

			item.SetEmpty( true );
		}


		for( int i = 0; i < slotList.Count; i++ ) {

			if( nIndex < dataCount ) {
				InventorySlot		slot = slotList[i];

				Item				item = slot.GetItem();

				item.SetItem( dataList[nIndex], true, false, true, false, false );
				
				item.SetItemSlot();

				nIndex++;
			}
		}
	}

	public int				GetTotalRowCount() {
		// Reads the saved count; for example, 3 expansions gives 7 rows.
		return DEFAULT_ROW_COUNT + Singleton<DataManager>.Instance.userData.GetExpandedInventoryRowCount();
	}

	/// <summary>
	/// Returns the slot views of other unlocked items with the same quality and reinforce level.
	/// For each category the base belongs to (rune, weapon, armor, accessory), the candidate must
	/// belong to it too.
	/// </summary>
	public List<Item>		GetSynthesisItemList( ItemInfo baseItem ) {
		List<Item>			list = new List<Item>();

		var					itemList = GetItemDataList();
		ItemInfo			item;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];

			if( item == baseItem )
				continue;
			if( item.itemLock == true )
				continue;
			if( item.itemQuality != baseItem.itemQuality )
				continue;
			if( item.reinforceLevel != baseItem.reinforceLevel )
				continue;

			if( baseItem.IsRune() == true && item.IsRune() == false )
				continue;
			if( baseItem.IsWeapon() == true && item.IsWeapon() == false )
				continue;
			if( baseItem.IsArmor() == true && item.IsArmor() == false )
				continue;
			if( baseItem.IsAccessory() == true && item.IsAccessory() == false )
				continue;

			list.Add( item.itemSlot );

		}

		return list;
	}

	public List<Item>		GetJewelryItemList( ItemInfo baseItem ) {
		List<Item>				list = new List<Item>();

		var						itemList = GetItemDataList();
		ItemInfo				item;

		for( int i = 0; i < itemList.Count; i++ ) {
			item = itemList[i];

			if( item.IsJewel() == false )
				continue;

			// Weapon bases accept every jewel. Other bases reject jewels carrying any Attack or
			// Critical stat.
			if( baseItem.IsWeapon() == false ) {
				List<StatAddInfo>		addStatList = item.statAddList;

				bool					exist = false;

				for( int j = 0; j < item.statAddList.Count; j++ ) {
					StatAddInfo			statAddInfo = item.statAddList[j];

					if( statAddInfo.statType == eStatType.Attack || statAddInfo.statType == eStatType.Critical ) {
						exist = true;
						break;
					}
				}

				if( exist == true )
					continue;
			}

			list.Add( item.itemSlot );
		}

		return list;
	}

	/// <summary>
	/// Matches unlocked items by type and quality. Jewels skip the item ID check, a reinforceLevel
	/// of 0 or less accepts any level, and entries in excludeItemList are dropped by reference.
	/// </summary>
	public List<Item>		GetCubeMaterialItemList( List<ItemInfo> excludeItemList, eItemType itemType, eItemID itemID, eItemQuality itemQuality, int reinforceLevel  ) {
		List<Item>			list = new List<Item>();

		var					itemList = GetItemDataList();
		ItemInfo			item;

		for( int i = 0; i < itemList.Count; i++ ) {

			item = itemList[i];

			if( item.itemLock == true )
				continue;
			if( item.itemType != itemType )
				continue;
			if( item.itemQuality != itemQuality )
				continue;

			if( itemType != eItemType.Jewel ) {
				if( item.itemID != itemID )
					continue;
			}

			if( reinforceLevel > 0 ) {
				if( item.reinforceLevel != reinforceLevel ) {
					continue;
				}
			}

			bool				exist = false;

			for( int j = 0; j < excludeItemList.Count; j++ ) {
				if( item == excludeItemList[j] ) {
					exist = true;
					break;
				}
			}

			if( exist == true )
				continue;

			list.Add( item.itemSlot );

		}

		return list;
	}


	public List<Item>		GetSellItemList() {
		List<Item>				list = new List<Item>();

		bool[]					sellOption = Singleton<DataManager>.Instance.GetItemSellOption();

		var						itemList = GetItemDataList();
		ItemInfo				item;

		// Walks from the end, so the result lists items last-to-first.
		for( int i = itemList.Count - 1; i >= 0; i-- ) {
			item = itemList[i];

			// Locked items, Essence, etc items and items with socketed items are never sold.
			if( item.itemLock == true )
				continue;

			if( item.itemID == eItemID.Essence )
				continue;

			if( item.IsEtc() == true )
				continue;

			if( item.HasSocketItem() == true )
				continue;


			// A cleared category option keeps items of that category. Items outside all five
			// categories pass these checks.
			if( sellOption[(int)eItemSellOption.Rune] == false ) {
				if( item.IsRune() == true )
					continue;
			}

			if( sellOption[(int)eItemSellOption.Jewel] == false ) {
				if( item.IsJewel() == true )
					continue;
			}

			if( sellOption[(int)eItemSellOption.Weapon] == false ) {
				if( item.IsWeapon() == true )
					continue;
			}

			if( sellOption[(int)eItemSellOption.Armor] == false ) {
				if( item.IsArmor() == true )
					continue;
			}

			if( sellOption[(int)eItemSellOption.Accessory] == false ) {
				if( item.IsAccessory() == true )
					continue;
			}

			bool					exist = false;

			// An item is added only if a quality option is on and matches its quality; with no
			// quality option on, nothing is returned. For example, only Weapon and QualityB on
			// yields unlocked B-quality weapons and B items outside the five categories.
			bool					enableGradeOption = sellOption[(int)eItemSellOption.QualityC] || sellOption[(int)eItemSellOption.QualityB]|| sellOption[(int)eItemSellOption.QualityA]|| sellOption[(int)eItemSellOption.QualityS];

			if( enableGradeOption == true ) {
				if( sellOption[(int)eItemSellOption.QualityC] == true ) {
					if( item.itemQuality == eItemQuality.C )
						exist = true;
				}
				if( sellOption[(int)eItemSellOption.QualityB] == true ) {
					if( item.itemQuality == eItemQuality.B )
						exist = true;
				}
				if( sellOption[(int)eItemSellOption.QualityA] == true ) {
					if( item.itemQuality == eItemQuality.A )
						exist = true;
				}
				if( sellOption[(int)eItemSellOption.QualityS] == true ) {
					if( item.itemQuality == eItemQuality.S )
						exist = true;
				}
			}

			if( exist == true ) {
				list.Add( item.itemSlot );
			}
		}

		return list;
	}

//----------------------------------------------------------------
// Event
//----------------------------------------------------------------
	#region			Message Box Event
	public void				OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go ) {
		// Only a confirmed expand question acts here. The row is built from the local count before
		// the saved count is raised, and then the expand button is rechecked.
		if( messageBoxType == eMessageBoxType.NeedAssetQuestion ) {
			if( result == eMessageBoxResult.Confirm ) {
				AddRow();
				Singleton<DataManager>.Instance.userData.IncreaseInventoryRowCount();
				InventoryUI.Instance.CheckExpandButton();
			}
		}
	}
	#endregion		//	#region Message Box Event

//---------------------------------------------------------------
// Control
//---------------------------------------------------------------
	#region		Game Api

//----------------------------------------------------------------
	public Item				GetRune() {
		// Returns the slot of the first rune in list order, or null.
		List<ItemInfo>		itemList = GetItemDataList();

		for( int i = 0; i < itemList.Count; i++ ) {
			ItemInfo		item = itemList[i];
			if( item.itemType != eItemType.Rune )
				continue;

			return item.itemSlot;
		}

		return null;
	}

	/// <summary>
	/// Returns the first entry matching ID, quality and reinforce level, or null.
	/// </summary>
	public Item				GetItem( ItemInfo searchItem ) {

		List<ItemInfo>		itemList = GetItemDataList();

		for( int i = 0; i < itemList.Count; i++ ) {
			ItemInfo		item = itemList[i];

			if( item.itemID != searchItem.itemID )
				continue;
			if( item.itemQuality != searchItem.itemQuality )
				continue;
			if( item.reinforceLevel != searchItem.reinforceLevel )
				continue;

			return item.itemSlot;
		}

		return null;
	}

	/// <summary>
	/// Runes are excluded even though they pass the equipment check.
	/// </summary>
	public Item				GetEquipmentItem( eItemQuality itemQuality, eEquipmentType equipmentType, int reinforceLevel ) {

		List<ItemInfo>		itemList = GetItemDataList();

		for( int i = 0; i < itemList.Count; i++ ) {
			ItemInfo		item = itemList[i];

			if( item.IsEquipmentItem() == false )
				continue;
			if( item.IsRune() == true )
				continue;

			if( item.itemQuality != itemQuality )
				continue;
			if( item.equipmentType != equipmentType )
				continue;
			if( item.reinforceLevel != reinforceLevel )
				continue;

			return item.itemSlot;
		}

		return null;
	}

	/// <summary>
	/// Sums units across all stacks with the same ID and quality, ignoring reinforce level.
	/// </summary>
	public int				GetItemCount( ItemInfo searchItem ) {
		List<ItemInfo>		itemList = GetItemDataList();

		int					cnt = 0;

		if( searchItem == null )
			return 0;

		for( int i = 0; i < itemList.Count; i++ ) {
			ItemInfo		item = itemList[i];

			// Meeting a null entry returns 0 at once, discarding any partial sum.
			if( item ==null ) {
				return 0;
			}

			if( item.itemID != searchItem.itemID )
				continue;
			if( item.itemQuality != searchItem.itemQuality )
				continue;

			cnt += item.count;
		}

		return cnt;
	}


	/// <summary>
	/// Sums units of the ID across every quality.
	/// </summary>
	public int				GetItemCount( eItemID itemID ) {
		List<ItemInfo>		itemList = GetItemDataList();

		int					cnt = 0;

		for( int i = 0; i < itemList.Count; i++ ) {
			ItemInfo		item = itemList[i];

			if( item.itemID != itemID )
				continue;

			cnt += item.count;
		}

		return cnt;
	}


	public void				ConsumeItem( eItemID itemID, int count ) {
		long				nOldCount = GetItemCount( itemID );
		int					nChangeCount = count;

		// The stored item for the ID decides which quality and reinforce level the per-unit
		// removal matches.
		ItemInfo			item = ItemData.Instance.GetItem( itemID );

		ConsumeItem( item, count );
	}

	public void				ConsumeItem( ItemInfo item, int count = 1 ) {

		long				nOldCount = GetItemCount( item );
		int					nChangeCount = count;

		// Each call takes one unit. For example, count 3 makes three calls, each from the last
		// matching stack. Calls that find no match change nothing.
		for( ; count > 0; count-- ) {
			ConsumeItem( item );
		}

		// Unlike AddItem, AssetUI receives the negative change rather than the new total.
		SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset( item, nOldCount, -nChangeCount );
	}

	void					ConsumeItem( ItemInfo sourceItem ) {
		List<ItemInfo>		itemList = GetItemDataList();

		// Walks from the end and takes one unit from the last entry matching ID, quality and
		// reinforce level. A stack of 1 removes the entry.
		for( int i = itemList.Count - 1; i >= 0; i-- ) {
			ItemInfo		item = itemList[i];

			if( item.itemID != sourceItem.itemID )
				continue;
			if( item.itemQuality != sourceItem.itemQuality )
				continue;
			if( item.reinforceLevel != sourceItem.reinforceLevel )
				continue;

			if( item.count == 1 ) {
				RemoveItem( item );
				break;
			}

			item.count--;
			item.itemSlot.UpdateInfo();
			break;
		}

	}


	public void				ConsumeSameItem( ItemInfo item, int count = 1 ) {

		long				nOldCount = GetItemCount( item );
		int					nChangeCount = count;

		for( ; count > 0; count-- ) {
			ConsumeSameItem( item );
		}

		SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset( item, nOldCount, -nChangeCount );
	}

	void					ConsumeSameItem( ItemInfo sourceItem ) {
		List<ItemInfo>		itemList = GetItemDataList();

		// Matches by reference only, so only that exact stack is reduced.
		for( int i = itemList.Count - 1; i >= 0; i-- ) {
			ItemInfo		item = itemList[i];

			if( item != sourceItem )
				continue;

			if( item.count == 1 ) {
				RemoveItem( item );
				break;
			}

			item.count--;
			item.itemSlot.UpdateInfo();
			break;
		}

	}
	
	public bool				IsEnoughItem( ItemInfo item, int amount ) {
		// The count ignores reinforce level, so any stacks with the same ID and quality add up
		// toward amount.
		int				count = GetItemCount( item );

		if( count >= amount )
			return true;

		return false;
	}

	void					AutoSell() {
		// It runs only once the game is initialized and unpaused, on frames divisible by 180, and
		// only while auto-extract is enabled.
		if( GameManager.inited == false )
			return;

		if( SingletonMono_Destroyable<GameManager>.Instance.IsPause() == true )
			return;

		if( Time.frameCount % 180 != 0 )
			return;

		if( InventoryUI.Instance.IsEnableAutoExtract() == false )
			return;

		List<Item>			dataList = GetSellItemList();

		for( int i = 0; i < dataList.Count; i++ ) {
			Item			item = dataList[i];

			// A slot in the list may already have lost its item, so it is checked before selling.
			if( item.GetItem() != null ) {
				int				amount = item.GetItem().GetAssetAmountForSell();
				// The sale item is looked up by the ID the sold item reports, and its amount is
				// read before removal.
				ItemInfo		sellItem = ItemData.Instance.GetItem( item.GetItem().GetItemForSell() );

				// Removing first frees an entry, so the sale units can find room. The public
				// AddItem then notifies AssetUI.
				RemoveItem( item.GetItem() );

				AddItem( sellItem, amount );
			}
		}

	}
	#endregion		//#region		Game Api

}
