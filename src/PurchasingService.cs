/*
 * Connects the game to Unity IAP and Unity Ads as an IStoreListener. On Start it builds a product
 * catalog from the build config plus priced wallet, turbostart and buff orders, then starts Unity
 * Purchasing. OnInitialized stores the controller in static fields, fills Prices and sets
 * IsLoaded, which Check polls before running its callback. Buy, called directly or through a
 * "PurchasingService:buy:" message, sends advert entries to ShowAdvert and others to the store.
 * ProcessPurchase reports success through the static callbacks, saves the receipt and sends it
 * with Client.Send.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetsCore;
using UnityEngine.Purchasing;
using BuildConfigCollection;
using BuildSystem;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;
using Net.Protocol;
using UniRx;

public class PurchasingService : Singleton<PurchasingService>, IStoreListener
{
	/// <summary>
	/// Static, so the controller set by OnInitialized is shared by every instance; IsInitialized
	/// needs both this and the extension provider.
	/// </summary>
	private static IStoreController StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider StoreExtensionProvider; // The store-specific Purchasing subsystems.

	/// <summary>
	/// Null until OnInitialized runs; after that it is keyed by product id and holds the store's
	/// localized price string and decimal.
	/// </summary>
	public static Dictionary<string, PurchasingPrice> Prices;
    internal static bool IsLoaded { get; private set; }

    void Start()
    {
        GameFactory.Check(InitializePurchasing);
    }

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so a destroyed instance stops receiving
        // buy messages.
        MessageSystem.OnMessage += OnMessage;
    }

    void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
    }

    void OnMessage(string msg)
    {
        if (!msg.StartsWith("PurchasingService:buy:")) return;
        // For example, "PurchasingService:buy:coins_100" becomes the product id "coins_100".
        Buy(msg.Replace("PurchasingService:buy:", string.Empty));
    }

    /// <summary>
    /// Runs callback at once if prices are loaded. Otherwise DoCheck polls IsLoaded every 0.1
    /// seconds and the callback runs when the coroutine ends; while IsLoaded stays false, as after
    /// OnInitializeFailed, the callback does not run.
    /// </summary>
    public static void Check(Action callback)
    {
        if (IsLoaded)
        {
            callback();
            return;
        }

        Observable.FromCoroutine(DoCheck, false).Subscribe(n => callback());
    }

    static System.Collections.IEnumerator DoCheck()
    {
        while (!IsLoaded)
            yield return new WaitForSeconds(0.1f);
    }

    void InitializePurchasing()
    {
        // Returns early once the controller and provider are set, so a later call does not rebuild
        // the catalog.
        if (IsInitialized()) return;

        var config = BuildConfigUtil.Config;
        // Dynamic entries are removed first, so entries added by an earlier run of this method are
        // not added twice.
        config.Purchases.RemoveAll(it => it.Dynamic);

        // Only orders that have a non-empty Price and whose Section starts with "wallet_",
        // "turbostart" or "buff" become consumable in-app products, keyed by the order's Name and
        // carrying its Sku.
        var wallets = GameFactory.Instance.Orders.FindAll(it => (it.Section.StartsWith("wallet_") || it.Section.StartsWith("turbostart") || it.Section.StartsWith("buff")) && !string.IsNullOrEmpty(it.Price));
        Debug.Log("Orders count " + wallets.Count);
        foreach (var wallet in wallets)
        {
            var purchase = new PurchaseInfo(wallet.Name);
            purchase.Dynamic = true;
            purchase.Type = PurchaseType.InApp;
            purchase.ProductType = BuildConfigCollection.ProductType.Consumable;
            purchase.Sku = wallet.Sku;
            config.Purchases.Add(purchase);
        }

		string storeName = string.Empty;
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Every product is registered with its Sku under the Google Play store name only, and the
		// config's public key is set for that store.
		storeName = GooglePlay.Name;
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(config.StorePublicKey);

		foreach (var info in config.Purchases)
		{
			// Only InApp entries are registered with the store; advert entries stay in config so
			// that Buy can route them to ShowAdvert.
			if (info.Type != PurchaseType.InApp)
				continue;

			// Consumable is the fallback when ProductType matches none of the three cases.
			var productType = UnityEngine.Purchasing.ProductType.Consumable;
            switch (info.ProductType)
			{
				case BuildConfigCollection.ProductType.Consumable:
					productType = UnityEngine.Purchasing.ProductType.Consumable;
					break;
				case BuildConfigCollection.ProductType.NonConsumable:
                    productType = UnityEngine.Purchasing.ProductType.NonConsumable;
					break;
				case BuildConfigCollection.ProductType.Subscription:
                    productType = UnityEngine.Purchasing.ProductType.Subscription;
					break;
			}

			builder.AddProduct(info.Name, productType, new IDs { { info.Sku, storeName } });

		}

		// Initialization runs asynchronously; the outcome arrives later through OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

    bool IsInitialized()
    {
        return StoreController != null && StoreExtensionProvider != null;
    }

    /// <summary>
    /// Looks up productId in the config first; a failed lookup or any other exception is caught,
    /// logged and reported through PurchaseFailed.
    /// </summary>
    public void Buy(string productId)
    {
        try
        {
            var config = BuildConfigUtil.Config;
            var info = config.GetPurchase(productId);

            if (info.Type == PurchaseType.Advert)
            {
                ShowAdvert(info.Name);
                return;
            }

            if (IsInitialized())
            {
                // Products were registered under PurchaseInfo.Name, so productId must be that name
                // and not the Sku.
                Product product = StoreController.products.WithID(productId);
                if (product != null&&product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // async
                    StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("Bought: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.LogError("Bought FAIL. Not initialized.");
                PurchaseFailed(productId);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Bought: FAIL. Exception during purchase. " + e);
            PurchaseFailed(productId);
        }
    }

    public void ShowAdvert(string id)
    {
        // When no ad is ready, PurchaseFailed is raised at once and nothing is shown.
        if (Advertisement.IsReady())
        {
			AppsFlyer.trackEvent("Show Ads", id);
            var options = new ShowOptions()
            {
                gamerSid = Client.Session.Session,
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:
                            AppsFlyer.trackEvent("Ads Finished", id);
                            // A finished ad counts as a completed purchase: the id is sent as a
                            // message and PurchaseComplete fires. Skipped and failed ads both
                            // raise PurchaseFailed.
                            MessageSystemHelper.Send(gameObject, id, null);
                            PurchaseComplete(id);
                            break;
                        case ShowResult.Failed:
                            PurchaseFailed(id);
                            break;
                        case ShowResult.Skipped:
							AppsFlyer.trackEvent("Ads Skipped", id);
                            PurchaseFailed(id);
                            break;
                    }
                }
            };

            Advertisement.Show(null, options);
        }
        else
        {
            PurchaseFailed(id);
        }
    }

    public bool CheckAdvert(string id = null)
    {
        // The id is not used; the result reflects only whether an ad is ready.
        return Advertisement.IsReady();
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring uses the Apple extension and runs only on iPhone and macOS players; on any
        // other platform the method just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("PurchasingService.OnInitializeFailed InitializationFailureReason:" + error);
        MessageSystem.Send("OnInitializeFailed", null);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        PurchaseComplete(productId);
        PurchaseCompleteWithReceipt(productId, e.purchasedProduct.receipt);
        Debug.Log("Purchase receipt received for " + productId);
        // Only the latest receipt is kept under the "purchase" key; each new purchase overwrites
        // it.
        PlayerPrefs.SetString("purchase", e.purchasedProduct.receipt);
		Debug.Log("SENDING RECEIPT WITH ID " + productId);

		Client.Send(new InAppPurchase
        {
			App = AppType.Android,
            Id = productId,
			Receipt = e.purchasedProduct.receipt
        });
        // Complete tells Unity IAP that the transaction is finished and need not be delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        PurchaseFailed(i.definition.id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("PurchasingService.OnInitialized: PASS");
        StoreController = controller;
		StoreExtensionProvider = extensions;

        // Rebuilt from every product the store returned; Dictionary.Add throws if the same id
        // appears twice.
        Prices = new Dictionary<string, PurchasingPrice>();
        foreach (var purchase in controller.products.all)
        {
            var price = new PurchasingPrice()
            {
                StringPrice = purchase.metadata.localizedPriceString,
                DecimalPrice = purchase.metadata.localizedPrice
            };

            Prices.Add(purchase.definition.id, price);
        }

        // Set only after Prices is filled, so code that waits in Check finds Prices populated.
        IsLoaded = true;
    }

    /// <summary>
    /// Each defaults to an empty lambda, so it can be invoked without a null check before anything
    /// subscribes. Plain assignment replaces the handler; += adds another.
    /// </summary>
    public static Action<string> PurchaseComplete = n => { };
    public static Action<string> PurchaseFailed = n => { };
    public static Action<string, string> PurchaseCompleteWithReceipt = (s, n) => { };
}
