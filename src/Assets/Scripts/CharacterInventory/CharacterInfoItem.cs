/*
 * Shows one hero's stats, battle power and equipment slots, and carries out equipping and
 * unequipping against both the hero data and the inventory. SetHero must run first: it stores the
 * hero, fills the stat name column, builds the slot views and calls UpdateInfo. Every equip path
 * calls UpdateInfo again to refresh the value column and battle power. Equipping into an occupied
 * slot swaps the two items' data fields in place, while equipping into an empty slot equips a copy
 * and removes the original from the inventory. Unequipping hands a copy back to the inventory and
 * empties the slot's item object.
 */
using Sysanex;
using System.Collections.Generic;
using UnityEngine;

public class CharacterInfoItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel heroName;
    public UILabel statType;
    public UILabel statValue;
    public UILabel battlePowerLabel;
    public UILabel battlePowerValue;
    /// <summary>
    /// Parent objects for the equipment slot views. CreateItemSlot fills each with one Item prefab,
    /// and itemSlot uses the same index, an eEquipSlotType cast to int.
    /// </summary>
    public GameObject[] slot = new GameObject[10];

    private UserCharacterInfo hero;
    private bool showItemDetailInfo;

    private Item[] itemSlot = new Item[10];
    private Item[] runeSlot = new Item[6];

    public void SetHero(UserCharacterInfo hero, bool showItemDetailInfo = true)
    {
        this.hero = hero;
        this.showItemDetailInfo = showItemDetailInfo;
        icon.spriteName = hero.unitID.ToString().ToLower();
        heroName.text = hero.GetHeroName();

        statType.text = string.Empty;
        // Fourteen stat types, 0 through 13, are joined by line breaks with none after the last,
        // so this column lines up row for row with the values UpdateInfo writes.
        for (int i = 0; i < 14; i++)
        {
            statType.text += Util.GetStatName((eStatType)i, hero.GetJob());
            if (i < 13)
            {
                statType.text += "\r\n";
            }
        }

        battlePowerLabel.text = Locale.Text("전투력");

        CreateItemSlot();
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // UpdateInfo may run before SetHero; with no hero it does nothing.
        if (hero == null)
        {
            return;
        }

        statValue.text = string.Empty;
        for (int i = 0; i < 14; i++)
        {
            statValue.text += Singleton<StatData>.Instance.GetStatString((eStatType)i, hero, eCharacterStatType.All, 0, 1f, false);
            if (i < 13)
            {
                statValue.text += "\r\n";
            }
        }

        long battlePower = hero.GetTotalBattlePower();
        // Above ten million the value is shown in thousands with a k suffix. Integer division
        // drops the remainder, so 12,345,678 becomes 12345 before formatting.
        if (battlePower > 10000000)
        {
            battlePower /= 1000;
            battlePowerValue.text = string.Format("{0}k", battlePower.ToNumberFormat());
        }
        else
        {
            battlePowerValue.text = battlePower.ToNumberFormat();
        }

        // Refreshes the window's auto-equip button, because every equip and unequip path ends
        // here.
        CharacterInventoryUI.Instance.UpdateAutoEquipButton();
    }

    private void CreateItemSlot()
    {
        for (int i = 0; i < slot.Length; i++)
        {
            // Old Item views are destroyed first so that repeated SetHero calls don't stack views
            // in a slot.
            Util.DestroyChild(slot[i], true);
        }

        for (int i = 0; i < slot.Length; i++)
        {
            GameObject itemObject = Util.CreateGameObject(eGamePrefabType.UI, "Item");
            itemObject.transform.SetParent(slot[i].transform);
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;
            itemSlot[i] = itemObject.GetComponent<Item>();
        }

        // Entry i of the hero's item list is shown in view i, so list order is taken as slot
        // order. Null and unequipped entries leave their view empty.
        ItemInfoClass[] list = hero.GetCharacterItemList();
        for (int i = 0; i < list.Length; i++)
        {
            ItemInfo itemInfo = (ItemInfo)list[i];
            if (itemInfo == null)
            {
                continue;
            }

            if (itemInfo.IsEquipped() == false)
            {
                continue;
            }

            itemSlot[i].SetItem(itemInfo, showItemDetailInfo, showItemDetailInfo);
            itemSlot[i].SetItemSlot();
        }
    }

    /// <summary>
    /// Equips each listed item into its toEquipSlotType slot, deferring the refresh to one
    /// UpdateInfo call after the loop.
    /// </summary>
    public void SetAutoEquipItem(List<ItemInfo> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemInfo fromItem = itemList[i];
            ItemInfo pastItem = itemSlot[(int)fromItem.toEquipSlotType].GetItem();
            if (pastItem != null)
            {
                // The copy keeps the equipped item's old fields so the two items can swap. The
                // slot's object takes the incoming data, the inventory object takes the old data,
                // and both views refresh. No object moves between hero and inventory; only their
                // field values change hands.
                ItemInfo tmp = pastItem.ShallowCopy();

                pastItem.itemID = fromItem.itemID;
                pastItem.itemQuality = fromItem.itemQuality;
                pastItem.reinforceLevel = fromItem.reinforceLevel;
                pastItem.itemLock = fromItem.itemLock;
                pastItem.armorType = fromItem.armorType;
                pastItem.weaponType = fromItem.weaponType;
                pastItem.socketCount = fromItem.socketCount;
                pastItem.socketItem = fromItem.socketItem;
                pastItem.SetData();
                pastItem.itemSlot.UpdateInfo();

                fromItem.itemID = tmp.itemID;
                fromItem.itemQuality = tmp.itemQuality;
                fromItem.reinforceLevel = tmp.reinforceLevel;
                fromItem.itemLock = tmp.itemLock;
                fromItem.armorType = tmp.armorType;
                fromItem.weaponType = tmp.weaponType;
                fromItem.socketCount = tmp.socketCount;
                fromItem.socketItem = tmp.socketItem;
                fromItem.SetData();
                fromItem.itemSlot.UpdateInfo();
            }
            else
            {
                // For an empty slot a copy is equipped and the original leaves the inventory, so
                // hero and inventory don't hold the same object.
                ItemInfo itemInfo = fromItem.ShallowCopy();
                SetEquipItem(itemInfo, itemInfo.toEquipSlotType, false);
                InventoryManager.Instance.RemoveItem(fromItem);
            }
        }

        UpdateInfo();
    }

    public void SetSingleEquipItem(ItemInfo item, bool updateInfo = true)
    {
        // The slot comes from the hero's own slot rule for this item.
        eEquipSlotType type = hero.GetEquipmentSlotType(item);
        SetSingleEquipItem(item, type, updateInfo);
    }

    void SetSingleEquipItem(ItemInfo item, eEquipSlotType slot, bool updateInfo = true)
    {
        if (itemSlot[(int)slot].GetItem() != null)
        {
            ItemInfo pastItem = itemSlot[(int)slot].GetItem();
            ItemInfo tmp = pastItem.ShallowCopy();

            pastItem.itemID = item.itemID;
            pastItem.itemQuality = item.itemQuality;
            pastItem.reinforceLevel = item.reinforceLevel;
            pastItem.itemLock = item.itemLock;
            pastItem.armorType = item.armorType;
            pastItem.weaponType = item.weaponType;
            pastItem.socketCount = item.socketCount;
            pastItem.socketItem = item.socketItem;
            pastItem.SetData();
            pastItem.itemSlot.UpdateInfo();

            item.itemID = tmp.itemID;
            item.itemQuality = tmp.itemQuality;
            item.reinforceLevel = tmp.reinforceLevel;
            item.itemLock = tmp.itemLock;
            item.armorType = tmp.armorType;
            item.weaponType = tmp.weaponType;
            item.socketCount = tmp.socketCount;
            item.socketItem = tmp.socketItem;
            item.SetData();
            item.itemSlot.UpdateInfo();
        }
        else
        {
            ItemInfo itemInfo = item.ShallowCopy();
            hero.EquipItem(itemInfo, slot);
            itemSlot[(int)slot].SetItem(itemInfo);
            itemSlot[(int)slot].SetItemSlot();

            InventoryManager.Instance.RemoveItem(item);
        }

        if (updateInfo)
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Unlike SetSingleEquipItem, this path never swaps: the private overload first returns any
    /// item already in the slot to the inventory.
    /// </summary>
    public void SetEquipItem(ItemInfo item, bool updateInfo = true)
    {
        eEquipSlotType slot = hero.GetEquipmentSlotType(item);
        SetEquipItem(item.ShallowCopy(), slot, updateInfo);
        InventoryManager.Instance.RemoveItem(item);
    }

    private void SetEquipItem(ItemInfo item, eEquipSlotType slot, bool updateInfo = true)
    {
        // Unequips the current occupant, if any, before the new item takes the slot; RemoveItem
        // ignores null.
        RemoveItem(itemSlot[(int)slot].GetItem());

        hero.EquipItem(item, slot);
        itemSlot[(int)slot].SetItem(item);
        itemSlot[(int)slot].SetItemSlot();

        if (updateInfo)
        {
            UpdateInfo();
        }
    }

    public void RemoveItem(ItemInfo item, bool updateInfo = false)
    {
        if (item == null)
        {
            return;
        }

        hero.UnequipItem(item);
        // A copy goes to the inventory before SetEmpty clears the original, which the slot view
        // still holds, so the inventory entry keeps the item's data.
        InventoryManager.Instance.AddItem(item.ShallowCopy(), 1);
        item.SetEmpty();
        if (updateInfo)
        {
            UpdateInfo();
        }
    }

    public UserCharacterInfo GetHero()
    {
        return hero;
    }
}
