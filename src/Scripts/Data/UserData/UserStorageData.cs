/*
 * Holds stored items in one list. SetData rebuilds each saved entry through the ItemData singleton
 * into initItemList, while GetItemList and ToJson work on itemList.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

[Serializable]
public class UserStorageData
{
    public List<ItemInfo> initItemList = new List<ItemInfo>();
    private List<ItemInfo> itemList = new List<ItemInfo>();

    public UserStorageData()
    {
    }

    public List<ItemInfo> GetItemList()
    {
        return itemList;
    }
    /// <summary>
    /// Calls SetSaveData on each item before writing them as one JSON array.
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
        json += "]";
        return json;
    }
    /// <summary>
    /// An empty string is ignored. Entries are appended without clearing, so repeated loads
    /// duplicate them.
    /// </summary>
    public void SetData(string data)
    {
        if (data == string.Empty)
            return;
        var dataArray = JsonReader.Deserialize<ItemInfo[]>(data);
        foreach (var item in dataArray)
        {
            item.LoadSaveData();
            var itemData = Singleton<ItemData>.Instance.GetItem(item.itemID);
            itemData.InitItemInfo(item);
            this.initItemList.Add(itemData);
        }
    }
}
