// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing stand-in: the store initializes at once with the
// products it was given, every purchase answers unpaid (PaymentDeclined) unless Host.PurchaseApprover, which only a
// test sets, approves it, and restoring restores nothing. No product holds a receipt unless approved.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules passed in are ignored here, unlike Unity IAP, which uses them to choose the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; private set; }
        /// <summary>
        /// Every product shows the same fixed price. Unity IAP instead reads prices from the store.
        /// </summary>
        public string localizedPriceString { get { return "$0.99"; } }
        public decimal localizedPrice { get { return 0.99m; } }
        internal ProductMetadata(string title) { localizedTitle = title; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool hasReceipt { get; internal set; }
        /// <summary>
        /// The title is set to the product id. Unity IAP instead takes the localized title from the
        /// store.
        /// </summary>
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product(d));
            // The listener is told at once, before Initialize returns, while Unity IAP initializes
            // asynchronously and calls back later.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public Store(IStoreListener listener) { this.listener = listener; products = new ProductCollection(); }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null) { listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable); return; }
                if (!Host.PurchaseApprover(productId)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.hasReceipt = true;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>
            /// The store itself is returned for any extension type, so a type it does not implement
            /// throws an InvalidCastException from the cast.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            // Restores nothing (no purchase is handed back) and reports the restore as done.
            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
        }
    }
}
