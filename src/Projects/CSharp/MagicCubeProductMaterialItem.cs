/*
 * One material slot in the cube's recipe view. A slot is either empty, showing the plus, or holds
 * one ItemInfo, showing its icon and a remove button. Clicking an empty slot opens the cube item
 * picker with this slot as its argument, and clicking a filled slot shows the item's tooltip. The
 * owning MagicCube reads slots through IsEmpty and GetItem and takes their items with ConsumeItem.
 */
using UnityEngine;

public class MagicCubeProductMaterialItem : MonoBehaviour, iMessageBox
{
    public UISprite icon;
    public GameObject plus;
    public GameObject remove;
    public UILabel amount;

    MagicCube parent;
    ItemInfo item;

    public void Init(MagicCube parent)
    {
        this.parent = parent;

        this.remove.SetActive(false);
        this.plus.SetActive(true);
        this.icon.gameObject.SetActive(false);
        this.amount.gameObject.SetActive(false);
    }

    public void SetItem(ItemInfo item)
    {
        this.item = item;

        this.remove.SetActive(true);
        this.plus.SetActive(false);
        this.icon.gameObject.SetActive(true);
        this.icon.atlas = item.GetAtlas();
        this.icon.spriteName = item.GetSprite();
        this.amount.gameObject.SetActive(false);

        // The amount label appears only for Material items and shows their stack count, such as
        // x10.
        if (item.itemType == eItemType.Material)
        {
            this.amount.gameObject.SetActive(true);
            this.amount.text = string.Format("x{0}", item.count);
        }
    }

    public void OnClick_Remove()
    {
        SoundManager.PlayButtonClick();

        SetEmpty();
    }

    public void SetEmpty()
    {
        this.item = null;
        this.remove.SetActive(false);
        this.plus.SetActive(true);
        this.icon.gameObject.SetActive(false);
        this.amount.gameObject.SetActive(false);
    }

    public bool IsEmpty()
    {
        return this.item == null;
    }

    /// <summary>
    /// Removes count units of the held item from the inventory and then empties the slot; an empty
    /// slot does nothing.
    /// </summary>
    public void ConsumeItem(int count = 1)
    {
        if (item == null)
            return;

        InventoryManager.Instance.ConsumeItem(this.item, count);
        SetEmpty();
    }

    public ItemInfo GetItem()
    {
        return this.item;
    }

    public MagicCube GetParent()
    {
        return this.parent;
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        if (IsEmpty() == true)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.CubeItemSelect, this);
        }
        else
        {
            ToolTip.Instance.Show(this.item, this.icon.gameObject, ePosDirection.Center);
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
