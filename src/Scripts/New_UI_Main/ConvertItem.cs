/*
 * Shows one row of an item-conversion list that turns a fixed number of items into one item a
 * quality higher, paid for in gold. Init shows the source item beside a shallow copy one quality
 * up, with the cost and counts. A single click, convert-all, and holding the button all run the
 * same checks (materials, full inventory, gold) before DoConvert. DoConvert deducts gold, consumes
 * materials, adds the upgraded items, plays a move animation and refreshes counts. Closing a shop
 * box has the parent ItemConvert refresh counts.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

using Sysanex;

public class ConvertItem : MonoBehaviour, iMessageBox
{
    public Item baseItem;
    public Item upperItem;

    public UILabel itemAmount;
    public UILabel amount;
    public UILabel buttonLabel;

    public UISprite moveIcon;

    public AnimationCurve curve;

    public GameObject selectFrame;

    public BoxCollider bottonBox;

    public UILabel allAmount;
    public UILabel allbuttonLabel;
    public UIButton allButton;

    ItemConvert parent;
    /// <summary>
    /// Source item; every conversion and upgraded copy is made from it.
    /// </summary>
    ItemInfo item;

    /// <summary>
    /// Hold-to-repeat state: time held, time since the last conversion, and whether a hold is
    /// active.
    /// </summary>
    float sumTimeForTouch;
    float sumTimeForConvert;
    bool beginTouch;

    const float DEFAULT_DELAY = 1.0f;

    public void Init(ItemInfo item, UIScrollView scrollView, ItemConvert parent, bool selected)
    {
        this.item = item;
        this.parent = parent;

        baseItem.SetItem(item, false, false, false, false, true);
        baseItem.SetDragScrollView(scrollView);
        moveIcon.gameObject.SetActive(false);

        // Quality is raised on the copy, leaving item's own field as it was.
        ItemInfo copyItem = item.ShallowCopy();
        copyItem.itemQuality = copyItem.itemQuality + 1;

        upperItem.SetItem(copyItem, false, false, false, false, true);
        upperItem.SetDragScrollView(scrollView);

        amount.text = item.GetGoldAmountForConvert().ToString();

        buttonLabel.text = Locale.Text("변환");
        allbuttonLabel.text = Locale.Text("모두 변환");

        moveIcon.atlas = copyItem.GetAtlas();
        moveIcon.spriteName = copyItem.GetSprite();

        selectFrame.SetActive(selected);

        UpdateCount();
        UpdateConvetAllInfo();
    }

    void Update()
    {
        if (this.gameObject.activeInHierarchy == false)
            return;

        if (Input.GetMouseButtonDown(0) && beginTouch == false)
        {
            // A press starts a hold only when no hold is active and the point falls inside the
            // button collider's bounds, seen through the message box camera.
            Vector3 pos = SingletonMono_Destroyable<UIManager>.Instance.messageBoxCamera.ScreenToWorldPoint(Input.mousePosition);
            if (bottonBox.bounds.Contains(pos))
            {
                sumTimeForTouch = 0;
                beginTouch = true;
                SoundManager.PlayButtonClick();
            }
        }
        // Any release ends the hold, wherever it happens.
        if (Input.GetMouseButtonUp(0))
        {
            beginTouch = false;
        }

        if (beginTouch)
        {
            sumTimeForTouch += Time.deltaTime;
            // Only DoConvert resets this timer, so time left from a hold that ended without
            // converting carries into the next one.
            sumTimeForConvert += Time.deltaTime;

            // The interval shrinks as the hold goes on: 1.0 s at first, 0.5 s after one second
            // held, and from 1.9 s onward it stays at the 0.05 s floor.
            float c = Mathf.Clamp(DEFAULT_DELAY - DEFAULT_DELAY * (sumTimeForTouch / 2.0f), 0.05f, 2.0f);
            if (sumTimeForConvert >= c)
            {
                // Running short of materials ends the hold silently; the other two failures show a
                // toast.
                if (SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item) < item.GetMaterialAmountForConvert())
                {
                    beginTouch = false;
                    return;
                }

                if (SingletonMono_Destroyable<InventoryManager>.Instance.IsFullInventory())
                {
                    beginTouch = false;
                    SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
                    return;
                }

                if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, item.GetGoldAmountForConvert()) == false)
                {
                    beginTouch = false;
                    SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("필요한 재화가 부족합니다."), 0, 2.3f);
                    return;
                }

                // One conversion fires per interval, and DoConvert resets the interval timer.
                DoConvert(1, item.GetGoldAmountForConvert(), item.GetMaterialAmountForConvert());
            }
        }
    }

    public void UpdateCount()
    {
        baseItem.SetItemCount(SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item));
        // Shows the materials needed per conversion, not the count owned.
        itemAmount.text = string.Format("x{0}", item.GetMaterialAmountForConvert());

        upperItem.SetItemCount(SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(upperItem.GetItem()));
    }

    public void OnClick_BaseItemPurchase()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ItemShop, baseItem.GetItem());
    }

    public void OnClick_UpperItemPurchase()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ItemShop, upperItem.GetItem());
    }

    void UpdateConvetAllInfo()
    {
        int c = SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item);
        int d = item.GetMaterialAmountForConvert();
        // Integer division: 17 owned at 5 per conversion gives 3 conversions costing three times
        // the gold; a material amount of 0 would throw.
        int count = Mathf.FloorToInt(c / d);
        if (count > 0)
        {
            allButton.isEnabled = true;
            allAmount.text = (count * item.GetGoldAmountForConvert()).ToString();
        }
        else
        {
            allButton.isEnabled = false;
            allAmount.text = "0";
        }
    }

    public void OnClick_Convert()
    {
        SoundManager.PlayButtonClick();
        if (SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item) < item.GetMaterialAmountForConvert())
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("재료가 부족합니다."), 0, 2.3f);
            return;
        }

        if (SingletonMono_Destroyable<InventoryManager>.Instance.IsFullInventory())
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
            return;
        }

        if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, item.GetGoldAmountForConvert()))
        {
            DoConvert(1, item.GetGoldAmountForConvert(), item.GetMaterialAmountForConvert());
        }
        else
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("필요한 재화가 부족합니다."), 0, 2.3f);
        }
    }

    public void OnClick_ConvertAll()
    {
        SoundManager.PlayButtonClick();

        int c = SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item);
        int d = item.GetMaterialAmountForConvert();
        int count = Mathf.FloorToInt(c / d);
        // When count is 0, amount and allGold are both 0 and the material check passes;
        // UpdateConvetAllInfo disables the button in that case.
        int amount = item.GetMaterialAmountForConvert() * count;
        int allGold = item.GetGoldAmountForConvert() * count;
        if (SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item) < amount)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("재료가 부족합니다."), 0, 2.3f);
            return;
        }

        if (SingletonMono_Destroyable<InventoryManager>.Instance.IsFullInventory())
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
            return;
        }

        if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, allGold))
        {
            DoConvert(count, allGold, amount);
        }
        else
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("필요한 재화가 부족합니다."), 0, 2.3f);
        }
    }

    void DoConvert(int convertCount, long goldAmount, int needMaterialCount)
    {
        // Gold is deducted before materials are consumed.
        Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, -goldAmount);
        sumTimeForConvert = 0;
        SingletonMono_Destroyable<InventoryManager>.Instance.ConsumeItem(item, needMaterialCount);
        // Each upgraded item is added separately with count 1, so three conversions make three
        // AddItem calls.
        for (int i = 0; i < convertCount; i++)
        {
            ItemInfo newItem = item.ShallowCopy();
            newItem.itemQuality = newItem.itemQuality + 1;
            newItem.count = 1;
            SingletonMono_Destroyable<InventoryManager>.Instance.AddItem(newItem);
        }

        // Stops a running animation so the new one starts from the base item's position.
        base.StopAllCoroutines();
        UpdateCount();
        moveIcon.gameObject.SetActive(false);
        moveIcon.transform.position = baseItem.transform.position;
        moveIcon.color = Color.white;
        base.StartCoroutine(coMoveAni());
        UpdateConvetAllInfo();
    }

    IEnumerator coMoveAni()
    {
        float aniTime = 0.3f;
        float sumTime = 0;
        // The icon slides only along x, from the base item to the upper item.
        float goalX = upperItem.transform.position.x - moveIcon.transform.position.x;
        Vector3 orgPos = moveIcon.transform.position;
        moveIcon.gameObject.SetActive(true);
        while (true)
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
            Vector3 pos = orgPos;
            pos.x += goalX * curve.Evaluate(sumTime / aniTime);
            moveIcon.transform.position = pos;
            // Alpha runs from 1.1, displayed as full, down to 0.1 at the end, and then the icon is
            // hidden.
            moveIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.1f - sumTime / aniTime);
            yield return null;
            // The clamp makes sumTime equal aniTime exactly, so the loop ends after the final
            // frame.
            if (aniTime == sumTime)
                break;
        }
        moveIcon.gameObject.SetActive(false);
        moveIcon.transform.position = orgPos;
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // A shop purchase may change stock, so the parent refreshes all rows.
        parent.UpdateCount();
    }
}
