// Stand-in for Unity IAP (billing: a plain stand-in that answers unpaid): only what the game's scripts call.
// UnityPurchasing.Initialize answers OnInitialized with the products that the builder named, each
// available, priced by the stand-in: $0.99 for the first product named, one dollar more for each next
// one ("$0.99", "$1.99", ...). A purchase ends in OnPurchaseFailed(PaymentDeclined), unless a test has
// called StandardPurchasingModule.DeliverForTest(productId): then the next purchase of that product is
// delivered (ProcessPurchase) with a receipt that the stand-in issued, carrying a secret nonce that it
// recorded. CrossPlatformValidator accepts only such receipts. Restoring finds nothing (callback false).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Imitates the part of Unity IAP that the game calls. The enums keep only the members used
    /// here, while Unity also has Consumable and Subscription products, a Pending result and
    /// failure reasons such as PurchasingUnavailable, and nothing in this stub ever reports an
    /// initialization failure.
    /// </summary>
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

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

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// This is fixed at true, whereas in Unity it reflects whether the store offers the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<Product> products) { all.AddRange(products); }

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        static readonly HashSet<string> toDeliver = new HashSet<string>();

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }

        // The only way a purchase succeeds: the next purchase of this product is delivered.
        public static void DeliverForTest(string productId)
        {
            lock (toDeliver) toDeliver.Add(productId);
        }

        internal static bool TakeDelivery(string productId)
        {
            lock (toDeliver) return toDeliver.Remove(productId);
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The type argument is dropped, so all products behave alike here, while Unity records the
        /// type in each definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            for (int i = 0; i < builder.products.Count; i++)
            {
                string price = "$" + (0.99m + i).ToString("0.00", CultureInfo.InvariantCulture);
                products.Add(new Product(builder.products[i], new ProductMetadata(price)));
            }
            var store = new Store(listener, new ProductCollection(products));
            // The listener is answered before Initialize returns, whereas in Unity OnInitialized
            // arrives asynchronously once the store replies.
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal Store(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !StandardPurchasingModule.TakeDelivery(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = Receipts.Issue(product.definition.id);
            // The returned result is ignored, whereas in Unity it decides whether the transaction
            // is finished or kept pending.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() { return this is T ? (T)(object)this : default(T); }

        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }

    // The receipts that the stand-in issued: receipt text -> the purchase it stands for.
    static class Receipts
    {
        static readonly Dictionary<string, StandInReceipt> issued = new Dictionary<string, StandInReceipt>();

        internal static string Issue(string productId)
        {
            string transactionId = Guid.NewGuid().ToString("N");
            string nonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            string receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"" + productId + ":" + nonce + "\"}";
            lock (issued) issued[receipt] = new StandInReceipt(productId, transactionId);
            return receipt;
        }

        internal static StandInReceipt Find(string receipt)
        {
            StandInReceipt found = null;
            if (receipt != null) lock (issued) issued.TryGetValue(receipt, out found);
            return found;
        }
    }

    class StandInReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public string transactionID { get; private set; }
        internal StandInReceipt(string productID, string transactionID) { this.productID = productID; this.transactionID = transactionID; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are ignored here, while Unity's validator uses them to check
        /// receipt signatures.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            IPurchaseReceipt receipt = Receipts.Find(unityIAPReceipt);
            if (receipt == null) throw new IAPSecurityException("Receipt not issued by the store.");
            return new IPurchaseReceipt[] { receipt };
        }
    }
}

// Generated by Unity IAP's obfuscator from the store keys; the stand-in has no keys to hide.
public class GooglePlayTangle
{
    public static byte[] Data() { return new byte[0]; }
}

public class AppleTangle
{
    public static byte[] Data() { return new byte[0]; }
}
