/*
 * Keeps a player's runes in two slot lists and picks the one matching userData.GetActiveRuneSlot()
 * when items or stats are read. SetData loads a save string in which the two slots' JSON arrays
 * are joined by an underscore, and ToJson writes them back in that form. Each item is rebuilt from
 * its saved ItemInfo through the ItemData singleton. For the player's own data, the active slot's
 * items go to initItemList instead of a slot list, so callers reach them only through
 * GetItemList(true).
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

[Serializable]
public class UserRuneInventoryData
{
    /// <summary>
    /// Supplies the active rune slot. Only the constructor taking UserData sets it; the
    /// parameterless constructor leaves it null, and every slot lookup dereferences it.
    /// </summary>
    private UserData userData;
    /// <summary>
    /// Receives the active slot's items when the player's own data is loaded; ToJson does not write
    /// it.
    /// </summary>
    public List<ItemInfo> initItemList = new List<ItemInfo>();
    /// <summary>
    /// Slot 0 items. It is also where the single-array format puts items when isMine is false.
    /// </summary>
    private List<ItemInfo> itemList = new List<ItemInfo>();
    /// <summary>
    /// Slot 1 items.
    /// </summary>
    private List<ItemInfo> itemList2 = new List<ItemInfo>();

    public UserRuneInventoryData()
    {
    }
    public UserRuneInventoryData(UserData userData)
    {
        this.userData = userData;
    }
    /// <summary>
    /// Passing true returns initItemList. Otherwise the call in the else branch binds to the
    /// parameterless private overload rather than back to this method, so it does not recurse.
    /// Callers outside the class can't see that overload, so they reach this method with the
    /// default false.
    /// </summary>
    public List<ItemInfo> GetItemList(bool getInitList = false)
    {
        if (getInitList)
            return initItemList;
        else
            return GetItemList();
    }
    /// <summary>
    /// Slot 0 maps to itemList; any other slot number maps to itemList2.
    /// </summary>
    private List<ItemInfo> GetItemList()
    {
        if (userData.GetActiveRuneSlot() == 0)
            return this.itemList;
        else
            return this.itemList2;
    }
    /// <summary>
    /// Builds two JSON arrays joined by "]_[": one rune in each slot gives [a]_[b], and two empty
    /// slots give []_[]. SetSaveData runs on each item first so its saved fields are current before
    /// JsonWriter serializes it.
    /// </summary>
    public string ToJson()
    {
        string json = "[";
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetSaveData();
            json += JsonWriter.Serialize(itemList[i]);
            if (i < itemList.Count - 1)
                json += ",";
        }
        // This separator must match the '_' split in SetData.
        json += "]_[";
        for (int i = 0; i < itemList2.Count; i++)
        {
            itemList2[i].SetSaveData();
            json += JsonWriter.Serialize(itemList2[i]);
            if (i < itemList2.Count - 1)
                json += ",";
        }
        json += "]";
        return json;
    }
    /// <summary>
    /// Fills the lists from a ToJson-style string, and an empty string leaves everything unchanged.
    /// Lists are appended to, not cleared, so loading twice duplicates items. When isMine is false,
    /// every item goes to its slot list.
    /// </summary>
    public void SetData(string data, bool isMine = true)
    {
        if (data == string.Empty)
            return;
        // A string with no underscore is read as one array, and its items go to initItemList or
        // itemList. Otherwise only the first two pieces are read, as slot 0 and slot 1.
        var _parseList = data.Split('_');
        if (_parseList.Length == 1)
        {
            var dataArray = JsonReader.Deserialize<ItemInfo[]>(data);
            foreach (var item in dataArray)
            {
                item.LoadSaveData();
                // Each saved entry is replaced by the ItemData item for its itemID, which is then
                // initialized from the saved values.
                var itemData = Singleton<ItemData>.Instance.GetItem(item.itemID);
                itemData.InitItemInfo(item);
                if (isMine)
                    this.initItemList.Add(itemData);
                else
                    this.itemList.Add(itemData);
            }
        }
        else
        {
            {
                var dataArray = JsonReader.Deserialize<ItemInfo[]>(_parseList[0]);
                foreach (var item in dataArray)
                {
                    item.LoadSaveData();
                    var itemData = Singleton<ItemData>.Instance.GetItem(item.itemID);
                    itemData.InitItemInfo(item);
                    if (isMine)
                    {
                        // With active slot 1, for example, slot-0 items go to itemList here and
                        // slot-1 items go to initItemList below.
                        if (this.userData.GetActiveRuneSlot() == 0)
                            this.initItemList.Add(itemData);
                        else
                            this.itemList.Add(itemData);
                    }
                    else
                        this.itemList.Add(itemData);
                }
            }
            {
                var dataArray = JsonReader.Deserialize<ItemInfo[]>(_parseList[1]);
                foreach (var item in dataArray)
                {
                    item.LoadSaveData();
                    var itemData = Singleton<ItemData>.Instance.GetItem(item.itemID);
                    itemData.InitItemInfo(item);
                    if (isMine)
                    {
                        if (this.userData.GetActiveRuneSlot() == 1)
                            this.initItemList.Add(itemData);
                        else
                            this.itemList2.Add(itemData);
                    }
                    else
                        this.itemList2.Add(itemData);
                }
            }
        }
    }
    /// <summary>
    /// Sums over the active slot's list and skips null entries. Each item adds its flat value plus
    /// that flat value scaled by its percentage value. For example, flat 200 and percentage 15 give
    /// 200 + Util.ToLong(200 * 0.15) = 230.
    /// </summary>
    public long GetStatLongValue(Sysanex.eStatType statType)
    {
        long value = 0;
        foreach (var item in this.GetItemList())
        {
            if (item == null)
                continue;
            // Visits the first two eStatValueCalcType values by number, and the switch picks the
            // flat or percentage rule by name.
            for (var valueType = 0; valueType < 2; ++valueType)
            {
                var _statValueType = (eStatValueCalcType)valueType;
                switch (_statValueType)
                {
                    case eStatValueCalcType.Value:
                        value += item.GetStatLongValue(statType, _statValueType);
                        break;
                    case eStatValueCalcType.Percentage:
                        value += Util.ToLong(item.GetStatLongValue(statType, eStatValueCalcType.Value) * ((float)item.GetStatLongValue(statType, _statValueType) / 100f));
                        break;
                }
            }
        }
        return value;
    }
    /// <summary>
    /// Adds up each non-null item's float stat in the active slot, without the flat/percentage
    /// split that GetStatLongValue uses.
    /// </summary>
    public float GetStatFloatValue(Sysanex.eStatType statType)
    {
        float value = 0;
        foreach (var item in this.GetItemList())
        {
            if (item == null)
                continue;
            value += item.GetStatFloatValue(statType);
        }
        return value;
    }
}
