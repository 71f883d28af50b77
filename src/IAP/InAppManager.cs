/*
 * Sets up in-app purchasing once and keeps it alive across scene loads, then turns completed store
 * transactions into unlocks and stored flags. Start keeps a single object named "IAP" and starts
 * store setup, which registers every product ID with the purchasing builder. The store answers
 * asynchronously through OnInitialized or OnInitializeFailed. Only after OnInitialized has filled
 * the two static fields can BuyProductID and RestorePurchases reach the store. Purchase results
 * come back through ProcessPurchase on success or OnPurchaseFailed otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAP
{
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so every instance shares them, including copies created when a scene reloads;
        /// both are filled only by OnInitialized and stay null if setup fails.
        /// </summary>
        public static IStoreController	m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        bool startBuy;


        /// <summary>
        /// Each ID is used unchanged as the product ID for both the Apple and Google stores, and
        /// ProcessPurchase compares against these same constants.
        /// </summary>
        public const string pBuyAllSkins = "buyallskins";
        public const string pBuyAllHats = "buyallhats";
        public const string pCoins200k = "coins200k";

        public const string pGem120 = "gem120";
        public const string pGem500 = "gem500";
        public const string pGem1500 = "gem1500";
        public const string pGem5000 = "gem5000";

        public const string pNoAds = "gp_no_ads";


        void Start()
        {
            // A surviving earlier instance has already been renamed "IAP", so its presence means
            // this newer copy is a duplicate and removes itself.
            if (GameObject.Find("IAP"))
            {
                Destroy(this.gameObject);
            }
            else
            {
                this.gameObject.name = "IAP";
                DontDestroyOnLoad(this.gameObject);
            }

            // The controller is static, so a copy spawned after a successful setup skips
            // registering the products a second time.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }
        
        public void InitializePurchasing() 
        {
            if (IsInitialized())
            {
                return;
            }
            // Every product must be added to the builder before Initialize is called; a product
            // left out here is not found by WithID later.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            // Each IDs entry maps the same ID string to a store name, so both stores must list the
            // product under exactly this identifier.
            builder.AddProduct(pBuyAllSkins, ProductType.NonConsumable, new IDs{{ pBuyAllSkins, "AppleAppStore" },{ pBuyAllSkins, "GooglePlay" },});
            builder.AddProduct(pBuyAllHats, ProductType.NonConsumable, new IDs{{ pBuyAllHats, "AppleAppStore" },{ pBuyAllHats, "GooglePlay" },});
            builder.AddProduct(pCoins200k, ProductType.NonConsumable, new IDs{{ pCoins200k, "AppleAppStore" },{ pCoins200k, "GooglePlay" },});

            builder.AddProduct(pGem120, ProductType.NonConsumable, new IDs{{ pGem120, "AppleAppStore" },{ pGem120, "GooglePlay" },});
            builder.AddProduct(pGem500, ProductType.NonConsumable, new IDs{{ pGem500, "AppleAppStore" },{ pGem500, "GooglePlay" },});
            builder.AddProduct(pGem1500, ProductType.NonConsumable, new IDs{{ pGem1500, "AppleAppStore" },{ pGem1500, "GooglePlay" },});
            builder.AddProduct(pGem5000, ProductType.NonConsumable, new IDs{{ pGem5000, "AppleAppStore" },{ pGem5000, "GooglePlay" },});

            builder.AddProduct(pNoAds, ProductType.NonConsumable, new IDs{{ pNoAds, "AppleAppStore" },{ pNoAds, "GooglePlay" },});

            // Returns before the store answers; until OnInitialized runs, IsInitialized stays
            // false and purchase requests only log a failure.
            UnityPurchasing.Initialize(this, builder);
        }
        
        private bool IsInitialized()
        {
            // Both values are set together in OnInitialized, so checking both guards against
            // either being used while still null.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        
        /// <summary>
        /// Only starts a purchase; the outcome arrives later through ProcessPurchase or
        /// OnPurchaseFailed, never as a return value from this method.
        /// </summary>
        public void BuyProductID(string productId)
        {
            startBuy = true;

            try
            {
                if (IsInitialized())
                {
                    // WithID returns null for an ID that was not registered in
                    // InitializePurchasing, which the next check handles.
                    Product product = m_StoreController.products.WithID(productId);
                    
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }
        
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            
            // Restoring is attempted only on iPhone and macOS players, through the Apple
            // extension; every other platform only logs.
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback only reports whether the restore request ran; each restored product
                // is delivered again through ProcessPurchase.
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

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: Completed!");
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        /// <summary>
        /// The static fields stay null, so later calls to BuyProductID and RestorePurchases log
        /// "Not initialized" instead of reaching the store.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Picks the unlock with an ordinal, case-sensitive match against the product constants; an
        /// ID that matches none of them falls through with no effect.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (String.Equals(args.purchasedProduct.definition.id, pBuyAllSkins, StringComparison.Ordinal))
            {
                // Expects the current scene to contain objects named "MenuManager" with a Menu
                // component, and "b_buySkins", when a skin purchase arrives.
                GameObject.Find("MenuManager").GetComponent<Menu>().UnlockAllSkins();

                Destroy(GameObject.Find("b_buySkins"));

                // The value 1 is stored in PlayerPrefs under "buyskins", so the purchase persists
                // after the app restarts.
                PlayerPrefs.SetInt("buyskins", 1);
            }

            else if (String.Equals(args.purchasedProduct.definition.id, pBuyAllHats, StringComparison.Ordinal))
            {
                GameObject.Find("MenuManager").GetComponent<Menu>().UnlockAllHats();

                Destroy(GameObject.Find("b_buyHats"));

                PlayerPrefs.SetInt("buyhats", 1);
            }

            else if (String.Equals(args.purchasedProduct.definition.id, pCoins200k, StringComparison.Ordinal))
            {
                
            }
                
            else if (String.Equals(args.purchasedProduct.definition.id, pGem120, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pGem500, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pGem1500, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pGem5000, StringComparison.Ordinal))
            {

            }

            else if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
            {
                // Stores the ad-removal flag in PlayerPrefs under "noads" and removes the purchase
                // button by its object name.
                PlayerPrefs.SetInt("noads", 1);

                Destroy(GameObject.Find("b_noads"));
            }

            // Complete is returned for every product, which tells the store the purchase is fully
            // handled so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific ID rather than the generic one, which is the same string
            // here because of the IDs mappings.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }

}
