// Stand-in for Unity IAP (UnityEngine.Purchasing and .Extension), a billing service that is not
// rebuilt. It keeps a catalogue of the store's products that the start and the tests fill, as a
// store console would, and answers on a later frame. A purchase is always declined; only a test's
// own call to Store.Approve (internal, visible to the tests alone) lets one through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>A product's id in each store, where it differs from the product's own id.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) => Array.ForEach(stores, s => byStore[s] = id);
        public IEnumerator GetEnumerator() => byStore.GetEnumerator();
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, new IDs());

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The game runs on Google Play.
            storeIDs.byStore.TryGetValue(GooglePlay.Name, out var storeId);
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeId ?? id });
            return this;
        }
    }

    /// <summary>The store console's catalogue: each product's price and ISO currency code.</summary>
    public static class StoreCatalogue
    {
        public static readonly Dictionary<string, (decimal price, string currency)> products = new Dictionary<string, (decimal, string)>();
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Products missing from StoreCatalogue get empty metadata and stay unavailable;
            // OnInitializeFailed is never called, whereas Unity IAP calls it when initialization
            // fails.
            var store = new Store(listener, builder.products.Select(d => StoreCatalogue.products.TryGetValue(d.id, out var entry)
                ? new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id, isoCurrencyCode = entry.currency, localizedPrice = entry.price, localizedPriceString = entry.price + " " + entry.currency } }
                : new Product { definition = d, metadata = new ProductMetadata() }).ToArray());
            Engine.Later(2, () => listener.OnInitialized(store, store));
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static string approved;
        readonly IStoreListener listener;

        internal Store(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection { all = products };
        }

        /// <summary>For the tests alone: the next purchase of this product is paid.</summary>
        internal static void Approve(string productId) => approved = productId;

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            bool paid = product.definition.id == approved;
            approved = null;
            Engine.Later(2, () =>
            {
                // The returned PurchaseProcessingResult is ignored, so a Pending answer is never
                // delivered again, as Unity IAP would do on a later start.
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        /// <summary>
        /// Calls back at once with true and replays no purchases, unlike the App Store extension,
        /// which asks the store first.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
