/*
 * Lists the items InventoryManager picks for selling and, on confirm, removes each one and adds
 * the item and amount it converts into. Show fetches the list and sets the label and button at
 * once, while AddItem builds the rows 0.1 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

// 분해 필터에 맞는 아이템을 한 번에 분해한다.
public class ItemSell : MonoBehaviour
{
    public UILabel title;
    public UILabel info;
    public UILabel buttonLabel;
    public UIButton button;
    public UIGrid grid;
    public GameObject extractFrame;

    List<Item> sellItemList = new List<Item>();

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("아이템 분해");
        buttonLabel.text = Locale.Text("아이템 분해");

        Util.DestroyChild(grid.gameObject, true);
        sellItemList = InventoryManager.Instance.GetSellItemList();

        // The empty-list message shows, and the button is disabled, only when there is nothing to
        // sell.
        info.gameObject.SetActive(sellItemList.Count == 0);
        info.text = Locale.Text("분해할 아이템이 없습니다.");
        button.isEnabled = sellItemList.Count > 0;

        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        for (int i = 0; i < sellItemList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ItemSellItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            // Each row gets a new Item slot showing the same ItemInfo, with the default SetItem
            // flags.
            GameObject itemObject = Util.CreateGameObject(eGamePrefabType.UI, "Item");
            Item item = itemObject.GetComponent<Item>();
            item.SetItem(sellItemList[i].GetItem());

            go.GetComponent<ItemSellItem>().Init(item);
        }

        grid.Reposition();

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemExtract && sellItemList.Count > 0)
        {
            SelectArrow.Instance.DoShow(extractFrame, 300);
        }
    }

    public void OnClick_Extract()
    {
        SoundManager.PlayButtonClick();

        for (int i = 0; i < sellItemList.Count; i++)
        {
            ItemInfo item = sellItemList[i].GetItem();
            // Slots emptied since the list was built are skipped.
            if (item == null)
                continue;

            // The amount and the result item are read before the item is removed from the
            // inventory.
            int getAmount = item.GetAssetAmountForSell();
            ItemInfo getItem = Singleton<ItemData>.Instance.GetItem(item.GetItemForSell());

            InventoryManager.Instance.RemoveItem(item);
            InventoryManager.Instance.AddItem(getItem, getAmount);
        }

        sellItemList.Clear();

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemExtract)
        {
            SelectArrow.Instance.DoHide();
            // Completing the extract mission here also hides its arrow first.
            MissionManager.Instance.SetCompleteCurrentMission();
        }

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 분해 했습니다."), 0, 2.3f);
    }
}
