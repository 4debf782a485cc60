/*
 * Drives the purchase confirmation box for normal store items and special-market items. Show fills
 * the title, text and buttons. OnClick_Purchase either starts an in-app purchase through
 * IAPManager, with every button disabled until a result arrives, or pays with an in-game asset
 * through DataManager and closes the box. While the buttons are disabled, Update animates trailing
 * dots on a processing notice for cash-shop items. Store results return through
 * OnResult(eRealStoreItemID, ...), and message box results through the other OnResult.
 */
using UnityEngine;
using Sysanex;

public class PurchaseConfirm : MonoBehaviour, iStoreResult, iMessageBox
{
    public UILabel title;
    public UILabel content;
    public UILabel buttonCancel;
    public UILabel buttonPurchase;
    public UIButton[] button;

    eGameMarketType marketType = eGameMarketType.Normal;
    StoreInfo storeItem;
    SpecialMarketInfo specialMarketItem;
    eStorePurchaseResult result = eStorePurchaseResult.Failed;

    /// <summary>
    /// Tap guard: OnClick_Purchase sets it and SetEnableTouch clears it two seconds later, so
    /// repeated taps inside that window do nothing.
    /// </summary>
    bool touch = false;

    float sumTime = 0f;
    /// <summary>
    /// Number of dots after the processing notice, cycling from 0 to 3.
    /// </summary>
    int commaCount = 0;

    bool isSpecialShopItem = false;

    public void Show(StoreInfo item)
    {
        isSpecialShopItem = false;
        ResetComma();
        touch = false;

        result = eStorePurchaseResult.Failed;

        storeItem = item;
        marketType = eGameMarketType.Normal;

        Util.SetTitleFont(title);
        title.text = Locale.Text("아이템 구입");

        if (item.GetStoreType() == eStoreType.CashShop)
        {
            if (item.GetReturnAsset() == eAssetType.CashJewelItem)
            {
                content.text = string.Format("{0}\r\n[sub]{1}[-]", string.Format(Locale.Text("{0}을 구입할까요?"), item.GetCashJewelItemTitle()), item.GetDesc1());
            }
            else
            {
                content.text = string.Format("{0}\r\n[sub]{1}\r\n{2}[-]", string.Format(Locale.Text("{0}을 구입할까요?"), item.GetItemTitle()), item.GetDesc1(), item.GetDesc2());
            }

            // UpdateContent runs here and on every fifth frame from Update. It replaces the
            // cash-shop text set above with either the plain question or the processing notice,
            // depending on whether button[0] is enabled.
            UpdateContent();
        }
        else
        {
            content.text = string.Format("{0}{1}", item.GetDetail(), string.Format(Locale.Text("{0}을 구입할까요?"), item.GetItemTitle()));
        }

        buttonCancel.text = Locale.Text("취소");
        buttonPurchase.text = Locale.Text("구매");

        // Re-enables buttons that an earlier cash purchase may have left disabled.
        for (int i = 0; i < button.Length; ++i)
        {
            button[i].isEnabled = true;
        }
    }

    public void Show(SpecialMarketInfo item)
    {
        isSpecialShopItem = true;
        result = eStorePurchaseResult.Failed;

        marketType = eGameMarketType.Special;
        specialMarketItem = item;

        Util.SetTitleFont(title);
        title.text = Locale.Text("아이템 구입");

        content.text = string.Format("{0}", string.Format(Locale.Text("{0}을 구입할까요?"), item.GetItemTitle()));

        buttonCancel.text = Locale.Text("취소");
        buttonPurchase.text = Locale.Text("구매");

        for (int i = 0; i < button.Length; ++i)
        {
            button[i].isEnabled = true;
        }
    }

    void Update()
    {
        // 첫 구매 상품 처리하는 동안에는 "처리 중 입니다......" 같은 내용이 계속 변함.
        if (button[0].isEnabled == false)
        {
            if (sumTime < 0.3f)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                sumTime = 0f;
                commaCount++;
                if (commaCount >= 4)
                {
                    commaCount = 0;
                }
            }
        }

