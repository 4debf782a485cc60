/*
 * Runs the bag menu. It sets up the equipment and rune inventories and shows either their item
 * lists or, in place of the list, the detail view of one item. It keeps the new-equipment badge
 * and the slot expansion prices up to date, and opens option, sell and other boxes with itself as
 * the result handler. Init must run before Show, since it initializes both inventory managers.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 메인 메뉴의 가방 화면
public class InventoryUI : SingletonMono_Destroyable<InventoryUI>, iMenu, iMessageBox
{
    public GameObject main;
    public GameObject content;
    public DetailItemInfo detailItemInfo;
    public CharacterInventoryUI characterInventory;

    public GameObject expandInventoryButton;
    public UILabel expandInventoryAmount;
    public UILabel expandRuneAmount;

    public GameObject newEquipIcon;
    public GameObject characterInventoryFrame;
    public GameObject sellFrame;

    public void Init()
    {
        InventoryManager.Instance.Init();
        RuneInventoryManager.Instance.Init();

        CheckExpandButton();
        CheckExistNewEquip();
    }

    public void Show(bool reload = false)
    {
        main.SetActive(true);

        // Clears the shared asset bar without adding any asset for this menu.
        SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();

        // With reload, the bag is re-sorted before both inventories are redrawn.
        if (reload)
            InventoryManager.Instance.Sort();

        JustShow(true);
        CheckExistNewEquip();
        ShowQuestArrow();
    }

    public void Hide()
    {
        HideAll();
        main.SetActive(false);
    }

    // 가방 위에 떠 있는 창(아이템 상세 정보, 캐릭터 정보)을 닫는다.
    public void HideAll()
    {
        if (detailItemInfo.IsShow())
            detailItemInfo.Hide();

        if (characterInventory.IsShow())
            characterInventory.Hide();

        // Leaves the item list visible again once the overlays are closed.
        content.SetActive(true);
    }

    // 아이템 목록을 다시 보여준다.
    public void JustShow(bool resetView = false)
    {
        content.SetActive(true);

        // Only resetView redraws the two inventories; otherwise the list is just made visible
        // again.
        if (resetView)
        {
            InventoryManager.Instance.Show();
            RuneInventoryManager.Instance.Show();
        }
    }

    public void ShowDetailItemInfo(ItemInfo item)
    {
        // The list is hidden while the detail view is open, and HideAll or JustShow brings it
        // back.
        content.SetActive(false);
        detailItemInfo.Show(item);
    }

    public void UpdateItemInfo()
    {
        if (detailItemInfo.IsShow())
            detailItemInfo.UpdateInfo();
    }

    public void CheckExistNewEquip()
    {
        bool exist = false;

        List<UserCharacterInfo> heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);
        // The badge is on when any purchased hero has an item it could auto-equip, and the scan
        // stops at the first such hero.
        for (int i = 0; i < heroList.Count; i++)
        {
            if (InventoryManager.Instance.ExistAutoEquipItem(heroList[i]))
            {
                exist = true;
                break;
            }
        }

        newEquipIcon.SetActive(exist);
    }

    public void CheckExpandButton()
    {
        expandInventoryAmount.text = Singleton<DataManager>.Instance.userData.GetAmountForExpandInventorySlot().ToString();
        expandRuneAmount.text = Singleton<DataManager>.Instance.userData.GetAmountForExpandRuneSlot().ToString();
    }

    public bool IsEnableAutoExtract()
    {
        return Singleton<DataManager>.Instance.userData.userSaveData.IsRemainAutoExtractTime();
    }

    public void ShowQuestArrow()
    {
        if (main.activeSelf == false)
            return;

        switch (MissionManager.Instance.GetCurrentMissionID())
        {
            case eMissionID.AutoEquipItem:
                SelectArrow.Instance.DoShow(characterInventoryFrame, 300);
                break;

            case eMissionID.ItemExtract:
                SelectArrow.Instance.DoShow(sellFrame, 300);
                break;

            case eMissionID.RuneEquip:
                {
                    // No arrow is shown when there is no rune to point at.
                    Item rune = InventoryManager.Instance.GetRune();
                    if (rune != null)
                        SelectArrow.Instance.DoShow(rune.gameObject, 300);
                }
                break;

            case eMissionID.ItemReinforce:
                {
                    List<ItemInfo> itemList = Singleton<DataManager>.Instance.userData.userInventoryData.GetItemList();
                    // Points at the slot of the first equipment item that is not a rune, using the
                    // itemSlot back-reference that Item.SetItemSlot sets. With no such item, no
                    // arrow is shown.
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        if (itemList[i].IsEquipmentItem() == false || itemList[i].IsRune())
                            continue;

                        SelectArrow.Instance.DoShow(itemList[i].itemSlot.gameObject, 300);
                        break;
                    }
                }
                break;
        }
    }

    public void OnClick_SortOption()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemSortOption);
    }

    public void OnClick_SellFilter()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemSellFilter);
    }

    public void OnClick_Sell()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemSell);
    }

    public void OnClick_AutoExtract()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.AutoExtract);
    }

    public void OnClick_MagicCube()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.MagicCube);
    }

    public void OnClick_RuneStatInfo()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.RuneStatInfo);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.ItemSortOption)
        {
            // Sorting happens only on Confirm. Selling rechecks the badge whatever the result, and
            // the arrow is refreshed after every box.
            if (result == eMessageBoxResult.Confirm)
                InventoryManager.Instance.Sort();
        }
        else if (messageBoxType == eMessageBoxType.ItemSell)
        {
            CheckExistNewEquip();
        }

        ShowQuestArrow();
    }
}
