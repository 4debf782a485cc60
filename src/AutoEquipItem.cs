/*
 * Message box that previews an automatic equip: it builds ten empty item slots, fills the slot
 * matching each suggested item's target equip slot, and lets the player confirm. Each filled
 * slot's update event re-checks whether anything is left to equip. OnClick_Equip passes the
 * remaining items to the character inventory. When the current mission is the auto-equip step, an
 * arrow points at the button and confirming completes the mission.
 */
using UnityEngine;
using System.Collections;
using Sysanex;
using System.Collections.Generic;
using CodeStage;

public class AutoEquipItem : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UISprite weaponIcon;
    public UILabel info;
    public UIButton okButton;
    public UILabel cancelLabel;
    public UILabel okLabel;
    public UIGrid grid;

    Item[] itemSlot = new Item[EQUIP_SLOT_COUNT];
    const int EQUIP_SLOT_COUNT = 10;

    public void Show(List<SelectItemInfo> itemList)
    {
        Util.SetTitleFont(this.title);
        title.text = Locale.Text("자동 장착");

        info.text = Locale.Text("* 아이템의 전투력이 더 높은 아이템으로 교체됩니다.");
        cancelLabel.text = Locale.Text("취소");
        okLabel.text = Locale.Text("장착");

        okButton.isEnabled = true;

        StartCoroutine(coCrateItemSlot(itemList));
    }

    IEnumerator coCrateItemSlot(List<SelectItemInfo> itemList)
    {
        Util.DestroyChild(grid.gameObject);
        // The frame wait lets the destroyed children go before the new slots are added and the
        // grid is repositioned.
        yield return null;
        for (int i = 0; i < EQUIP_SLOT_COUNT; i++)
        {
            GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "Item");
            item.transform.SetParent(grid.transform);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            Item itemComponent = item.GetComponent<Item>();
            itemSlot[i] = itemComponent;

            itemComponent.SetEmpty();
        }

        grid.Reposition();

        for (int i = 0; i < itemList.Count; i++)
        {
            SelectItemInfo itemInfo = itemList[i];

            // Each item lands at the index of its toEquipSlotType, which must be below 10; a
            // second item for the same slot replaces the first and subscribes the handler again.
            itemSlot[(int)itemInfo.item.toEquipSlotType].SetItem(itemInfo.item, false, false, false, true);
            itemSlot[(int)itemInfo.item.toEquipSlotType].itemUpdateEvent += new ItemUpdateEventHandler(AutoEquipItem_itemUpdateEvent);
        }

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.AutoEquipItem)
        {
            SelectArrow.Instance.DoShow(okButton.gameObject, 3000);
        }
    }

    private void AutoEquipItem_itemUpdateEvent(Item item)
    {
        // OK stays enabled while at least one slot still holds an item.
        bool newSelect = false;

        for (int i = 0; i < itemSlot.Length; i++)
        {
            Item slotItem = itemSlot[i];
            if (slotItem.IsEmpty() == false)
            {
                newSelect = true;
                break;
            }
        }

        okButton.isEnabled = newSelect;
    }

    public void OnClick_Equip()
    {
        SoundManager.PlayButtonClick();

        List<ItemInfo> itemList = new List<ItemInfo>();
        for (int i = 0; i < itemSlot.Length; i++)
        {
            Item item = itemSlot[i];
            // Empty slots are skipped, so only the items still shown are equipped.
            if (item.IsEmpty())
                continue;

            itemList.Add(item.GetItem());
        }

        CharacterInventoryUI.Instance.characterInfoItem.SetAutoEquipItem(itemList);
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

        // On the mission step the mission is completed instead of showing the toast.
        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.AutoEquipItem)
        {
            SelectArrow.Instance.DoHide();
            MissionManager.Instance.SetCompleteCurrentMission();
        }
        else
        {
            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 장착 했습니다."), 0, 2.3f);
        }
    }

    #region iMessageBox

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }

    #endregion
}
