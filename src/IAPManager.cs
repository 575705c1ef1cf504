/*
 * Loads product definitions from an IAPInfo asset, registers them with Unity Purchasing and serves
 * as its store listener. Initialize starts store setup, and OnInitialized keeps the controller and
 * builds display prices for whoever set onStoreInitialize. BuyProduct remembers the requested id
 * and starts the purchase; ProcessPurchase or OnPurchaseFailed then reports the result through
 * onPurchaseSuccess, which both clear after one use. The static instance is whichever object ran
 * Awake last.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// One product entry; id is the store product id given to the builder and looked up for prices and
/// purchases.
/// </summary>
[System.Serializable]
public class IAPData{
    public string name;
    public string id;
    public ProductType type;
}

public class IAPManager : MonoBehaviour, IStoreListener
{
    [SerializeField]
    private IAPInfo iapInfo = default;

    
    const string SPACE = " ";
    // Purchasing Variable
    private IAPData[] iapDatas;

    private IStoreController m_StoreController;          // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Both fields are set together in OnInitialized, so this becomes true only after the store has
    /// finished initializing.
    /// </summary>
    private bool isInitialized
    {
        get { return m_StoreController != null && m_StoreExtensionProvider != null; }
    }

    /// <summary>
    /// The id from the last BuyProduct call; ProcessPurchase compares the delivered product against
    /// it.
    /// </summary>
    private string currentPurchasedIAP;

    public delegate void OnPurchaseSuccess();
    public OnPurchaseSuccess onPurchaseSuccess;
    public delegate void OnStoreInitialize(IAPData[] iapDatas, string[] prices, decimal[] priceVals, string currencyPrefix, string currencyPostfix);
    public OnStoreInitialize onStoreInitialize;

    public static IAPManager instance;

    #region Native

    void Awake()
    {
        instance = this;
    }

    #endregion

    #region Purchasing
    /// <summary>
    /// Does nothing when no IAPInfo asset is assigned; once the store controller exists, a repeat
    /// call only refreshes iapDatas.
    /// </summary>
    public void Initialize()
    {
        if(iapInfo != null)
        {
            iapDatas = iapInfo.IAPDatas;

            if (m_StoreController == null) 
            {
                // Init IAP Here
                InitializePurchasing();
            }    
        }
    }

    public void RestorePurchases()
    {
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        SetupIAPPrice();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// The purchase counts as valid only when the delivered id equals currentPurchasedIAP, so a
    /// callback arrives only for the product last requested through BuyProduct. With an empty
    /// product list the loop body never runs and the purchase is logged as unrecognized.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = false;
        for (int i = 0; i < iapDatas.Length; i++) 
        {
            if (String.Equals(args.purchasedProduct.definition.id, currentPurchasedIAP, StringComparison.Ordinal))
            {
                validPurchase = true;
                if (onPurchaseSuccess != null) onPurchaseSuccess();
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                break;
            }
        }

        if (!validPurchase)
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Cleared after every purchase, valid or not, so callers must assign onPurchaseSuccess
        // again before each BuyProduct.
        onPurchaseSuccess = null;
        // Complete tells Unity Purchasing the transaction is finished, whether or not it was
        // recognized.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        onPurchaseSuccess = null;
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// Builds one price string and one numeric price per product, in iapDatas order. The currency
    /// code comes from the first product only, so iapDatas must hold at least one entry.
    /// </summary>
    void SetupIAPPrice()
    {
        StringBuilder stringBuilder = new StringBuilder();
        string currencyPrefix = string.Empty;
        string currencyPostfix = string.Empty;
        string isoCode = m_StoreController.products.WithID(iapDatas[0].id).metadata.isoCurrencyCode;
        if (isoCode == "RM" || isoCode == "MYR")
        {
            // Malaysian ringgit gets no postfix
        }
        else
        {
            // For example, an ISO code of USD and a localized string of $0.99 give "$0.99 USD"; RM
            // and MYR prices keep just the localized string.
            currencyPostfix = SPACE + isoCode;
        }


        string[] tempPriceString = new string[iapDatas.Length];
        decimal[] tempPriceVal = new decimal[iapDatas.Length];

        for (int i = 0; i < iapDatas.Length; i++)
        {
            // currencyPrefix is always empty here, so each string is the localized price followed
            // by the postfix, built in one reused StringBuilder.
            tempPriceString[i] = StringHelper.MergeString(stringBuilder, currencyPrefix,m_StoreController.products.WithID(iapDatas[i].id).metadata.localizedPriceString, currencyPostfix);
            tempPriceVal[i] = m_StoreController.products.WithID(iapDatas[i].id).metadata.localizedPrice;
        }

        if(onStoreInitialize != null)
            onStoreInitialize(iapDatas,tempPriceString, tempPriceVal, currencyPrefix, currencyPostfix);
    }

    void InitializePurchasing()
    {
        // Already initialized, nothing to do.
        if (isInitialized)
        {
            return;
        }

		// Every product in iapDatas is registered before UnityPurchasing.Initialize, which later
		// calls OnInitialized or OnInitializeFailed on this object.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance ());

        for (int i = 0; i < iapDatas.Length; i++) 
        {
            IAPData iapData = iapDatas[i];
            builder.AddProduct(iapData.id,iapData.type);
        }
			
		UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Logs an error and starts nothing when the store is not ready or the id is unknown or
    /// unavailable; currentPurchasedIAP is still overwritten when the store is ready.
    /// </summary>
    public void BuyProduct(string _productId)
    {
        if (isInitialized)
        {          
            currentPurchasedIAP = _productId;

            // use to check product is available for purchasing, and IAP product id here is working.
            Product product = m_StoreController.products.WithID(_productId);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }
        
    #endregion
}
