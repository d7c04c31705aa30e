// Stand-in for Unity IAP (UnityEngine.Purchasing and .Security, with the generated GooglePlayTangle and
// AppleTangle; the billing service is not here): the store initialises at once with the configured
// products and every purchase fails as unpaid, unless a test has called FakeStore.PayNextPurchase():
// then the store issues a receipt for that purchase, which only CrossPlatformValidator accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

// A test may hand IAP a receipt the store never issued.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            // Each call returns a new FakeStore that is not the store Initialize later builds, and
            // SetPublicKey on it does nothing. Unity IAP keeps the Google Play key given there.
            return (T)(object)new FakeStore();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            FakeStore store = new FakeStore { listener = listener, products = new ProductCollection(builder.products.Select(d => new Product(d)).ToArray()) };
            // OnInitialized runs before Initialize returns. Unity IAP initialises asynchronously
            // and calls the listener later.
            listener.OnInitialized(store, store);
        }
    }

    /// The stand-in store. Only tests call PayNextPurchase; the host and the game never do.
    public class FakeStore : IStoreController, IExtensionProvider, IGooglePlayConfiguration
    {
        internal const string Issuer = "FakeStore stand-in";
        /// Transaction id -> product id of every receipt issued for a paid purchase.
        internal static readonly Dictionary<string, string> Issued = new Dictionary<string, string>();
        static bool payNext;

        internal IStoreListener listener;

        public ProductCollection products { get; internal set; }

        /// The next purchase is paid (once).
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public void SetPublicKey(string key)
        {
        }

        public void InitiatePurchase(Product product)
        {
            if (!payNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            payNext = false;
            string id = Guid.NewGuid().ToString("N");
            Issued[id] = product.definition.id;
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "GooglePlay" }, { "TransactionID", id }, { "Payload", "{}" }, { "productId", product.definition.id }, { "IssuedBy", Issuer }
            });
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    class PurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            // This returns an empty array in the stub. The generated tangle classes return the
            // store key data that CrossPlatformValidator checks signatures against.
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are ignored, so Validate checks no signature and no bundle id,
        /// unlike Unity IAP's validator.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        /// Accepts only a receipt that the stand-in store issued for a paid purchase.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            try
            {
                Dictionary<string, string> r = JsonSerializer.Deserialize<Dictionary<string, string>>(unityIAPReceipt);
                string product;
                // purchaseDate is the time of validation, not the time the receipt was issued,
                // unlike the store's receipts.
                if (r["IssuedBy"] == FakeStore.Issuer && FakeStore.Issued.TryGetValue(r["TransactionID"], out product) && product == r["productId"])
                    return new IPurchaseReceipt[] { new PurchaseReceipt { transactionID = r["TransactionID"], productID = product, purchaseDate = DateTime.UtcNow } };
            }
            catch (Exception)
            {
            }
            throw new IAPSecurityException();
        }
    }
}
