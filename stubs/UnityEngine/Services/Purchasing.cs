// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes with the products it is asked for and answers
// every purchase as not paid (OnPurchaseFailed, PaymentDeclined). Answers come on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        // Every product is listed at this price: the stand-in store has no price list of its own.
        public const decimal Price = 0.99m;
        public const string Currency = "USD";
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    // Store-specific ids of one product: { { "sku", GooglePlay.Name } }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _byStore[store] = id;
            }
        }

        internal string Find(string store)
        {
            string id;
            return _byStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string priceString, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();
        private readonly StandInStore _store = new StandInStore();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules are ignored in this stub, where Unity IAP uses them to set up the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> Products
        {
            get { return _products; }
        }

        internal StandInStore Store
        {
            get { return _store; }
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)_store;
        }

        // A product added twice keeps the first definition, as Unity IAP does.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (_products.Exists(p => p.id == id))
            {
                return this;
            }
            // Only the GooglePlay id is looked up, whatever the platform, and a product without
            // one uses its own id; Unity IAP picks the id of the store in use.
            string storeId = storeIDs != null ? storeIDs.Find(GooglePlay.Name) : null;
            _products.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }
    }

    public static class UnityPurchasing
    {
        // Answers on the next frame: OnInitialized with the products asked for, or OnInitializeFailed when there are none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.Products.ConvertAll(d => new Product(d, new ProductMetadata(
                StoreStandIn.Price.ToString("C", CultureInfo.GetCultureInfo("en-US")), StoreStandIn.Currency, StoreStandIn.Price)));
            StandInStore store = builder.Store;
            Engine.Post(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                store.Start(listener, products);
                listener.OnInitialized(store, store);
            });
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IGooglePlayConfiguration, IAppleExtensions
    {
        private IStoreListener _listener;
        private ProductCollection _products;
        private Product _purchasing;

        public ProductCollection products
        {
            get { return _products; }
        }

        internal void Start(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            _products = new ProductCollection(products);
        }

        /// <summary>
        /// The key is ignored in this stub.
        /// </summary>
        public void SetPublicKey(string key)
        {
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        // Nothing was ever paid, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            Engine.Post(() => callback(true));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogWarning("Trying to purchase null Product");
                return;
            }
            if (_products.WithID(product.definition.id) != product || !product.availableToPurchase)
            {
                Engine.Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (_purchasing != null)
            {
                Engine.Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            _purchasing = product;
            // A purchase never succeeds in this stub. ProcessPurchase is never called and receipt
            // stays null, whereas Unity IAP calls ProcessPurchase for a paid product and sets its
            // receipt.
            Engine.Post(() =>
            {
                _purchasing = null;
                Debug.Log("Purchasing: " + product.definition.id + " not paid (" + PurchaseFailureReason.PaymentDeclined + ")");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }
    }
}
