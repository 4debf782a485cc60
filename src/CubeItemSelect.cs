/*
 * Shows a popup listing inventory items that can fill one material slot of a magic cube recipe.
 * Show stores the calling slot, hides both the list and the empty notice, and clears the grid; 0.1
 * s later AddItem asks the inventory for matches. The query filters on the recipe's material type,
 * ID, quality and reinforce level and skips the items the slot's parent excludes. Each match
 * becomes a CubeItemSelectItem row, and picking one calls SetSelect, which hands the item back to
 * the slot and closes the message box.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeItemSelect : SingletonMono_Destroyable<CubeItemSelect>
{
    public UIPanel mainPanel;
    public UIPanel panel;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UILabel title;
    public UILabel info;
    private SpringPanel springPanel;

    /// <summary>
    /// Set by Show; AddItem and SetSelect dereference it, so Show must run first.
    /// </summary>
    private MagicCubeProductMaterialItem parent;

    public void Show(MagicCubeProductMaterialItem parent)
    {
        this.parent = parent;

        Util.SetTitleFont(title);
        panel.gameObject.SetActive(false);
        info.gameObject.SetActive(false);        
        this.title.text = Locale.Text("아이템 선택");
        this.panel.depth = this.mainPanel.depth + 1;

        Util.DestroyChild(grid.gameObject, true);
        Invoke("AddItem", 0.1f);
    }

    private void AddItem()
    {
        List<Item> slotList = SingletonMono_Destroyable<InventoryManager>.Instance.GetCubeMaterialItemList(parent.GetParent().GetExcludeItemList(), parent.GetParent().GetSelectedCubeProductInfo().materialItemType, parent.GetParent().GetSelectedCubeProductInfo().materialItemID, parent.GetParent().GetSelectedCubeProductInfo().materialItemQuality, parent.GetParent().GetSelectedCubeProductInfo().materialReinfoceLevel);
        // The list panel appears only when there are matches; otherwise the info line is shown
        // instead.
        if (slotList.Count > 0)
        {
            panel.gameObject.SetActive(true);
            for (int i = 0; i < slotList.Count; i++)
            {
                GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "CubeItemSelectItem");
                item.transform.SetParent(grid.transform);
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = Vector3.zero;

                CubeItemSelectItem component = item.GetComponent<CubeItemSelectItem>();
                component.Init(slotList[i].GetItem(), scrollView);
            }
        }
        else
        {
            info.gameObject.SetActive(true);
            this.info.text = Locale.Text("아이템이 인벤토리에 없습니다.");            
        }

        this.grid.Reposition();
        this.ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();

        // A fixed position with a zero clip offset scrolls the list back to its start.
        panel.transform.localPosition = new Vector3(0f, -106.3f, 0f);
        panel.clipOffset = new Vector2(0f, 0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetSelect(Item selectedItem)
    {
        this.parent.SetItem(selectedItem.GetItem());
        SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }

    /// <summary>
    /// Reads mainPanel's own active flag, not whether its parents are active.
    /// </summary>
    public bool IsShow()
    {
        return mainPanel.gameObject.activeSelf;
    }
}
