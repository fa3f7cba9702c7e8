/*
 * Runs the gem shop through Unity IAP. It registers the gem, pack and starter-pack products, shows
 * prices on six currency labels and six price labels, starts purchases from UI buttons, and grants
 * rewards when the store confirms a purchase. OnEnable clears the static controller and calls
 * InitializePurchasing, and Unity IAP later calls OnInitialized, which stores the controller and
 * replaces the prices cached in GameSetting with live ones. A purchase goes from buyIAPs or
 * BuyProductWithID to BuyProductID, then to the store, which answers through ProcessPurchase
 * (rewards via addCoinGem) or OnPurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPManagerGem : MonoBehaviour, IStoreListener
{
	public static string kProductIDConsumable = "consumable";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";
	private static string kProductNameAppleSubscription = "com.renvevan.cookingrestaurantgames";
	private static string kProductNameGooglePlaySubscription = "com.renvevan.cookingrestaurantgames";
	/// <summary>
	/// Static, so every instance of this class shares it. It is set only in OnInitialized and
	/// cleared in OnEnable, and IsInitialized needs both this and the extension provider to be
	/// non-null.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	public Text[] arrayCurrencyText;
	public Text[] arrayPriceText;
	private string[] arrayCurrency;
	private string _Currency;
	/// <summary>
	/// OnInitialized appends one localized price here per product that can be bought, in the order
	/// the controller lists them, and never clears it.
	/// </summary>
	private List<string> localPriceArray = new List<string> ();
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static IAPManagerGem instance { get; set; }

	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{
		// Shows the prices cached in GameSetting until the store reports live ones, and needs at
		// least six entries in each label array. Price labels 3 to 5 take cached entries 6, 7 and
		// 8, so label 4 shows GameSetting.localPriceArray[7].
		for (int i = 0; i < 6; i++) {
			this.arrayCurrencyText [i].text = GameSetting.IAP_Currency;
		}
		this.arrayPriceText [0].text = GameSetting.localPriceArray [0];
		this.arrayPriceText [1].text = GameSetting.localPriceArray [1];
		this.arrayPriceText [2].text = GameSetting.localPriceArray [2];
		this.arrayPriceText [3].text = GameSetting.localPriceArray [6];
		this.arrayPriceText [4].text = GameSetting.localPriceArray [7];
		this.arrayPriceText [5].text = GameSetting.localPriceArray [8];
	}

	private void OnEnable ()
	{
		// Clearing the controller makes IsInitialized false, so every enable runs a fresh store
		// initialization instead of returning early.
		m_StoreController = null;
		this.InitializePurchasing ();
	}

	public void InitializePurchasing ()
	{
		if (this.IsInitialized ()) {
			return;
		}
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.5gems", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.45gems", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.100gems", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.juniorchefpack", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.masterchefpack", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.souschefpack", ProductType.Consumable);
		configurationBuilder.AddProduct ("com.renvevan.cookingrestaurantgames.beststarterpack", ProductType.NonConsumable);
		// The subscription is registered under the generic ID, with the same string used as its
		// Apple App Store ID and its Google Play ID.
		configurationBuilder.AddProduct (IAPManagerGem.kProductIDSubscription, ProductType.Subscription, new IDs {
			{
				IAPManagerGem.kProductNameAppleSubscription,
				AppleAppStore.Name
			},
			{
				IAPManagerGem.kProductNameGooglePlaySubscription,
				GooglePlay.Name
			}
		});
		// This call is asynchronous: the result arrives later through OnInitialized or
		// OnInitializeFailed, and BuyProductID refuses purchases until then.
		UnityPurchasing.Initialize (this, configurationBuilder);
	}

	private bool IsInitialized ()
	{
		return IAPManagerGem.m_StoreController != null && IAPManagerGem.m_StoreExtensionProvider != null;
	}

	public void buyIAPs (string name)
	{
		SoundManager.instance.SoundButtonClick ();
		Debug.Log ("Name of button:::" + EventSystem.current.currentSelectedGameObject.name);
		// The product is chosen by the name of the currently selected UI object. Button names
		// differ from the amounts: "30Gems" buys the 45gems product and "60Gems" buys the 100gems
		// product. An unknown name buys nothing.
		switch (EventSystem.current.currentSelectedGameObject.name) {
		case "5Gems":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.5gems");
			break;
		case "30Gems":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.45gems");
			break;
		case "60Gems":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.100gems");
			break;
		case "juniorpack":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.juniorchefpack");
			break;
		case "masterpack":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.masterchefpack");
			break;
		case "sounspack":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.souschefpack");
			break;
		case "btnBuyStarterPack":
			this.BuyProductID ("com.renvevan.cookingrestaurantgames.beststarterpack");
			break;
		}
	}

	/// <summary>
	/// Grants the reward for a product ID. Gem products add 5, 45 or 100 gems, and the junior,
	/// master and sous chef packs add 50000/500, 110000/1100 and 250000/2500 coins/gems. Only a
	/// matched case plays the purchase sound.
	/// </summary>
	public void addCoinGem (string name)
	{
		switch (name) {
		case "com.renvevan.cookingrestaurantgames.5gems":
			GameConstan.AddGem (5);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		case "com.renvevan.cookingrestaurantgames.45gems":
			GameConstan.AddGem (45);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		case "com.renvevan.cookingrestaurantgames.100gems":
			GameConstan.AddGem (100);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		case "com.renvevan.cookingrestaurantgames.juniorchefpack":
			GameConstan.AddCoin (50000);
			GameConstan.AddGem (500);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		case "com.renvevan.cookingrestaurantgames.masterchefpack":
			GameConstan.AddCoin (110000);
			GameConstan.AddGem (1100);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		case "com.renvevan.cookingrestaurantgames.souschefpack":
			GameConstan.AddCoin (250000);
			GameConstan.AddGem (2500);
			SoundManager.instance.Sound_BuyIAP ();
			break;
		}
		// Set on every call, even when the ID matched no case.
		PlayerPrefs.SetInt ("buyAnyThing", 1);
	}

	public void BuyProductWithID (string id)
	{
		this.BuyProductID (id);
	}

	/// <summary>
	/// Starts a purchase only when the store is initialized and the ID is registered and
	/// purchasable. Each failure is only logged, and the caller gets no signal.
	/// </summary>
	private void BuyProductID (string productId)
	{
		if (this.IsInitialized ()) {
			Product product = m_StoreController.products.WithID (productId);
			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product id : '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase (product);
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
		// Restores only on iPhone and macOS players, through the Apple extension. The callback
		// only logs the result, and restored transactions come back through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");
			IAppleExtensions extension = IAPManagerGem.m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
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
		IAPManagerGem.m_StoreController = controller;
		IAPManagerGem.m_StoreExtensionProvider = extensions;
		// _Currency ends up as the currency code of the last available product. The six price
		// labels take the first six collected prices, so with fewer than six available products
		// the indexing below throws.
		foreach (Product product in controller.products.all) {
			if (product.availableToPurchase) {
				this._Currency = product.metadata.isoCurrencyCode;
				this.localPriceArray.Add (product.metadata.localizedPrice.ToString ());
			}
		}
		for (int i = 0; i < 6; i++) {
			this.arrayCurrencyText [i].text = this._Currency;
		}
		this.arrayPriceText [0].text = this.localPriceArray [0];
		this.arrayPriceText [1].text = this.localPriceArray [1];
		this.arrayPriceText [2].text = this.localPriceArray [2];
		this.arrayPriceText [3].text = this.localPriceArray [3];
		this.arrayPriceText [4].text = this.localPriceArray [4];
		this.arrayPriceText [5].text = this.localPriceArray [5];
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Unity IAP calls this for each confirmed purchase, restored ones included. For the coin IDs,
	/// addCoinGem matches no case and only sets the buyAnyThing flag, and the starter pack falls
	/// through to the error log.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.5gems", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.5gems");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.45gems", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.45gems");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.100gems", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.100gems");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.2500coins", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.2500coins");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.4500coins", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.4500coins");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.10000coins", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.10000coins");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.juniorchefpack", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.juniorchefpack");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.masterchefpack", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.masterchefpack");
		} else if (string.Equals (args.purchasedProduct.definition.id, "com.renvevan.cookingrestaurantgames.souschefpack", StringComparison.Ordinal)) {
			Debug.Log (string.Format ("Success Purchase: Product: '{0}'", args.purchasedProduct.definition.id));
			this.addCoinGem ("com.renvevan.cookingrestaurantgames.souschefpack");
		} else {
			Debug.Log ("Error no product !");
		}
		// Complete tells Unity IAP the transaction is finished, so it is not delivered again,
		// whichever branch ran.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		// Logs the store-specific ID rather than the generic product ID.
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
