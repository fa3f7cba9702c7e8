/*
 * Sells in-game coin and gem packs through Unity Purchasing and credits them when a purchase
 * succeeds. Each OnEnable clears the shared store controller and registers seven products again.
 * The asynchronous OnInitialized then stores the controller and copies localized prices into six
 * UI labels, which Start first fills from cached GameSetting values. A button click calls buyIAPs,
 * which maps the selected button's name to a product id and starts the purchase. The store then
 * calls ProcessPurchase, which passes a key to addCoinGem to add coins, gems and PlayerPrefs
 * flags; purchase calls made before OnInitialized only log a failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    /// <summary>
    /// Used as the cross-store id of the subscription product, which the two store-specific names
    /// below map for each store.
    /// </summary>
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.renvevan.cookingrestaurantgames";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.renvevan.cookingrestaurantgames";

    /// <summary>
    /// These references are static, so every IAPManager component shares one controller.
    /// OnInitialized sets them and OnEnable clears the controller.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Awake overwrites this, so it refers to the IAPManager that woke most recently.
    /// </summary>
    [HideInInspector]
    public static IAPManager instance { get; set; }

    void Awake()
    {
        instance = this;
    }

    //UI
    public Text[] arrayCurrencyText;
    /// <summary>
    /// Start and OnInitialized both write indices 0 to 5 of this array and of arrayCurrencyText, so
    /// each needs at least six assigned elements, or an IndexOutOfRangeException stops the method
    /// partway.
    /// </summary>
    public Text[] arrayPriceText;
    string[] arrayCurrency;
    /// <summary>
    /// Ends up holding the ISO currency code of the last available product that OnInitialized walks
    /// over.
    /// </summary>
    string _Currency;
    public Text startPackPrice;

    // Start is called before the first frame update
    void Start()
    {
        // Shows cached values until the store replies. Price slots 0 to 5 take entries 3 to 8 of
        // GameSetting.localPriceArray, so that array needs at least nine entries.
        for (int i = 0; i < 6; i++)
        {
            arrayCurrencyText[i].text = GameSetting.IAP_Currency;
        }
        arrayPriceText[0].text = GameSetting.localPriceArray[3];
        arrayPriceText[1].text = GameSetting.localPriceArray[4];
        arrayPriceText[2].text = GameSetting.localPriceArray[5];
        arrayPriceText[3].text = GameSetting.localPriceArray[6];
        arrayPriceText[4].text = GameSetting.localPriceArray[7];
        arrayPriceText[5].text = GameSetting.localPriceArray[8];
    }

    void OnEnable()
    {
        // Clearing the controller makes IsInitialized false, so every enable runs a fresh
        // UnityPurchasing.Initialize, and OnInitialized fills the labels again.
        m_StoreController = null;
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Without the early return above, each call builds a new configuration and starts another
        // initialization.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // BuyProductID can only find ids that are registered here, so the strings in buyIAPs and
        // ProcessPurchase must match these exactly.
        builder.AddProduct("com.renvevan.cookingrestaurantgames.2500coins", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.4500coins", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.10000coins", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.juniorchefpack", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.masterchefpack", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.souschefpack", ProductType.Consumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.beststarterpack", ProductType.NonConsumable);

        // Continue adding the subscription product.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });

        // Initialization is asynchronous: the result arrives later in OnInitialized or
        // OnInitializeFailed, and purchases attempted before then only log "Not initialized".
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The product is chosen from the name of the UI object selected in the EventSystem, not from
    /// the argument, so this has to be called from a button click. A name with no matching case
    /// starts no purchase.
    /// </summary>
    public void buyIAPs(string name)
    {
        SoundManager.instance.SoundButtonClick();

        Debug.Log("Name of button:::"+UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        // Example: a button named "3000Coins" buys the 4500coins product, which addCoinGem later
        // credits as 4500 coins.
        switch (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name)
        {
            //Coin Gem
            case "500Coins":
                BuyProductID("com.renvevan.cookingrestaurantgames.2500coins");
                break;
            case "3000Coins":
                BuyProductID("com.renvevan.cookingrestaurantgames.4500coins");
                break;
            case "6000Coins":
                BuyProductID("com.renvevan.cookingrestaurantgames.10000coins");
                break;
            //Special Package
            case "juniorpack":
                BuyProductID("com.renvevan.cookingrestaurantgames.juniorchefpack");
                break;
            case "masterpack":
                BuyProductID("com.renvevan.cookingrestaurantgames.masterchefpack");
                break;
            case "sounspack":
                BuyProductID("com.renvevan.cookingrestaurantgames.souschefpack");
                break;
            //Special Offer
            case "btnBuyStarterPack":
                BuyProductID("com.renvevan.cookingrestaurantgames.beststarterpack");
                break;
        }
    }

    /// <summary>
    /// Grants fixed amounts at once, with no store transaction; special2 grants three times as
    /// much.
    /// </summary>
    public void special()
    {
        GameConstan.AddCoin(25000);
        GameConstan.AddGem(250);
        SoundManager.instance.Sound_BuyIAP();
    }
    public void special2()
    {
        GameConstan.AddCoin(75000);
        GameConstan.AddGem(750);
        SoundManager.instance.Sound_BuyIAP();
    }

    /// <summary>
    /// Keys are product ids, except for the starter pack, which is keyed by its button name.
    /// ProcessPurchase does that translation.
    /// </summary>
    public void addCoinGem(string name)
    {
        var eventSystem = UnityEngine.EventSystems.EventSystem.current;
        // The Unity null checks let the log line run even when there is no EventSystem or nothing
        // is selected.
        GameObject selected = eventSystem ? eventSystem.currentSelectedGameObject : null;
        Debug.Log("Name of button:::" + (selected ? selected.name : ""));
        switch (name)
        {
            // Coin Gem
            case "com.renvevan.cookingrestaurantgames.2500coins":
                // Example: the 2500coins product credits 800 coins here.
                GameConstan.AddCoin(800);
                SoundManager.instance.Sound_BuyIAP();
                break;
            case "com.renvevan.cookingrestaurantgames.4500coins":
                GameConstan.AddCoin(4500);
                SoundManager.instance.Sound_BuyIAP();
                break;
            case "com.renvevan.cookingrestaurantgames.10000coins":
                GameConstan.AddCoin(10000);
                SoundManager.instance.Sound_BuyIAP();
                break;
            //Special Package
            case "com.renvevan.cookingrestaurantgames.juniorchefpack":
                GameConstan.AddCoin(50000);
                GameConstan.AddGem(500);
                SoundManager.instance.Sound_BuyIAP();
                break;
            case "com.renvevan.cookingrestaurantgames.masterchefpack":
                GameConstan.AddCoin(110000);
                GameConstan.AddGem(1100);
                SoundManager.instance.Sound_BuyIAP();
                break;
            case "com.renvevan.cookingrestaurantgames.souschefpack":
                GameConstan.AddCoin(250000);
                GameConstan.AddGem(2500);
                SoundManager.instance.Sound_BuyIAP();
                break;
            //Special Offer
            case "btnBuyStarterPack":
                GameConstan.AddCoin(4000);
                GameConstan.AddGem(25);
                // IAPManagerBuyLife's starter-pack grant writes this same key.
                PlayerPrefs.SetInt("is_buy_starter_pack", 1);
                SoundManager.instance.Sound_BuyIAP();
                break;
        }
        // This is set after the switch, so it is written even when the name matched no case.
        PlayerPrefs.SetInt("buyAnyThing", 1);
    }

    /// <summary>
    /// Entry point for callers that already hold a store product id, skipping the button-name
    /// mapping.
    /// </summary>
    public void BuyProductWithID(string id)
    {
        BuyProductID(id);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID gives null for an id that was not registered in InitializePurchasing, and the
            // check below turns that into a logged failure.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product id : '{0}'", product.definition.id));
                // This only starts the store flow. The outcome comes back later through
                // ProcessPurchase or OnPurchaseFailed.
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

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only attempted on iPhone and macOS players; every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only logs the result. Any restored transactions are delivered through
            // ProcessPurchase like new purchases.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Prices are collected in the order of controller.products.all, skipping unavailable
        // products. So label slot i shows the i-th available product, not a fixed id.
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" LOCAL PRICEEEE::::: ", new[]
        {
                item.metadata.localizedTitle,
                item.metadata.localizedDescription,
                item.metadata.isoCurrencyCode,
                item.metadata.localizedPrice.ToString(),
                item.metadata.localizedPriceString,
                item.transactionID,
                item.receipt
            }));
                _Currency = item.metadata.isoCurrencyCode;
                localPriceArray.Add(item.metadata.localizedPrice.ToString());
            }
        }

        // This needs at least six available products. With fewer, localPriceArray[i] throws
        // ArgumentOutOfRangeException and the remaining labels keep their cached text.
        for (int i = 0; i < 6; i++)
        {
            arrayCurrencyText[i].text = _Currency;
        }
        arrayPriceText[0].text = localPriceArray[0];
        arrayPriceText[1].text = localPriceArray[1];
        arrayPriceText[2].text = localPriceArray[2];
        arrayPriceText[3].text = localPriceArray[3];
        arrayPriceText[4].text = localPriceArray[4];
        arrayPriceText[5].text = localPriceArray[5];
    }

    /// <summary>
    /// The list is never cleared. If the same component initializes again, new prices are appended
    /// and indices 0 to 5 still read the first set.
    /// </summary>
    List<string> localPriceArray = new List<string>();

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Example: for the 5gems, 45gems and 100gems ids, addCoinGem has no matching case, so only the
    /// buyAnyThing flag changes.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.5gems", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.5gems");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.45gems", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.45gems");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.100gems", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.100gems");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.2500coins", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.2500coins");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.4500coins", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.4500coins");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.10000coins", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.10000coins");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.juniorchefpack", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.juniorchefpack");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.masterchefpack", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.masterchefpack");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.souschefpack", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.souschefpack");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.beststarterpack", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            // The starter pack passes its button name because that is the key addCoinGem uses for
            // it.
            addCoinGem("btnBuyStarterPack");
        }
        else
        {
            Debug.Log("Error no product !");
        }

        // Returning Complete, even for unknown ids, tells Unity Purchasing the transaction is
        // finished, so it is not kept pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, which can differ from the cross-store id used elsewhere.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
