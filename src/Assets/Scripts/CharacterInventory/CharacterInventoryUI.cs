/*
 * Runs the character inventory window: opening and closing it, moving between purchased heroes
 * with buttons or swipes, switching equipment slot sets, and the auto-equip and unequip-all
 * buttons. The hero on show is kept in two places, selectedHero here and the hero held by
 * characterInfoItem, and SetCharacterInventory sets both. Prev and next are found from
 * characterInfoItem's hero by its index in the purchased list. Show pauses the game and subscribes
 * to swipes, and only Hide undoes both, so each Show needs a matching Hide. Auto-equip is
 * confirmed through a message box whose answer comes back in OnResult.
 */
using System.Collections.Generic;
using UnityEngine;

// 캐릭터 인벤토리 (영웅 => 오른쪽 하단 인벤토리 버튼)
public class CharacterInventoryUI : SingletonMono_Destroyable<CharacterInventoryUI>, iMessageBox
{
    public GameObject window;
    public UIButton prev;
    public UIButton next;
    public UIButton autoEquip;
    public UILabel autoEquipLabel;

    public CharacterInfoItem characterInfoItem;
    public CharacterInventoryList characterInventoryList;
    public GameObject autoEquipFrame;
    public UILabel title;
    public UISprite[] slotFrame;
    public UILabel allUnEquipLabel;

    bool show = false;
    UserCharacterInfo selectedHero;

    /// <summary>
    /// Refreshes the auto-equip button only on every 60th frame.
    /// </summary>
    public void BattleUpdate()
    {
        if (Time.frameCount % 60 != 0)
        {
            return;
        }

        UpdateAutoEquipButton();
    }

    public void ShowOrHide()
    {
        // During the auto-equip mission the guide arrow is hidden on each open or close;
        // ShowAutoEquipArrow shows it again after opening.
        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.AutoEquipItem)
        {
            SelectArrow.Instance.DoHide();
        }

        if (IsShow())
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    private void DeviceManager_wipeEvent(eSwipeDirection direction)
    {
        // Swipes are ignored while a reinforce, promotion or synthesis box is open.
        if (MessageBoxManager.Instance.GetCurrentMessageBoxType() == eMessageBoxType.ItemReinforce
            || MessageBoxManager.Instance.GetCurrentMessageBoxType() == eMessageBoxType.ReinforceProgress
            || MessageBoxManager.Instance.GetCurrentMessageBoxType() == eMessageBoxType.ItemPromotion
            || MessageBoxManager.Instance.GetCurrentMessageBoxType() == eMessageBoxType.ItemPromotionProgress
            || MessageBoxManager.Instance.GetCurrentMessageBoxType() == eMessageBoxType.ItemSynthesis
            )
        {
            return;
        }

        // A left swipe goes to the previous hero and a right swipe to the next, each only when its
        // button is enabled, so swiping past either end does nothing.
        if (direction == eSwipeDirection.Left)
        {
            if (prev.isEnabled)
            {
                SetPrev();
            }
        }
        else if (direction == eSwipeDirection.Right)
        {
            if (next.isEnabled)
            {
                SetNext();
            }
        }
    }

    public void Show()
    {
        GameManager.Instance.SetPause(true);

        DeviceManager.wipeEvent += DeviceManager_wipeEvent;
        show = true;
        UIManager.Instance.PopupAnimation(window, window);
        characterInventoryList.Show();
        Util.SetTitleFont(title);
        title.text = Locale.Text("캐릭터 정보");
        autoEquipLabel.text = Locale.Text("자동 장착");
        allUnEquipLabel.text = Locale.Text("장착 해제");
        // Prev starts disabled; UpdateButton sets both buttons once a hero is loaded.
        prev.isEnabled = false;

        // Invoke calls the method by its name string, half a second after opening.
        Invoke("ShowAutoEquipArrow", 0.5f);
    }

