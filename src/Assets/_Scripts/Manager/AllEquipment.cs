/*
 * Lists every equipment item the player holds. Show sets the title, hides the empty notice and
 * clears the grid, then AddItem runs a tenth of a second later. AddItem gathers the equipped items
 * of purchased heroes, then the equipment in the inventory, and makes one Item row for each that
 * drags the scroll view. The notice appears only when nothing was found.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

// 가지고 있는 모든 장비 (가방과 영웅들이 장착한 장비)
public class AllEquipment : MonoBehaviour
{
    public UIPanel mainPanel;
    public UIPanel panel;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UILabel title;
    public UILabel info;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("모든 장비");

        // One depth above the main panel, so this panel draws over it.
        panel.depth = mainPanel.depth + 1;
        info.gameObject.SetActive(false);

        Util.DestroyChild(grid.gameObject, true);
        // Invoke finds AddItem by its name string, and the delay lets the destroyed rows go first.
        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        List<ItemInfo> equipmentList = new List<ItemInfo>();

        List<UserCharacterInfo> heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);
        for (int i = 0; i < heroList.Count; i++)
        {
            ItemInfoClass[] itemList = heroList[i].GetCharacterItemList();
            for (int j = 0; j < itemList.Length; j++)
            {
                ItemInfo item = (ItemInfo)itemList[j];
                // Empty slots and items flagged as not equipped are skipped.
                if (item == null || item.IsEquipped() == false)
                    continue;

                equipmentList.Add(item);
            }
        }

        List<ItemInfo> inventoryList = Singleton<DataManager>.Instance.userData.userInventoryData.GetItemList();
        for (int i = 0; i < inventoryList.Count; i++)
        {
            if (inventoryList[i].IsEquipmentItem())
                equipmentList.Add(inventoryList[i]);
        }

        for (int i = 0; i < equipmentList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "Item");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;

            Item item = go.GetComponent<Item>();
            item.SetItem(equipmentList[i], false, true, false, false, true);
            item.SetDragScrollView(scrollView);
        }

        // The notice text is set whether or not it shows.
        info.gameObject.SetActive(equipmentList.Count == 0);
        info.text = Locale.Text("장비가 없습니다.");

        grid.Reposition();
    }
}
