/*
 * Switches between the storage screen's main view and an item detail panel; StorageManager fills
 * and sorts the list. Opening details hides the main view, and Hide closes both. Show re-sorts
 * only when reload is true. CheckExpandButton writes the user's storage-expansion amount into its
 * label.
 */
using UnityEngine;

// 월드맵의 왕국 창고 화면
public class StorageUI : SingletonMono_Destroyable<StorageUI>
{
    public GameObject main;
    public DetailItemInfo detailItemInfo;
    public GameObject expandInventoryButton;
    public UILabel expandAmount;

    public void Init()
    {
        StorageManager.Instance.Init();
        CheckExpandButton();
    }

    public void Show(bool reload)
    {
        main.SetActive(true);

        if (reload)
        {
            StorageManager.Instance.Sort();
        }

        StorageManager.Instance.Show();
    }

    public void Hide()
    {
        if (detailItemInfo.IsShow())
        {
            detailItemInfo.Hide();
        }

        main.SetActive(false);
    }

    public void ShowDetailItemInfo(ItemInfo item)
    {
        main.SetActive(false);
        detailItemInfo.Show(item);
    }

    public void CheckExpandButton()
    {
        expandAmount.text = Singleton<DataManager>.Instance.userData.GetAmountForExpandStorageSlot().ToString();
    }
}
