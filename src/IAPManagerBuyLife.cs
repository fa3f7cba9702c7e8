/*
 * Sells the life upgrade and the starter pack through Unity Purchasing, and shows their prices on
 * optional UI labels. Each OnEnable clears this class's own static store controller and registers
 * the products again. OnInitialized replaces the cached prices that Start shows with localized
 * store prices. A button click passes through an internet check in buyIAPs before BuyProductID
 * starts a purchase. ProcessPurchase then calls addCoinGem, which grants hearts or coins and gems,
 * sets PlayerPrefs flags and may move the game to its win or map flow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPManagerBuyLife : MonoBehaviour, IStoreListener
{
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.renvevan.cookingrestaurantgames";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.renvevan.cookingrestaurantgames";

    /// <summary>
    /// These statics are separate from IAPManager's, so each class keeps its own controller and
    /// initializes on its own.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    [HideInInspector]
    public static IAPManagerBuyLife instance { get; set; }

    void Awake()
    {
        instance = this;
    }

    //UI
    string _Currency;
    /// <summary>
    /// The Text fields are checked for null before use, so a scene can leave any of them
    /// unassigned.
    /// </summary>
    public Text lifePrice;
    public Text lifeCurrency;
    public Text numberLife;
    public GameObject buttonBuy;
    public Text startPackPrice;

    // Start is called before the first frame update
    void Start()
    {
        // The life price is shown only when SkeletonIRVExample.HasInternet reports a connection.
        // The starter pack price is always shown, from cached entry 9 of
        // GameSetting.localPriceArray.
        if (SkeletonIRVExample.HasInternet())
        {
            if (lifeCurrency)
                lifeCurrency.text = GameSetting.IAP_Currency;
            if (lifePrice)
                lifePrice.text = GameSetting.localPriceArray[10];

        }
        //StartPackPrice
        if (startPackPrice) 
            startPackPrice.text = GameSetting.IAP_Currency + " " + GameSetting.localPriceArray[9];
    }

    void OnEnable()
    {
        // Clearing the controller makes every enable start a fresh initialization.
        m_StoreController = null;
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Both products are NonConsumable. BuyProductID can only find ids registered here.
        builder.AddProduct("com.renvevan.cookingrestaurantgames.upgradelifes", ProductType.NonConsumable);
        builder.AddProduct("com.renvevan.cookingrestaurantgames.beststarterpack", ProductType.NonConsumable);


        // Continue adding the subscription product.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });

        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void buyIAPs(string name)
    {
        SoundManager.instance.SoundButtonClick();

        // The internet check comes after the click sound, so the sound plays even when the popup
        // is shown instead.
        if (!SkeletonIRVExample.HasInternet())
        {
            GameSetting.showNoInternetPopup();
            return;
        }

        // Example: a button named "ButtonBuy" buys upgradelifes; any other name starts nothing.
        switch (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name)
        {
            //Special Package
            case "ButtonBuy":
                BuyProductID("com.renvevan.cookingrestaurantgames.upgradelifes");
                break;
            case "btnBuyStarterPack":
                BuyProductID("com.renvevan.cookingrestaurantgames.beststarterpack");
                break;
        }
    }

    /// <summary>
    /// Unlike in IAPManager, both cases are keyed by product id, and no buyAnyThing flag is set.
    /// </summary>
    public void addCoinGem(string name)
    {
        switch (name)
        {
            case "com.renvevan.cookingrestaurantgames.upgradelifes":
                if (numberLife)
                    numberLife.text = "5";
                // Unlike the Text fields, buttonBuy has no null check, so it must be assigned.
                buttonBuy.SetActive(false);
                PlayerPrefs.SetInt("is_buy_life", 1);
                SoundManager.instance.Sound_BuyIAP();

                // Writes two flags, then adds 5 hearts and refreshes the top bar only if a
                // TopBarMap instance exists.
                PlayerPrefs.SetInt("BoostShopHeart", 1);
                GameConstan.AddHeart(5);
                if (TopBarMap.instance)
                {
                    TopBarMap.instance.updateHeart();
                }
                break;
            case "com.renvevan.cookingrestaurantgames.beststarterpack":
                GameConstan.AddCoin(4000);
                GameConstan.AddGem(25);
                PlayerPrefs.SetInt("is_buy_starter_pack", 1);
                SoundManager.instance.Sound_BuyIAP();

                // Destroy takes effect at the end of the frame, so the win and lose checks below
                // still run.
                if (startPackPrice)
                    Destroy(gameObject);

                // If the win panel is active, GameWin runs. Otherwise, if the lose panel is
                // active, the player returns to the map; with neither active, nothing happens.
                if (GameManage.instance && GameManage.instance._gameWin.activeInHierarchy)
                    GameManage.instance.GameWin();
                else if (GameManage.instance && GameManage.instance._gameLose.activeInHierarchy)
                    GameLost.intance.BackMap();

                break;
        }
    }

    public void BuyProductWithID(string id)
    {
        BuyProductID(id);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product id : '{0}'", product.definition.id));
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

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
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
        // lifePrice takes the first available product and startPackPrice the second, by position
        // in controller.products.all. So at least two products must be available, or
        // localPriceArray[1] throws.
        if (lifeCurrency)
            lifeCurrency.text = _Currency;
        if (lifePrice)
            lifePrice.text = localPriceArray[0];
        if (startPackPrice)
            startPackPrice.text = _Currency + " " + localPriceArray[1];
    }

    /// <summary>
    /// Never cleared, so a repeated initialization appends after the first prices.
    /// </summary>
    List<string> localPriceArray = new List<string>();

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.upgradelifes", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.upgradelifes");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.beststarterpack", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
            addCoinGem("com.renvevan.cookingrestaurantgames.beststarterpack");
        }
        else
        {
            Debug.Log("Error no product !");
        }

        // Complete is returned for every id, so no transaction is left pending for redelivery.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
