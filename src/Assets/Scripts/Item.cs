/*
 * Displays one ItemInfo in a slot: icon, quality frame, reinforce level, stack count, and lock and
 * equipped marks. SetItem stores the item together with the flags that decide what a click does.
 * OnClick_Item checks those flags in a fixed order, so a slot set to select inside a picker box
 * never opens the detail view or tooltip.
 */
using UnityEngine;
using Sysanex;

// 아이템 슬롯 (인벤토리, 창고, 장착 슬롯, 보상 표시 등)
public class Item : MonoBehaviour
{
    public UISprite icon;
    public UISprite qualityFrame;
    public UILabel reinforce;
    public GameObject countContainer;
    public UILabel count;
    public GameObject lockIcon;
    public GameObject equippedIcon;
    public UIDragScrollView dragScrollView;

    public event ItemUpdateEventHandler itemUpdateEvent;

    /// <summary>
    /// Null means the slot is empty, and UpdateInfo and clicks then do nothing.
    /// </summary>
    ItemInfo item;

    bool showDetailInfo;
    bool showEquipped;
    bool showCount;
    bool removeOnClick;
    bool showToolTip;
    bool onClickSelect;

    public void SetItem(ItemInfo item, bool showDetailInfo = false, bool showEquipped = false, bool showCount = true, bool removeOnClick = false, bool showToolTip = false)
    {
        this.item = item;
        this.showDetailInfo = showDetailInfo;
        this.showEquipped = showEquipped;
        this.showCount = showCount;
        this.removeOnClick = removeOnClick;
        this.showToolTip = showToolTip;

        gameObject.SetActive(true);
        icon.gameObject.SetActive(true);

        UpdateInfo();
    }

    // 아이템 정보가 이 슬롯을 가리키도록 한다.
    public void SetItemSlot()
    {
        // Stores this slot on the item so other code, such as InventoryUI's quest arrow, can find
        // the slot from the ItemInfo. It needs a non-null item.
        item.itemSlot = this;
    }

    public void UpdateInfo()
    {
        if (item == null)
            return;

        icon.atlas = item.GetAtlas();
        icon.spriteName = item.GetSprite();

        // Equipment always gets the C frame whatever its itemQuality, while other types use their
        // own quality.
        if (item.itemType == eItemType.Equipment)
            qualityFrame.spriteName = Util.GetItemQualityFrame(eItemQuality.C);
        else
            qualityFrame.spriteName = Util.GetItemQualityFrame(item.itemQuality);

        // Reinforce level 0 shows nothing, and level 3 shows "+3".
        if (item.reinforceLevel == 0)
            reinforce.text = string.Empty;
        else
            reinforce.text = string.Format("+{0}", item.reinforceLevel);

        // The count box shows only for stackable items when showCount is set, but the text is
        // written either way.
        countContainer.SetActive(showCount && item.canStack);
        count.text = item.count.ToString();

        lockIcon.SetActive(item.itemLock);
        equippedIcon.SetActive(showEquipped && item.IsEquipped());
    }

    public void SetItemCount(int amount)
    {
        // Shows the box even for non-stackable items; a later UpdateInfo sets it back from the
        // item's flags.
        countContainer.SetActive(true);
        count.text = amount.ToString();
    }

    public void SetEmpty(bool hide = false)
    {
        item = null;

        icon.gameObject.SetActive(false);
        reinforce.text = string.Empty;
        countContainer.SetActive(false);
        lockIcon.SetActive(false);
        equippedIcon.SetActive(false);

        // With hide, the slot itself is also deactivated; otherwise an empty frame stays visible.
        if (hide)
            gameObject.SetActive(false);
    }

    public bool IsEmpty()
    {
        return item == null;
    }

    public ItemInfo GetItem()
    {
        return item;
    }

    public void SetDragScrollView(UIScrollView scrollView)
    {
        dragScrollView.scrollView = scrollView;
    }

    public void SetOnClickSelect(bool onClickSelect)
    {
        this.onClickSelect = onClickSelect;
    }

    public void OnClick_Item()
    {
        if (item == null)
            return;

        SoundManager.PlayButtonClick();

        if (onClickSelect)
        {
            // In select mode the click goes to whichever picker box is open. With any other box
            // open, nothing happens.
            switch (MessageBoxManager.Instance.GetCurrentMessageBoxType())
            {
                case eMessageBoxType.SelectPotionUI:
                    SelectPotionUI.Instance.SetSelect(this);
                    break;
                case eMessageBoxType.CubeItemSelect:
                    CubeItemSelect.Instance.SetSelect(this);
                    break;
                case eMessageBoxType.SynthesisItemSelect:
                    SynthesisItemSelect.Instance.SetSelect(this);
                    break;
                case eMessageBoxType.SocketItemSelect:
                    SocketItemSelect.Instance.SetSelect(this);
                    break;
            }
            return;
        }

        if (removeOnClick)
        {
            // The slot empties itself first, so listeners of itemUpdateEvent receive an already
            // empty slot.
            SetEmpty();

            if (itemUpdateEvent != null)
                itemUpdateEvent(this);
            return;
        }

        if (showDetailInfo)
        {
            // The detail view opens in storage while the world map is shown, otherwise in the bag.
            if (WorldMap.Instance.IsShow())
                StorageUI.Instance.ShowDetailItemInfo(item);
            else
                InventoryUI.Instance.ShowDetailItemInfo(item);
            return;
        }

        if (showToolTip)
        {
            ToolTip.Instance.Show(item, icon.gameObject, ePosDirection.Center);
        }
    }
}