        // The text refreshes only every fifth frame, so the dots update at most that often.
        if (Time.frameCount % 5 == 0)
        {
            UpdateContent();
        }
    }

    void ResetComma()
    {
        sumTime = 0f;
        commaCount = 0;
    }

    void UpdateContent()
    {
        // Only normal cash-shop items get their text rewritten; special items and other store
        // types keep what Show set.
        if (isSpecialShopItem == true) return;

        if (storeItem == null) return;

        if (storeItem.GetStoreType() != eStoreType.CashShop)
        {
            return;
        }

        if (button[0].isEnabled == false)
        {
            string comma = string.Empty;
            for (int i = 0; i < commaCount; ++i)
            {
                comma += ".";
            }

            // When commaCount is 2, the notice gets two extra dots appended.
            string temp = string.Format("{0}{1}", Locale.Text("처리 중 입니다."), comma);

            content.text = string.Format("{0}\r\n\r\n{1}", temp, Locale.Text("* 게임을 절대 종료하지 마시고, 처리가 완료될 때까지 기다려주시기 바랍니다.(최대 10초~3분 소요)"));
        }
        else
        {
            content.text = string.Format("{0}", string.Format(Locale.Text("{0}을 구입할까요?"), storeItem.GetItemTitle()));
        }
    }

    void SetEnableTouch()
    {
        touch = false;
    }

    public void OnClick_Purchase()
    {
        if (touch) return;

        touch = true;
        Invoke("SetEnableTouch", 2f);

        SoundManager.PlayButtonClick();

        if (marketType == eGameMarketType.Normal)
        {
            PurchaseNormal();
        }
        else
        {
            PurchaseSpecial();
        }
    }

    void PurchaseNormal()
    {
        // Cash items go through the platform store. The buttons stay disabled until the store
        // OnResult or a BillingProgress message box result re-enables them.
        if (storeItem.GetNeedAsset() == eAssetType.Cash)
        {
            for (int i = 0; i < button.Length; ++i)
            {
                button[i].isEnabled = false;
            }

            IAPManager.Instance.BuyConsumable(this, storeItem.GetRealStoreItemID());
        }
        else
        {
            // Asset purchases are checked and deducted locally. The amount is converted with ToInt
            // and subtracted by passing its negative, then the box closes as Confirm.
            if (DataManager.Instance.IsEnoughAsset(storeItem.GetNeedAsset(), storeItem.GetNeedAmount().ToInt()))
            {
                DataManager.Instance.UpdateAsset(storeItem.GetNeedAsset(), -(storeItem.GetNeedAmount().ToInt()));
                MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
            }
            else
            {
                // This object receives the not-enough-asset box result through the message box
                // OnResult.
                MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, storeItem.GetNeedAsset(), storeItem.GetNeedAmount().ToInt());
            }
        }
    }

    void PurchaseSpecial()
    {
        // Same flow as PurchaseNormal, using the special-market item's asset, amount and store ID.
        if (specialMarketItem.GetNeedAsset() == eAssetType.Cash)
        {
            for (int i = 0; i < button.Length; ++i)
            {
                button[i].isEnabled = false;
            }

            IAPManager.Instance.BuyConsumable(this, specialMarketItem.GetRealStoreItemID());
        }
        else
        {
            if (DataManager.Instance.IsEnoughAsset(specialMarketItem.GetNeedAsset(), specialMarketItem.GetNeedAmount().ToInt()))
            {
                DataManager.Instance.UpdateAsset(specialMarketItem.GetNeedAsset(), -(specialMarketItem.GetNeedAmount().ToInt()));

                MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
            }
            else
            {
                MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, specialMarketItem.GetNeedAsset(), specialMarketItem.GetNeedAmount().ToInt());
            }
        }
    }

    /// <summary>
    /// Store callback: Purchased closes the box as Confirm and Failed closes it as Cancel.
    /// Cancelled only re-enables the buttons, so the user can try again or cancel.
    /// </summary>
    public void OnResult(eRealStoreItemID itemID, eStorePurchaseResult result)
    {
        this.result = result;

        switch (result)
        {
            case eStorePurchaseResult.Purchased:
                {
                    MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
                }
                break;

            case eStorePurchaseResult.Failed:
                {
                    MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
                }
                break;

            case eStorePurchaseResult.Cancelled:
                {
                    for (int i = 0; i < button.Length; ++i)
                    {
                        button[i].isEnabled = true;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Same mapping as the store OnResult, except that Cancelled also resets the dot counter and
    /// rewrites the text at once.
    /// </summary>
    void DoFinishProcess()
    {
        switch (result)
        {
            case eStorePurchaseResult.Purchased:
                {
                    MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
                }
                break;

            case eStorePurchaseResult.Failed:
                {
                    MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
                }
                break;

            case eStorePurchaseResult.Cancelled:
                {
                    for (int i = 0; i < button.Length; ++i)
                    {
                        button[i].isEnabled = true;
                    }

                    ResetComma();
                    UpdateContent();
                }
                break;
        }
    }

    /// <summary>
    /// Only a BillingProgress box result matters here. It re-enables the buttons, which also stops
    /// the dot animation.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.BillingProgress)
        {
            for (int i = 0; i < button.Length; ++i)
            {
                button[i].isEnabled = true;
            }
        }
    }
}
