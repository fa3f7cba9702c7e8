/*
 * Sells the one-time starter pack through Unity IAP. It registers the non-consumable starter pack
 * and a subscription, shows the pack's price on one optional label, and grants the pack when the
 * store confirms the purchase. OnEnable clears the static controller and starts initialization,
 * and OnInitialized stores the controller and writes the live price. buyIAPs starts the purchase,
 * the store answers through ProcessPurchase or OnPurchaseFailed, and a successful purchase
 * destroys this object.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPManagerStarterPack : MonoBehaviour, IStoreListener
{
	public static string kProductIDConsumable = "consumable";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";
	private static string kProductNameAppleSubscription = "com.renvevan.cookingrestaurantgames";
	private static string kProductNameGooglePlaySubscription = "com.renvevan.cookingrestaurantgames";
	/// <summary>
	/// Static and shared by every instance of this class, but separate from the gem manager's
	/// controller. IsInitialized needs both this and the extension provider to be set.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	public Text startPackPrice;
	public static IAPManagerStarterPack instance { get; set; }

	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{
		// The label is optional. When it is assigned, it shows the cached currency code and cached
		// entry 9 until OnInitialized writes the live price.
		if (this.startPackPrice) {
			this.startPackPrice.text = GameSetting.IAP_Currency + " " + GameSetting.localPriceArray [9];
		}
	}

	private void OnEnable ()
	{
		// Makes IsInitialized false, so each enable initializes the store again.
		IAPManagerStarterPack.m_StoreController = null;
		this.InitializePurchasing ();
	}

	public void InitializePurchasing ()
	{
		if (this.IsInitialized ()) {
			return;
		}
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.beststarterpack", ProductType.NonConsumable);
		configurationBuilder.AddProduct (IAPManagerStarterPack.kProductIDSubscription, ProductType.Subscription, new IDs {
			{
				IAPManagerStarterPack.kProductNameAppleSubscription,
				AppleAppStore.Name
			},
			{
				IAPManagerStarterPack.kProductNameGooglePlaySubscription,
				GooglePlay.Name
			}
		});
		UnityPurchasing.Initialize (this, configurationBuilder);
	}

	private bool IsInitialized ()
	{
		return IAPManagerStarterPack.m_StoreController != null && IAPManagerStarterPack.m_StoreExtensionProvider != null;
	}

	public void buyIAPs ()
	{
		this.BuyProductID ("com.renvevan.cookingrestaurantgames.beststarterpack");
	}

	/// <summary>
	/// Grants 4000 coins and 25 gems and stores is_buy_starter_pack. Unity defers Destroy to the
	/// end of the frame, so the sound call after it still runs.
	/// </summary>
	public void addCoinGem ()
	{
		GameConstan.AddCoin (4000);
		GameConstan.AddGem (25);
		PlayerPrefs.SetInt ("is_buy_starter_pack", 1);
		UnityEngine.Object.Destroy (base.gameObject);
		SoundManager.instance.Sound_BuyIAP ();
	}

	public void BuyProductWithID (string id)
	{
		this.BuyProductID (id);
	}

	private void BuyProductID (string productId)
	{
		if (this.IsInitialized ()) {
			Product product = IAPManagerStarterPack.m_StoreController.products.WithID (productId);
			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product id : '{0}'", product.definition.id));
				IAPManagerStarterPack.m_StoreController.InitiatePurchase (product);
				return;
			}
			Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			return;
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
			return;
		}
	}

	public void RestorePurchases ()
	{
		if (!this.IsInitialized ()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");
			IAppleExtensions extension = IAPManagerStarterPack.m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			extension.RestoreTransactions (delegate(bool result) {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
			return;
		}
		Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("OnInitialized: PASS");
		IAPManagerStarterPack.m_StoreController = controller;
		IAPManagerStarterPack.m_StoreExtensionProvider = extensions;
		foreach (Product product in controller.products.all) {
			if (product.availableToPurchase) {
				// Logs the product's metadata, transaction ID and receipt, joined with a separator
				// string.
				Debug.Log (string.Join (" LOCAL PRICEEEE::::: ", new string[]{
					product.metadata.localizedTitle,
					product.metadata.localizedDescription,
					product.metadata.isoCurrencyCode,
					product.metadata.localizedPrice.ToString (),
					product.metadata.localizedPriceString,
					product.transactionID,
					product.receipt
				}));
				// Only the starter pack updates the label, shown as the currency code, a space and
				// the localized price number.
				if (this.startPackPrice && product.definition.id == "com.renvevan.cookingrestaurantgames.beststarterpack") {
					this.startPackPrice.text = product.metadata.isoCurrencyCode + " " + product.metadata.localizedPrice.ToString ();
				}
			}
		}
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		// Only the starter pack ID grants a reward. Any other product is logged and still returned
		// as Complete, so the store treats it as finished.
		if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.beststarterpack", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ();
		} else {
			Debug.Log ("Error no product !");
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
