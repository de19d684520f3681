// Stand-in for the Unity IAP store SDK (UnityEngine.Purchasing): the store answers unpaid.
// Initialize lists the configured products with fixed prices and no receipts; every purchase request
// ends in OnPurchaseFailed; restore finds nothing. Nothing here hands ProcessPurchase a purchase:
// only a test may, with new PurchaseEventArgs(product).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Products added to a ConfigurationBuilder become Product objects with DefaultMetadata prices
    /// when UnityPurchasing.Initialize runs. The resulting StandInStoreController acts as both
    /// IStoreController and IExtensionProvider, and it keeps the listener so that InitiatePurchase
    /// can report back to it. When SetReceipt is given a receipt, transactionID is read back from
    /// its TransactionID field.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId ?? id; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
        { localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; localizedPrice = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; private set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
        public string transactionID { get; private set; }

        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase = true, string receipt = null)
        { this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase; SetReceipt(receipt); }

        // Fixed price for a product type: the store stand-in's catalogue.
        public static ProductMetadata DefaultMetadata(ProductDefinition d)
        {
            decimal price = d.type == ProductType.Consumable ? 0.99m : d.type == ProductType.NonConsumable ? 1.99m : 2.99m;
            return new ProductMetadata("$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), d.id, d.id, "USD", price);
        }

        // Test hook: give the product a receipt (see StandInReceipt). The store itself never calls it.
        public void SetReceipt(string value)
        {
            receipt = string.IsNullOrEmpty(value) ? null : value;
            transactionID = null;
            if (receipt != null && MiniJson.JsonDecode(receipt) is Dictionary<string, object> w && w.TryGetValue("TransactionID", out var t)) transactionID = t as string;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        public ProductCollection(IEnumerable<Product> items) { list = items.ToList(); }
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        // Test hook: the only way a purchase reaches ProcessPurchase.
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored and every call gives a new, empty builder, whereas Unity IAP
        /// configures the builder from the modules it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            // Only the GooglePlay entry of storeIDs becomes the store-specific id, whatever the
            // platform, whereas Unity IAP takes the entry for the store in use.
            if (storeIDs != null) foreach (var kv in storeIDs) if (kv.Key == GooglePlay.Name) storeId = kv.Value;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
    }

    public static class UnityPurchasing
    {
        // The controller handed to the last listener, so a test can reach controller.products.WithID(id).
        public static StandInStoreController Controller { get; private set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d =>
                new Product(d, Product.DefaultMetadata(d)));
            Controller = new StandInStoreController(listener, new ProductCollection(products));
            Console.WriteLine("Store: initialized with " + Controller.products.all.Length + " products (unpaid stand-in)");
            // OnInitialized runs before Initialize returns, whereas Unity IAP reports
            // initialization later and asynchronously.
            listener.OnInitialized(Controller, Controller);
        }
    }

    public class StandInStoreController : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        readonly StandInAppleExtensions apple = new StandInAppleExtensions();
        public ProductCollection products { get; }
        public StandInStoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("Store: purchase " + product.definition.id + " " + product.metadata.localizedPriceString + " -> cancelled (no payment)");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        }

        public T GetExtension<T>() where T : IStoreExtension => apple is T t ? t : default(T);
    }

    public class StandInAppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            Console.WriteLine("Store: restore -> nothing to restore");
            callback?.Invoke(false);
        }
        public Dictionary<string, string> GetIntroductoryPriceDictionary() => new Dictionary<string, string>();
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}
