using System.Collections.Generic;

namespace BuildConfigCollection
{
    public enum PurchaseType
    {
        InApp,
        Advert
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// A store product (InApp) or a rewarded ad (Advert) that PurchasingService can sell; Name is
    /// the product id, Sku the store's id.
    /// </summary>
    public class PurchaseInfo
    {
        public string Name;
        public string Sku;
        public bool Dynamic;
        public PurchaseType Type;
        public ProductType ProductType;

        public PurchaseInfo()
        {
        }

        public PurchaseInfo(string name)
        {
            Name = name;
            Sku = name;
        }
    }

    /// <summary>
    /// The settings of one build: scene, version, store products and string settings by key.
    /// </summary>
    public class BuildConfiguration
    {
        public string MainScene;
        public string Version;
        public string VersionCode;
        public string StorePublicKey;
        public Dictionary<string, string> Settings = new Dictionary<string, string>();
        public List<PurchaseInfo> Purchases = new List<PurchaseInfo>();

        public string Get(string key, string def)
        {
            string value;
            return Settings.TryGetValue(key, out value) ? value : def;
        }

        /// <summary>
        /// Null for an unknown product id.
        /// </summary>
        public PurchaseInfo GetPurchase(string productId)
        {
            return Purchases.Find(it => it.Name == productId);
        }
    }
}