    private void ShowAutoEquipArrow()
    {
        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.AutoEquipItem)
        {
            SelectArrow.Instance.DoShow(autoEquipFrame, 300);
        }
    }

    public void Hide()
    {
        // An inactive window returns here without unsubscribing or unpausing.
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        DeviceManager.wipeEvent -= DeviceManager_wipeEvent;

        GameManager.Instance.SetPause(false);

        show = false;
        UIManager.Instance.PopupAnimation(window, window, PopupAnimationType.Close);
        characterInventoryList.Hide();

        InventoryUI.Instance.ShowQuestArrow();
        InventoryUI.Instance.CheckExistNewEquip();
    }

    public bool IsShow()
    {
        return show;
    }

    public void SetCharacterInventory(UserCharacterInfo hero)
    {
        characterInfoItem.SetHero(hero);

        selectedHero = hero;

        // Called again because SetHero's own refresh ran while selectedHero still held the
        // previous hero.
        UpdateAutoEquipButton();

        UpdateButton();
        UpdateSlotButton();
    }

    public void OnClick_Hide()
    {
        // Clearing the hero makes UpdateAutoEquipButton do nothing until another hero is loaded.
        selectedHero = null;

        SoundManager.PlayButtonClick();
        Hide();
    }

    public void OnClick_AutoEquip()
    {
        SoundManager.PlayButtonClick();

        if (InventoryUI.Instance.detailItemInfo.IsShow())
        {
            InventoryUI.Instance.detailItemInfo.Hide();
            InventoryUI.Instance.JustShow();
        }

        // With no equippable items, no message box is shown.
        var list = InventoryManager.Instance.GetEquipAbleItemInfoList(selectedHero);
        if (list.Count == 0)
        {
            return;
        }

        MessageBoxManager.Instance.Show(this, eMessageBoxType.AutoEquipItem, list);
    }

    public void OnClick_AllUnEquip()
    {
        SoundManager.PlayButtonClick();

        var list = selectedHero.GetCharacterItemList();
        if (list.Length > 0)
        {
            if (InventoryUI.Instance.detailItemInfo.IsShow())
            {
                InventoryUI.Instance.detailItemInfo.Hide();
                InventoryUI.Instance.JustShow();
            }
        }

        for (int i = 0; i < list.Length; i++)
        {
            ItemInfo item = (ItemInfo)list[i];

            // Each removal needs a free inventory slot. When none is left, the loop stops with a
            // toast and the remaining items stay equipped.
            if (InventoryManager.Instance.GetEmptySlotCount() == 0)
            {
                Toast.Instance.Show(eToastType.NormalMessage, eToastMessage.FullInventory, 2.3f);
                break;
            }

            characterInfoItem.RemoveItem(item, true);
        }
    }

    public void OnClick_Prev()
    {
        SoundManager.PlayButtonClick();

        SetPrev();
    }

    void SetPrev()
    {
        var hero = GetPrevHero();
        SetCharacterItem(hero);
    }

    void SetCharacterItem(UserCharacterInfo hero)
    {
        SetCharacterInventory(hero);
        CharacterInventoryList.Instance.SetSelectHero(hero);

        // If the detail panel shows an equipped item, it is closed and the inventory shown again;
        // any item it shows is then refreshed.
        if (InventoryUI.Instance.detailItemInfo.GetItem() != null)
        {
            if (InventoryUI.Instance.detailItemInfo.GetItem().IsEquipped())
            {
                InventoryUI.Instance.detailItemInfo.Hide();
                InventoryUI.Instance.JustShow(true);
            }

            InventoryUI.Instance.detailItemInfo.UpdateInfo();
        }

        UpdateButton();
        UpdateSlotButton();
    }

    public void OnClick_Next()
    {
        SoundManager.PlayButtonClick();

        SetNext();
    }

    void SetNext()
    {
        var hero = GetNextHero();
        SetCharacterItem(hero);
    }

    /// <summary>
    /// Each button is enabled only when a hero exists on that side of the current one in the
    /// purchased list.
    /// </summary>
    void UpdateButton()
    {
        var prev = GetPrevHero();
        var next = GetNextHero();
        if (prev == null)
        {
            this.prev.isEnabled = false;
        }
        else
        {
            this.prev.isEnabled = true;
        }

        if (next == null)
        {
            this.next.isEnabled = false;
        }
        else
        {
            this.next.isEnabled = true;
        }
    }

    public void UpdateAutoEquipButton()
    {
        if (selectedHero == null)
        {
            return;
        }

        autoEquip.isEnabled = IsExistAutoEquipItem(selectedHero);
    }

    public bool IsExistAutoEquipItem(UserCharacterInfo hero)
    {
        return InventoryManager.Instance.ExistAutoEquipItem(hero);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.AutoEquipItem)
        {
            // Confirming refreshes the button; any other answer shows the mission arrow again if
            // that mission is current.
            if (result == eMessageBoxResult.Confirm)
            {
                UpdateAutoEquipButton();
            }
            else
            {
                ShowAutoEquipArrow();
            }
        }
    }

    UserCharacterInfo GetPrevHero()
    {
        List<UserCharacterInfo> tmpList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);
        for (int i = 0; i < tmpList.Count; i++)
        {
            // Heroes are compared by reference; if the current hero is first or not in the list,
            // the result is null.
            if (characterInfoItem.GetHero() == tmpList[i])
            {
                if ((i - 1) < 0)
                {
                    return null;
                }

                return tmpList[i - 1];
            }
        }

        return null;
    }

    UserCharacterInfo GetNextHero()
    {
        List<UserCharacterInfo> tmpList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);
        for (int i = 0; i < tmpList.Count; i++)
        {
            // Heroes are compared by reference; if the current hero is last or not in the list,
            // the result is null.
            if (characterInfoItem.GetHero() == tmpList[i])
            {
                if ((i + 1) >= tmpList.Count)
                {
                    return null;
                }

                return tmpList[i + 1];
            }
        }
        return null;
    }

    public bool CanEquipItem(ItemInfo item)
    {
        if (selectedHero == null)
        {
            return false;
        }

        return selectedHero.CanEquipmentItem(item);
    }

    public void OnClick_Slot1()
    {
        SoundManager.PlayButtonClick();

        // Switches the hero's active slot set, then reloads the same hero so the views and buttons
        // match the new set.
        selectedHero.SetActiveSlotIndex(0);
        SetCharacterItem(selectedHero);
    }

    public void OnClick_Slot2()
    {
        SoundManager.PlayButtonClick();

        selectedHero.SetActiveSlotIndex(1);
        SetCharacterItem(selectedHero);
    }

    void UpdateSlotButton()
    {
        // Active index 0 gives slot 0 the off sprite and slot 1 the on sprite; index 1 gives the
        // reverse.
        if (selectedHero.GetActiveSlotIndex() == 0)
        {
            slotFrame[0].spriteName = "button_off";
            slotFrame[1].spriteName = "button_on";
        }
        else
        {
            slotFrame[0].spriteName = "button_on";
            slotFrame[1].spriteName = "button_off";
        }

        // The sprite names are copied into each button's normalSprite so the button's own state
        // changes restore them.
        slotFrame[0].GetComponent<UIButton>().normalSprite = slotFrame[0].spriteName;
        slotFrame[1].GetComponent<UIButton>().normalSprite = slotFrame[1].spriteName;
    }
}
