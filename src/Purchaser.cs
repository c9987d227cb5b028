/*
 * Wraps Unity IAP. A singleton that persists across scenes registers five products (three
 * consumable skip-level packs and two non-consumables), starts store initialization, and offers
 * buy methods and localized prices. Store callbacks send results to PurchaseHelper.instance, so a
 * PurchaseHelper has to exist whenever ProcessPurchase or OnPurchaseFailed runs. Once the store is
 * initialized, existing receipts for the non-consumables are written back into ObscuredPrefs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string PRODUCT_V_1_0_SKIP_LEVEL_ADD_4 = "com.ixmelix.parking_v1.0_skip_level_add_4";
    public static string PRODUCT_V_1_0_SKIP_LEVEL_ADD_10 = "com.ixmelix.parking_v1.0_skip_level_add_10";
    public static string PRODUCT_V_1_0_SKIP_LEVEL_ADD_30 = "com.ixmelix.parking_v1.0_skip_level_add_30";
    public static string PRODUCT_V_1_0_NO_ADS = "com.ixmelix.parking_v1.0_no_ads";
    public static string PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4 = "com.ixmelix.parking_v1.0_level_pack_4_unlock";

    /// <summary>
    /// Static, so these stay set across instances; IsInitialized needs both of them.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// PurchaseList polls this to know when prices can be read. Only OnInitialized sets it.
    /// </summary>
    public ObscuredBool onInitialized = false;

    public static Purchaser Instance { get; set; }

    private void Awake()
    {

        // Keeps the first instance alive across scenes and destroys any later duplicate.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Consumables can be bought again and again. Non-consumables carry receipts, which
        // OnInitialized and the buy methods check.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_V_1_0_SKIP_LEVEL_ADD_4, ProductType.Consumable);
        builder.AddProduct(PRODUCT_V_1_0_SKIP_LEVEL_ADD_10, ProductType.Consumable);
        builder.AddProduct(PRODUCT_V_1_0_SKIP_LEVEL_ADD_30, ProductType.Consumable);
        builder.AddProduct(PRODUCT_V_1_0_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4, ProductType.NonConsumable);

        // Initialization is asynchronous: the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy_V_1_0_Skip_Level(int skipLevelAdd)
    {
        // Maps the pack size to its product; any other value starts no purchase.
        if (skipLevelAdd == 4)
        {
            BuyProductID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_4);
        }
        if (skipLevelAdd == 10)
        {
            BuyProductID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_10);
        }
        if (skipLevelAdd == 30)
        {
            BuyProductID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_30);
        }
    }

    public void Buy_V_1_0_No_Ads()
    {
        // Reads m_StoreController directly, so the store has to be initialized first. If a receipt
        // already exists, ads are turned off locally instead of buying again, and
        // PurchaseHelper.ProductPurchasedNoAds is not called.
        Product product = m_StoreController.products.WithID(PRODUCT_V_1_0_NO_ADS);
        if (product != null && product.hasReceipt)
        {
            ObscuredPrefs.SetInt("NAs", 1);
            AdManager.Instance.Na();
        }
        else
        {
            BuyProductID(PRODUCT_V_1_0_NO_ADS);
        }
    }

    public void Buy_V_1_0_Unlock_Level_Pack_4()
    {
        Product product = m_StoreController.products.WithID(PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4);
        if (product != null && product.hasReceipt)
        {
            // With an existing receipt, pULP4 is set without a new purchase, and without the
            // helper's success panel or hiding of the unlock object.
            ObscuredPrefs.SetInt("pULP4", 1);
        }
        else
        {
            BuyProductID(PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4);
        }
    }

    /// <summary>
    /// Checks initialization and availability first. Failures are only logged, so no failure panel
    /// is shown for them.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives asynchronously in ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Set before the receipt checks, so PurchaseList's polling picks it up on its next tick.
        onInitialized = true;

        Product product = m_StoreController.products.WithID(PRODUCT_V_1_0_NO_ADS);
        if (product != null && product.hasReceipt)
        {
            ObscuredPrefs.SetInt("NAs", 1);
            AdManager.Instance.Na();
        }

        Product product2 = m_StoreController.products.WithID(PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4);
        if (product2 != null && product2.hasReceipt)
        {
            ObscuredPrefs.SetInt("pULP4", 1);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_V_1_0_SKIP_LEVEL_ADD_4, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PurchaseHelper.instance.ProductPurchasedSkipLevel();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_V_1_0_SKIP_LEVEL_ADD_10, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PurchaseHelper.instance.ProductPurchasedSkipLevel();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_V_1_0_SKIP_LEVEL_ADD_30, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PurchaseHelper.instance.ProductPurchasedSkipLevel();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_V_1_0_NO_ADS, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PurchaseHelper.instance.ProductPurchasedNoAds();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PurchaseHelper.instance.ProductPurchasedUnlockLP4();
        }

        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, recognized or not, which tells the store the
        // transaction is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        StartCoroutine(PurchaseHelper.instance.ProductPurchaseFailed());
    }

    /// <summary>
    /// All three price getters read the store controller directly, so OnInitialized must have run.
    /// PurchaseList checks onInitialized before calling them.
    /// </summary>
    public string GetSkipLevelAdd4Price()
    {
        return m_StoreController.products.WithID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_4).metadata.localizedPriceString;
    }
    public string GetSkipLevelAdd10Price()
    {
        return m_StoreController.products.WithID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_10).metadata.localizedPriceString;
    }
    public string GetSkipLevelAdd30Price()
    {
        return m_StoreController.products.WithID(PRODUCT_V_1_0_SKIP_LEVEL_ADD_30).metadata.localizedPriceString;
    }

}
