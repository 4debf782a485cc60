using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Sysanex;

/// <summary>
/// Wraps Unity IAP. It registers products, starts purchases, sends each completed transaction to
/// the server for verification and reports the outcome to a single caller.
/// </summary>
public class IAPManager : SingletonMono<IAPManager>, IStoreListener, iWWWResult, iMessageBox
{
    /// <summary>
    /// Static, so the store connection is shared across instances. Init only starts initialization
    /// while it is null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private iStoreResult caller = null;

    private string productID = string.Empty;

    // Use this for initialization
    public void Init()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each registered id is IN_APP_VERSIOIN plus the product's constant. It must match the id
        // set up in the store, or WithID finds nothing and BuyProductID only logs.
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.LiteDailyJewelPackage), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.DailyJewelPackage), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.StarterPackage1), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.StarterPackage2), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.BlessingJewelPackage), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel1), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel2), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel3), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel4), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel5), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Jewel6), ProductType.Consumable);
        builder.AddProduct(StoreIDToProductID(eRealStoreItemID.Speed2), ProductType.Consumable);



        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("Init IAP:" + (m_StoreController != null && m_StoreExtensionProvider != null));
        // Both references are set together only in OnInitialized. Until then, purchases and
        // restores are refused with a log.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(iStoreResult caller, eRealStoreItemID storeID)
    {
        // Only one purchase is tracked. A second call before the first completes overwrites caller
        // and productID, and the first result is then reported under the second product.
        this.caller = caller;
        productID = StoreIDToProductID(storeID);
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(productID);

        Debug.Log("BuyConsumable()");
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase, productId:" + productId);
            }
        }
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized. productId:" + productId);
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Builds the verification request from the stored productID, not from args, so it assumes the
    /// purchase belongs to the last BuyConsumable call.
    /// </summary>
    string GetBillingInfoJson(PurchaseEventArgs args, eValidateResult validateResult, object marketReceipt = null)
    {
        RequestBillingClass request = new RequestBillingClass();
        request.package = Global.PACKAGE;
        request.userID = Singleton<DataManager>.Instance.GetUserID();
        request.clientVersion = Global.CLIENT_VERSION;
        request.clientOS = Util.GetOS();
        request.productID = productID;
        request.transactionID = args.purchasedProduct.transactionID;
        request.receipt = args.purchasedProduct.receipt;
        request.validateResult = validateResult;

        // Any OS other than iOS is tagged as Google Play.
        if (Util.GetOS() == eSystemOS.iOS)
        {
            request.market = eMarketType.AppStore;
        }
        else
        {
            request.market = eMarketType.GooglePlay;

            // The token is filled only when a receipt is passed. The receipt must be a
            // GooglePlayReceipt or the cast throws.
            if (marketReceipt != null)
            {
                GooglePlayReceipt googleReceipt = (GooglePlayReceipt)marketReceipt;

                request.purchasedToken = googleReceipt.purchaseToken;
            }
        }

        return request.ToJson();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The client always sends Pass. The result handed to the caller comes from the server's
        // purchasedResult in OnResult.
        eValidateResult validateResult = eValidateResult.Pass;

        //영수증 검증
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.VertifyBilling, GetBillingInfoJson(args, validateResult));

        // Indicate we have handled this purchase, we will not be informed of it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Every failure reason is reported as Cancelled, keyed by the stored productID rather than
        // by the product argument.
        caller.OnResult(ProductIDToStoreID(productID),eStorePurchaseResult.Cancelled);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// The literal suffixes here must stay in step with the Global constants used by
    /// StoreIDToProductID. Any id that matches none of them maps to Jewel1.
    /// </summary>
    public eRealStoreItemID ProductIDToStoreID(string product)
    {
        if (product == AppInfo.IN_APP_VERSIOIN + "litedailyjewelpackage") { return eRealStoreItemID.LiteDailyJewelPackage; }
        if (product == AppInfo.IN_APP_VERSIOIN + "dailyjewelpackage") { return eRealStoreItemID.DailyJewelPackage; }
        if (product == AppInfo.IN_APP_VERSIOIN + "starterpackage1") { return eRealStoreItemID.StarterPackage1; }
        if (product == AppInfo.IN_APP_VERSIOIN + "starterpackage2") { return eRealStoreItemID.StarterPackage2; }
        if (product == AppInfo.IN_APP_VERSIOIN + "blessingjewel1") { return eRealStoreItemID.BlessingJewelPackage; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel1") { return eRealStoreItemID.Jewel1; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel2") { return eRealStoreItemID.Jewel2; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel3") { return eRealStoreItemID.Jewel3; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel4") { return eRealStoreItemID.Jewel4; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel5") { return eRealStoreItemID.Jewel5; }
        if (product == AppInfo.IN_APP_VERSIOIN + "jewel6") { return eRealStoreItemID.Jewel6; }
        if (product == AppInfo.IN_APP_VERSIOIN + "speed1") { return eRealStoreItemID.Speed1; }
        if (product == AppInfo.IN_APP_VERSIOIN + "speed2") { return eRealStoreItemID.Speed2; }

        return eRealStoreItemID.Jewel1;
    }

    public string StoreIDToProductID(eRealStoreItemID storeID)
    {
        switch (storeID)
        {
            case eRealStoreItemID.LiteDailyJewelPackage: return AppInfo.IN_APP_VERSIOIN + Global.LITE_DAILY_JEWEL_PACKAGE;
            case eRealStoreItemID.DailyJewelPackage: return AppInfo.IN_APP_VERSIOIN + Global.DAILY_JEWEL_PACKAGE;
            case eRealStoreItemID.StarterPackage1: return AppInfo.IN_APP_VERSIOIN + Global.STARTER_PACKAGE1;
            case eRealStoreItemID.StarterPackage2: return AppInfo.IN_APP_VERSIOIN + Global.STARTER_PACKAGE2;
            case eRealStoreItemID.BlessingJewelPackage: return AppInfo.IN_APP_VERSIOIN + Global.BLESSING_JEWEL_PACKAGE;
            case eRealStoreItemID.Jewel1: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL1;
            case eRealStoreItemID.Jewel2: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL2;
            case eRealStoreItemID.Jewel3: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL3;
            case eRealStoreItemID.Jewel4: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL4;
            case eRealStoreItemID.Jewel5: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL5;
            case eRealStoreItemID.Jewel6: return AppInfo.IN_APP_VERSIOIN + Global.JEWEL6;
            case eRealStoreItemID.Speed1: return AppInfo.IN_APP_VERSIOIN + Global.SPEED1;
            case eRealStoreItemID.Speed2: return AppInfo.IN_APP_VERSIOIN + Global.SPEED2;
            default: return string.Empty;
        }
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.VertifyBilling)
        {
            if (result == eServerResult.Success)
            {
                RequestBillingClass res = (RequestBillingClass)data;
            
                eStorePurchaseResult strResult = eStorePurchaseResult.Failed;
                // Only Purchased counts as success. Any other purchasedResult is reported as
                // Failed.
                if (res.purchasedResult == ePurchaseResult.Purchased)
                {
                    strResult = eStorePurchaseResult.Purchased;
                }
            
                caller.OnResult(ProductIDToStoreID(productID), strResult);
            }
            else
            {
                // On a server error the caller is not notified. Only the connection-error popup is
                // shown.
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.ErrorConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            }
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
}
