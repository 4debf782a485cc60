/*
 * Fills a scrollable grid with one ConvertItem row for each quality of the shown item that can be
 * converted, and marks the row matching the item's own quality. Show removes the old rows and
 * delays building by 0.1 seconds, so AddItem reads the item set by the most recent Show. Any
 * message-box result refreshes every row's count.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 재료 변환: 아래 품질의 재료를 모아 한 단계 위 품질로 바꾼다.
public class ItemConvert : MonoBehaviour, iMessageBox
{
    public UIPanel mainPanel;
    public UIPanel panel;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UILabel title;

    ItemInfo item;
    List<ConvertItem> convertItemList = new List<ConvertItem>();

    public void Show(ItemInfo item)
    {
        this.item = item;

        Util.SetTitleFont(title);
        title.text = Locale.Text("변환");

        // One depth above the main panel keeps this panel drawn on top of it.
        panel.depth = mainPanel.depth + 1;

        convertItemList.Clear();
        Util.DestroyChild(grid.gameObject, true);
        // Invoke finds AddItem by its name string, so renaming the method breaks this with no
        // compile error.
        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        // The loop stops before S, so rows are built only for qualities from C up to the one below
        // S.
        for (int i = (int)eItemQuality.C; i < (int)eItemQuality.S; i++)
        {
            ItemInfo convertItem = Singleton<ItemData>.Instance.GetItem(item.itemID, (eItemQuality)i);
            if (convertItem.CanConvert() == false)
                continue;

            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ConvertItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;

            ConvertItem component = go.GetComponent<ConvertItem>();
            component.Init(convertItem, scrollView, this, convertItem.itemQuality == item.itemQuality);
            convertItemList.Add(component);
        }

        grid.Reposition();
    }

    public void UpdateCount()
    {
        for (int i = 0; i < convertItemList.Count; i++)
        {
            convertItemList[i].UpdateCount();
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        UpdateCount();
    }
}
