using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAP
{
    /// <summary>
    /// Store listener that survives scene loads. Controller and extensions are static, so any
    /// instance sees the store once it is initialized.
    /// </summary>
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        public static IStoreController	m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        bool startBuy;


        public const string pgold2000 = "buyallskins";
        public const string pgold5000 = "buyallhats";
        public const string pgold15000 = "coins200k";

        public const string pgem20 = "gem120";
        public const string pgem50 = "gem500";
        public const string pgem500 = "gem1500";
        public const string pgem5000 = "gem5000";

        public const string pNoAds = "gp_no_ads";


        /// <summary>
        /// The first instance renames itself "IAP" and persists. A later copy finds that name and
        /// destroys itself.
        /// </summary>
        void Start()
        {
            if (GameObject.Find("IAP"))
            {
                Destroy(this.gameObject);
            }
            else
            {
                this.gameObject.name = "IAP";
                DontDestroyOnLoad(this.gameObject);
            }

            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }
        
        /// <summary>
        /// Returns at once if already initialized. Otherwise it starts asynchronous setup, and the
        /// result arrives in OnInitialized or OnInitializeFailed.
        /// </summary>
        public void InitializePurchasing() 
        {
            if (IsInitialized())
            {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            // Go by the string values, not the constant names. pgold2000 is the skins unlock and
            // pgold5000 the hats unlock. Each ID is the same on both stores, and all are
            // NonConsumable.
            builder.AddProduct(pgold2000, ProductType.NonConsumable, new IDs{{ pgold2000, "AppleAppStore" },{ pgold2000, "GooglePlay" },});
            builder.AddProduct(pgold5000, ProductType.NonConsumable, new IDs{{ pgold5000, "AppleAppStore" },{ pgold5000, "GooglePlay" },});
            builder.AddProduct(pgold15000, ProductType.NonConsumable, new IDs{{ pgold15000, "AppleAppStore" },{ pgold15000, "GooglePlay" },});

            builder.AddProduct(pgem20, ProductType.NonConsumable, new IDs{{ pgem20, "AppleAppStore" },{ pgem20, "GooglePlay" },});
            builder.AddProduct(pgem50, ProductType.NonConsumable, new IDs{{ pgem50, "AppleAppStore" },{ pgem50, "GooglePlay" },});
            builder.AddProduct(pgem500, ProductType.NonConsumable, new IDs{{ pgem500, "AppleAppStore" },{ pgem500, "GooglePlay" },});
            builder.AddProduct(pgem5000, ProductType.NonConsumable, new IDs{{ pgem5000, "AppleAppStore" },{ pgem5000, "GooglePlay" },});

            builder.AddProduct(pNoAds, ProductType.NonConsumable, new IDs{{ pNoAds, "AppleAppStore" },{ pNoAds, "GooglePlay" },});

            UnityPurchasing.Initialize(this, builder);
        }
        
        /// <summary>
        /// Both are set together in OnInitialized and stay null until the store reports success.
        /// </summary>
        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        
        /// <summary>
        /// Failures here are only logged and nothing is returned to the caller. A successful
        /// purchase arrives later through ProcessPurchase, a failed one through OnPurchaseFailed.
        /// </summary>
        public void BuyProductID(string productId)
        {
            startBuy = true;

            try
            {
                if (IsInitialized())
                {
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
        
        /// <summary>
        /// Explicit restore runs only on iPhone and macOS players. Restored products come back
        /// through ProcessPurchase, so grants there must tolerate repeats.
        /// </summary>
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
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

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Called for each purchase and each restored transaction. It expects an object named
        /// "MenuManager" with a Menu component in the loaded scene for the skin and hat grants.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (String.Equals(args.purchasedProduct.definition.id, pgold2000, StringComparison.Ordinal))
            {
                GameObject.Find("MenuManager").GetComponent<Menu>().UnlockAllSkins();

                Destroy(GameObject.Find("b_buySkins"));

                // The flag keeps the unlock across launches; the button removal only affects the
                // current scene.
                PlayerPrefs.SetInt("buyskins", 1);
            }

            else if (String.Equals(args.purchasedProduct.definition.id, pgold5000, StringComparison.Ordinal))
            {
                GameObject.Find("MenuManager").GetComponent<Menu>().UnlockAllHats();

                Destroy(GameObject.Find("b_buyHats"));

                PlayerPrefs.SetInt("buyhats", 1);
            }

            else if (String.Equals(args.purchasedProduct.definition.id, pgold15000, StringComparison.Ordinal))
            {
                
            }
                
            else if (String.Equals(args.purchasedProduct.definition.id, pgem20, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pgem50, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pgem500, StringComparison.Ordinal))
            {

            }
            else if (String.Equals(args.purchasedProduct.definition.id, pgem5000, StringComparison.Ordinal))
            {

            }

            else if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
            {
                // The saved flag is what persists; removing the button only affects the current
                // screen.
                PlayerPrefs.SetInt("noads", 1);

                Destroy(GameObject.Find("b_noads"));
            }

            // Complete is returned for every ID, including those with no grant above, so the store
            // treats them all as finished.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific ID rather than definition.id.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }

}
