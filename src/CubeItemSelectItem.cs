/*
 * One row of the cube item picker. Init spawns an Item slot under the row that shows the given
 * item and scrolls the list when dragged, and the row's click handler passes that slot to the
 * picker singleton.
 */
using UnityEngine;

public class CubeItemSelectItem : MonoBehaviour
{
    public UILabel select;
    private Item itemSlot;

    public void Init(ItemInfo item, UIScrollView scrollView)
    {
        item.SetData();
        
        this.select.text = Locale.Text("선택");

        GameObject itemSlotGo = Util.CreateGameObject(eGamePrefabType.UI, "Item");
        itemSlotGo.transform.SetParent(this.transform);
        itemSlotGo.transform.localScale = new Vector3(1f, 1f, 1f);
        itemSlotGo.transform.localPosition = Vector3.zero;

        Item itemSlot = itemSlotGo.GetComponent<Item>();
        itemSlot.SetItem(item);
        itemSlot.SetDragScrollView(scrollView);
        itemSlot.SetOnClickSelect(true);
        // Kept so the click handler sends this exact slot back to the picker.
        this.itemSlot = itemSlot;
    }

    public void OnClick_SelectItem()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<CubeItemSelect>.Instance.SetSelect(itemSlot);
    }
}
