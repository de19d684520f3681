/*
 * Sells the game's in-app products through Unity Purchasing and applies each purchase to the game
 * state. Start calls InitializePurchasing, which registers the move and swap packs, twenty-one
 * level unlocks and five subscriptions, then passes this component to UnityPurchasing.Initialize;
 * the store answers later in OnInitialized or OnInitializeFailed. OnInitialized keeps the
 * controller and extensions, caches localized prices in PriceValues and, for owned subscriptions,
 * records SubscriptionData and brings the SubscriptionManagement component in line with the
 * receipt. The Buy methods all go through BuyProductID, and the store then calls ProcessPurchase,
 * which grants the item, shows a popup and sends tracking and analytics events for each product
 * ID. Until OnInitialized has run, nothing can be bought and every price lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Assigned only in OnInitialized. IsInitialized, BuyProductID and the price loop all need
        /// it to be non-null, so a purchase attempted before the store answers is only logged and
        /// otherwise dropped.
        /// </summary>
        private IStoreController m_StoreController;          // The Unity Purchasing system.
        /// <summary>
        /// Also assigned only in OnInitialized, and last of the three references there, so
        /// IsInitialized, which needs both this and the controller, turns true only after the Apple
        /// extension has been fetched.
        /// </summary>
        private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
        /// <summary>
        /// Read by ProcessPurchase as well as by OnInitialized to fetch the introductory price
        /// dictionary, so ProcessPurchase depends on OnInitialized having stored this reference
        /// first.
        /// </summary>
        private IAppleExtensions m_AppleExtensions;

        // Added
        [SerializeField]
        GameObject sSubscriptionInfoPopUp;
        /// <summary>
        /// Activated at the end of every subscription case in ProcessPurchase, after the
        /// subscription state and the reward item have been applied.
        /// </summary>
        [SerializeField]
        GameObject sSubscriptionPopUp;
        /// <summary>
        /// On-screen text that receives receipt and date details. OnInitialized and the week branch
        /// of ProcessPurchase append to it, while the month and year branches replace its whole
        /// contents.
        /// </summary>
        [SerializeField]
        Text sDebuggingText;

        

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // General product identifiers for the consumable, non-consumable, and subscription products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store.
        public static string kProductIDConsumable = "consumable";
        
        public static string kProductIDNonConsumable = "nonconsumable";
        public static string kProductIDSubscription = "subscription";

        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
        
        /// <summary>
        /// Move packs one to four are consumables, and ProcessPurchase adds 250, 500, 1000 and 2000
        /// to GameDataPlayControl.Instance.TurnCount for them, in that order.
        /// </summary>
        public const string productId1 = "com.solvora.slide_match.002.move250";
        public const string productId2 = "com.solvora.slide_match.003.move500";
        public const string productId3 = "com.solvora.slide_match.004.move1000";
        public const string productId4 = "com.solvora.slide_match.005.move2000";
        /// <summary>
        /// Consumable that ProcessPurchase turns into five swap items through the SwipeItem
        /// component instead of adding moves.
        /// </summary>
        public const string productId5 = "com.solvora.slide_match.swap_item";

        /// <summary>
        /// Subscription tiers 1, 2 and 3. ProcessPurchase passes these numbers to
        /// SubscriptionManagement, and when the receipt cannot be read it assumes 7, 30 and 365
        /// days for them, the same windows CheckSubscriptionItem uses.
        /// </summary>
        public const string SubsscriptionId1 = "com.solvora.slide_match.subscription_1week";
        public const string SubsscriptionId2 = "com.solvora.slide_match.subscription_1month";
        public const string SubsscriptionId3 = "com.solvora.slide_match.subscription_1year";

        /// <summary>
        /// Registered as subscription products in InitializePurchasing, so OnInitialized caches
        /// their prices and, when the receipt is readable, records their SubscriptionData in the
        /// same way as the other subscriptions.
        /// </summary>
        public const string OriginalSubsscriptionId2 = "com.solvora.slide_match.subscription_1monthr";
        public const string OriginalSubsscriptionId3 = "com.solvora.slide_match.subscription_1yearr";

        /// <summary>
        /// Non-consumable unlock products for levels 2 to 22. Each one appears once in
        /// LevelOpenItem, and its ProcessPurchase case unlocks the index equal to its position in
        /// that array plus one.
        /// </summary>
        public const string Level2_OpenItem = "com.solvora.slide_match.level2_open";
        public const string Level3_OpenItem = "com.solvora.slide_match.level3_open";
        public const string Level4_OpenItem = "com.solvora.slide_match.level4_open";
        public const string Level5_OpenItem = "com.solvora.slide_match.level5_open";
        public const string Level6_OpenItem = "com.solvora.slide_match.level6_open";
        public const string Level7_OpenItem = "com.solvora.slide_match.level7_open";
        public const string Level8_OpenItem = "com.solvora.slide_match.level8_open";
        public const string Level9_OpenItem = "com.solvora.slide_match.level9_open";
        public const string Level10_OpenItem = "com.solvora.slide_match.level10_open";
        public const string Level11_OpenItem = "com.solvora.slide_match.level11_open";
        public const string Level12_OpenItem = "com.solvora.slide_match.level12_open";
        public const string Level13_OpenItem = "com.solvora.slide_match.level13_open";
        public const string Level14_OpenItem = "com.solvora.slide_match.level14_open";
        public const string Level15_OpenItem = "com.solvora.slide_match.level15_open";
        public const string Level16_OpenItem = "com.solvora.slide_match.level16_open";
        public const string Level17_OpenItem = "com.solvora.slide_match.level17_open";
        public const string Level18_OpenItem = "com.solvora.slide_match.level18_open";
        public const string Level19_OpenItem = "com.solvora.slide_match.level19_open";
        public const string Level20_OpenItem = "com.solvora.slide_match.level20_open";
        public const string Level21_OpenItem = "com.solvora.slide_match.level21_open";
        public const string Level22_OpenItem = "com.solvora.slide_match.level22_open";


        // Added
        [SerializeField]
        GameObject sGameMain;
        [SerializeField]
        GameObject sDebugText;
        [SerializeField]
        GameObject sSwipeItemButton;
        [SerializeField]
        GameObject sLevelView;
        [SerializeField]
        GameObject sFeedBackMessage;
        [SerializeField]
        GameObject sPurchaseInfoPopUp;
        [SerializeField]
        GameObject sInitMain;
        /// <summary>
        /// Maps product definition IDs to the store's localized price strings. OnInitialized fills
        /// it once, with only the products available to purchase at that moment, and
        /// GetlocalizedPriceString reads it.
        /// </summary>
        Dictionary<string, string> PriceValues = new Dictionary<string, string>();
        /// <summary>
        /// Holds a snapshot of each owned subscription's receipt data, taken in OnInitialized and
        /// keyed by product ID. It is filled with Dictionary.Add, so recording the same ID a second
        /// time would throw ArgumentException.
        /// </summary>
        private Dictionary<string, SubscriptionData> SubscriptionDatas = new Dictionary<string, SubscriptionData>();
        /// <summary>
        /// Position i holds the unlock product for level i + 2, so index 0 is Level2_OpenItem and
        /// index 20 is Level22_OpenItem. InitializePurchasing registers every entry, and
        /// BuyLevelOpenItem indexes the array by LevelNum - 1, so LevelNum values 1 to 21 are
        /// valid.
        /// </summary>
        private string[] LevelOpenItem = new string[21]
        {
            Level2_OpenItem,Level3_OpenItem, Level4_OpenItem,Level5_OpenItem, Level6_OpenItem,Level7_OpenItem, Level8_OpenItem,Level9_OpenItem,
            Level10_OpenItem,Level11_OpenItem, Level12_OpenItem,Level13_OpenItem, Level14_OpenItem,Level15_OpenItem, Level16_OpenItem, Level17_OpenItem,
            Level18_OpenItem,Level19_OpenItem,Level20_OpenItem,Level21_OpenItem,Level22_OpenItem
        };

        /// <summary>
        /// Unity calls Start once, before the first frame. Set-up is skipped when a store
        /// controller already exists, and InitializePurchasing repeats that guard through
        /// IsInitialized for callers other than Start.
        /// </summary>
        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        // Added
        public string GetlocalizedPriceString(string productID)
        {
            // Returns null rather than throwing for any ID that was not cached: unknown IDs,
            // products that were unavailable at initialization, and every ID before OnInitialized
            // has run or after initialization failed.
            if(!PriceValues.ContainsKey(productID)) { return null; }
            return PriceValues[productID];
        }

        // Added
        public bool CheckSubscriptionItem()
        {
            // Today's date is formatted with the current culture's short date pattern and parsed
            // back, which yields a midnight DateTime to subtract from.
            string CurrentDay = DateTime.Today.ToShortDateString();

            // BuySubscriptionDate is parsed with the current culture as well, so it must hold a
            // format DateTime.Parse accepts or this line throws FormatException. The span is the
            // stored date minus today, so a stored date that lies before today gives a negative
            // span.
            TimeSpan TheDifferenceDate = DateTime.Parse(GameDataPlayControl.Instance.BuySubscriptionDate) - DateTime.Parse(CurrentDay);
            // Days keeps only the whole-day part of the span, truncating toward zero, so 7 days
            // and 23 hours count as 7, and minus 2.5 days counts as minus 2.
            int TheDifferenceInADay = TheDifferenceDate.Days;
            // BuySubscriptionValue picks the window: 1 allows a day difference up to 7, 2 up to 30
            // and 3 up to 365, each limit inclusive. For example, with value 2 a difference of 30
            // returns true and a difference of 31 returns false; any difference of 0 or less is
            // within every window.
            if (GameDataPlayControl.Instance.BuySubscriptionValue == 1)
            {
                if (TheDifferenceInADay > 7) { return false; } else { return true; }
            }
            else if (GameDataPlayControl.Instance.BuySubscriptionValue == 2)
            {
                if (TheDifferenceInADay > 30) { return false; } else { return true; }
            }
            else if (GameDataPlayControl.Instance.BuySubscriptionValue == 3)
            {
                if (TheDifferenceInADay > 365) { return false; } else { return true; }
            }
            else
            { 
                // Any other tier value, including 0, reports that no subscription is active,
                // whatever the dates are.
                return false; 
            }
        }

        // Added
        public bool isSubscriptionActive(IPurchaseReceipt productReceipt)
        {
            // Chooses a result by the receipt's runtime type. At most one of the two casts
            // succeeds, and the overload that receives null returns false, so the result is the
            // answer for whichever store issued the receipt. A receipt of any other type, or a
            // null receipt, yields false.
            bool isActive = false;
            var appleReceipt = productReceipt as AppleInAppPurchaseReceipt;
            var googleReceipt = productReceipt as GooglePlayReceipt;

            // appleReceipt is typed AppleInAppPurchaseReceipt, so overload resolution calls the
            // Apple overload rather than recursing into this method; the Google call below works
            // the same way.
            bool isapplesubs = isSubscriptionActive(appleReceipt);
            bool isgooglesubs = isSubscriptionActive(googleReceipt);
            if (isapplesubs || isgooglesubs)
                isActive = true;

            return isActive;
        }

        // Added
        public bool isSubscriptionActive(GooglePlayReceipt googleReceipt)
        {
            // On this path, active means only that the receipt's purchase state is Purchased; no
            // expiry or renewal date is consulted.
            bool isActive = false;
            var receipt = googleReceipt;

            if (receipt != null && receipt.purchaseState == GooglePurchaseState.Purchased)
            {
                isActive = true;
            }
            return isActive;
        }

        // Added
        public bool isSubscriptionActive(AppleInAppPurchaseReceipt appleReceipt)
        {
            bool isActive = false;
            var receipt = appleReceipt;
            // Compares the receipt's subscription expiration date with the device's local clock.
            // The subscription counts as active only while the current time is strictly earlier,
            // so at the exact moment of expiry it is already inactive.
            if (receipt != null)
            {
                DateTime expiredDate = receipt.subscriptionExpirationDate;
                DateTime currentDate = DateTime.Now;
                if (DateTime.Compare(currentDate, expiredDate) < 0)
                {
                    isActive = true;
                }
            }
            return isActive;
        }

        /// <summary>
        /// Registers every sellable product under the same identifier on both the Apple App Store
        /// and Google Play, then starts asynchronous initialization. It returns before the store
        /// responds, so IsInitialized stays false until OnInitialized fires, and a failed start
        /// leaves it false for good.
        /// </summary>
        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var module = StandardPurchasingModule.Instance();

            // The builder collects all product definitions and must be complete before
            // UnityPurchasing.Initialize is called; products added after that call are not part of
            // this initialization.
            var builder = ConfigurationBuilder.Instance(module);
            // Each IDs map gives the store-specific identifier for each store. Here it is the
            // product ID itself on both stores, so definition.id and storeSpecificId are the same
            // string, which the lookups in OnInitialized and ProcessPurchase both rely on.
            builder.AddProduct(productId1, ProductType.Consumable, new IDs { { productId1, AppleAppStore.Name }, { productId1, GooglePlay.Name } });
            builder.AddProduct(productId2, ProductType.Consumable, new IDs { { productId2, AppleAppStore.Name }, { productId2, GooglePlay.Name } });
            builder.AddProduct(productId3, ProductType.Consumable, new IDs { { productId3, AppleAppStore.Name }, { productId3, GooglePlay.Name } });
            builder.AddProduct(productId4, ProductType.Consumable, new IDs { { productId4, AppleAppStore.Name }, { productId4, GooglePlay.Name } });
            builder.AddProduct(productId5, ProductType.Consumable, new IDs { { productId5, AppleAppStore.Name }, { productId5, GooglePlay.Name } });


            // Registers all 21 unlocks from LevelOpenItem as non-consumables, so the array and the
            // ProcessPurchase cases must be kept in the same order when levels are added.
            for (int i = 0; i < LevelOpenItem.Length; i++)
            {
                builder.AddProduct(LevelOpenItem[i], ProductType.NonConsumable, new IDs { { LevelOpenItem[i], AppleAppStore.Name }, { LevelOpenItem[i], GooglePlay.Name } });
            }


            // The three tiers the game handles are registered as Subscription type, which is what
            // lets OnInitialized recognise their receipts through definition.type.
            builder.AddProduct(SubsscriptionId1, ProductType.Subscription, new IDs { { SubsscriptionId1, AppleAppStore.Name }, { SubsscriptionId1, GooglePlay.Name } });
            builder.AddProduct(SubsscriptionId2, ProductType.Subscription, new IDs { { SubsscriptionId2, AppleAppStore.Name }, { SubsscriptionId2, GooglePlay.Name } });
            builder.AddProduct(SubsscriptionId3, ProductType.Subscription, new IDs { { SubsscriptionId3, AppleAppStore.Name }, { SubsscriptionId3, GooglePlay.Name } });

            builder.AddProduct(OriginalSubsscriptionId2, ProductType.Subscription, new IDs { { OriginalSubsscriptionId2, AppleAppStore.Name }, { OriginalSubsscriptionId2, GooglePlay.Name } });
            builder.AddProduct(OriginalSubsscriptionId3, ProductType.Subscription, new IDs { { OriginalSubsscriptionId3, AppleAppStore.Name }, { OriginalSubsscriptionId3, GooglePlay.Name } });

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Both references are assigned only in OnInitialized, so this is false from the time the
        /// component is created until that callback runs, and it stays false after
        /// OnInitializeFailed.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// A public parameterless method, so it can be bound to a UI button event. It logs and
        /// forwards one fixed ID to BuyProductID, which does every check; the other BuyProduct and
        /// BuySubscription methods follow the same pattern.
        /// </summary>
        public void BuyProduct1()
        {
            Debug.Log("BuyProduct1");
            BuyProductID(productId1);
            
        }

        public void BuyProduct2()
        {
            Debug.Log("BuyProduct2");
            BuyProductID(productId2);
          
        }

        public void BuyProduct3()
        {
            Debug.Log("BuyProduct3");
            BuyProductID(productId3);

        }

        public void BuyProduct4()
        {
            Debug.Log("BuyProduct4");
            BuyProductID(productId4);

        }

        public void BuyProduct5()
        {
            Debug.Log("BuyProduct5");
            BuyProductID(productId5);

        }

        /// <summary>
        /// All three subscription buttons log the same text, so only the BuyProductID log line that
        /// follows tells the tiers apart.
        /// </summary>
        public void BuySubscription1()
        {
            Debug.Log("BuyProduct8");
            BuyProductID(SubsscriptionId1);
        }

        public void BuySubscription2()
        {
            Debug.Log("BuyProduct8");
            BuyProductID(SubsscriptionId2);
        }

        public void BuySubscription3()
        {
            Debug.Log("BuyProduct8");
            BuyProductID(SubsscriptionId3);
        }

        /// <summary>
        /// Reads LevelNum from the LevelNavCell on the clicked object and buys
        /// LevelOpenItem[LevelNum - 1]. For example, LevelNum 1 buys Level2_OpenItem, whose
        /// ProcessPurchase case calls UnLockLevel(1) with the same number. A LevelNum outside 1 to
        /// 21 makes the array index throw IndexOutOfRangeException before any purchase starts.
        /// </summary>
        public void BuyLevelOpenItem(GameObject obj)
        {
            int num = obj.GetComponent<LevelNavCell>().LevelNum;
            BuyProductID(LevelOpenItem[num - 1]);
            // This only starts the purchase request, so the log is written before any store
            // response arrives.
            Debug.Log(String.Format("BuyLevelOpenItem{0} ProductID = {1}",
                obj.GetComponent<LevelNavCell>().LevelNum,LevelOpenItem[num - 1]));
        }

        public void BuyConsumable()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable);
        }


        public void BuyNonConsumable()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable);
        }


        public void BuySubscription()
        {
            // Buy the subscription product using its the general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDSubscription);
        }

        /// <summary>
        /// Every Buy method goes through here. It needs initialization, a product the controller
        /// knows and availableToPurchase to be true; on any failure it only logs and returns, so
        /// callers receive no signal. InitiatePurchase returns at once, and the outcome arrives
        /// later in ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // Logs definition.id, which for these products is the same string as the
                    // store-specific ID registered in InitializePurchasing.
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            Debug.Log("RestorePurchases()");
            // Checked before the platform test, so an uninitialized store is reported in the same
            // way on every platform and nothing is shown to the player.
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });

                // Added
                sFeedBackMessage.GetComponent<FeedBackMessage>().RestoreItemMessage();
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        // Added
        void AddSubscriptionData(SubscriptionInfo p)
        {
            // Copies every SubscriptionInfo getter into a new SubscriptionData keyed by product
            // ID, so later reads through GetSubscriptionData see the values as they were at
            // initialization, not live receipt data.
            SubscriptionData TempSubscriptionData = new SubscriptionData();
            TempSubscriptionData.ProductID = p.getProductId();
            TempSubscriptionData.PurchaseDate = new DateTime();
            TempSubscriptionData.PurchaseDate = p.getPurchaseDate();
            TempSubscriptionData.ExpireDate = new DateTime();
            TempSubscriptionData.ExpireDate = p.getExpireDate();
            // The subscribed, expired, cancelled, free-trial and auto-renewing flags are copied
            // exactly as the getters return them, with no conversion.
            TempSubscriptionData.IsSubscribed = p.isSubscribed();
            TempSubscriptionData.IsExpired = p.isExpired();
            TempSubscriptionData.IsCancelled = p.isCancelled();
            TempSubscriptionData.IsFreeTrial = p.isFreeTrial();
            TempSubscriptionData.IsAutoRenewing = p.isAutoRenewing();
            TempSubscriptionData.RemainingTime = new TimeSpan();
            TempSubscriptionData.RemainingTime = p.getRemainingTime();
            // Dictionary.Add throws ArgumentException if this product ID is already present, and
            // that would end the OnInitialized loop partway through.
            SubscriptionDatas.Add(p.getProductId(), TempSubscriptionData);
            Debug.Log(String.Format("SubscriptionDatas[{0}].isExpired = {1}", p.getProductId(), p.isExpired()));
        }

        // Added
        public SubscriptionData GetSubscriptionData(string productID)
        {
            // The indexer throws KeyNotFoundException for any ID without an entry, which covers
            // every subscription that had no readable receipt at initialization, so callers must
            // ask only for IDs that OnInitialized recorded. The debug line reads the same entry
            // first, so it throws before the return does.
            Debug.Log(String.Format("SubscriptionDatas[{0}] = {1}", productID, SubscriptionDatas[productID].ExpireDate.ToShortDateString()));
            return SubscriptionDatas[productID];
        }

        //
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            // From here on IsInitialized returns true. The price and receipt pass below runs once
            // for each successful initialization.
            m_StoreExtensionProvider = extensions;

            // Added
            Dictionary<string, string> introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            // Walks every product in the configured set. Products that are not available to
            // purchase get no cached price and no receipt check.
            foreach (var item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    // PriceValues.Add throws on a duplicate key. Each definition ID appears once
                    // in the configured set, so this holds only while OnInitialized runs a single
                    // time.
                    PriceValues.Add(item.definition.id, item.metadata.localizedPriceString);

                    //To check if User is Subscribed
                    if (item.receipt != null)
                    {
                        // Only subscription receipts are inspected further. Any other product with
                        // a receipt, such as an owned level unlock, is logged and its note is
                        // appended to sDebuggingText.
                        if (item.definition.type == ProductType.Subscription)
                        {
                            // The receipt format check decides whether SubscriptionManager is
                            // built at all. Receipts without the required fields are only logged
                            // and leave the game's subscription state untouched.
                            if (checkIfProductIsAvailableForSubscriptionManager(item.receipt))
                            {
                                // Looks up the introductory price JSON by the store-specific ID,
                                // and uses null when the Apple dictionary is missing or does not
                                // contain the ID.
                                string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(item.definition.storeSpecificId)) ? null : introductory_info_dict[item.definition.storeSpecificId];
                                SubscriptionManager p = new SubscriptionManager(item, intro_json);
                                SubscriptionInfo info = p.getSubscriptionInfo();
                                AddSubscriptionData(info);

                                // Keeps GameDataPlayControl in line with the store. A cancelled
                                // receipt clears the local subscription only while the game still
                                // treats it as active, and a subscribed receipt restores it only
                                // while the game does not; 1, 2 or 3 names the tier. Both checks
                                // run for each receipt, the cancel check first.
                                switch (info.getProductId())
                                {
                                    case SubsscriptionId1:
                                        // Both conditions must hold. The message text is set
                                        // before the popup is activated, so the popup opens
                                        // showing the new text, and CancelSubscriptionItem runs in
                                        // between on this object's SubscriptionManagement
                                        // component.
                                        if (info.isCancelled() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == true)
                                        {
                                            string Message = Singleton<MultiLang>.Instance.GetText(70); // Cancel subscription
                                            sSubscriptionInfoPopUp.GetComponent<SubscriptionInfoScript>().SetStringInfoText(Message);
                                            gameObject.GetComponent<SubscriptionManagement>().CancelSubscriptionItem();
                                            sSubscriptionInfoPopUp.SetActive(true);
                                        }

                                        // Hands the receipt's purchase date, expiry date and
                                        // remaining time to SubscriptionManagement with tier 1,
                                        // the tier number CheckSubscriptionItem maps to a 7-day
                                        // window.
                                        if (info.isSubscribed() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == false)
                                        {
                                            DateTime TempBuyDate = info.getPurchaseDate();
                                            DateTime TempExpireDate = info.getExpireDate();
                                            TimeSpan TempRemainingTime = info.getRemainingTime();
                                            gameObject.GetComponent<SubscriptionManagement>().SetSubscribing(TempBuyDate, TempExpireDate, TempRemainingTime, 1);
                                        }

                                        break;

                                    // Month tier: the same two checks as the week tier, restoring
                                    // with tier 2, which CheckSubscriptionItem maps to a 30-day
                                    // window.
                                    case SubsscriptionId2:
                                        if (info.isCancelled() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == true)
                                        {
                                            string Message = Singleton<MultiLang>.Instance.GetText(70); // Cancel subscription
                                            sSubscriptionInfoPopUp.GetComponent<SubscriptionInfoScript>().SetStringInfoText(Message);
                                            gameObject.GetComponent<SubscriptionManagement>().CancelSubscriptionItem();
                                            sSubscriptionInfoPopUp.SetActive(true);
                                        }

                                        if (info.isSubscribed() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == false)
                                        {
                                            DateTime TempBuyDate = info.getPurchaseDate();
                                            DateTime TempExpireDate = info.getExpireDate();
                                            TimeSpan TempRemainingTime = info.getRemainingTime();
                                            gameObject.GetComponent<SubscriptionManagement>().SetSubscribing(TempBuyDate, TempExpireDate, TempRemainingTime, 2);
                                        }
                                        break;

                                    // Year tier: the same two checks again, restoring with tier 3,
                                    // which CheckSubscriptionItem maps to a 365-day window.
                                    case SubsscriptionId3:
                                        if (info.isCancelled() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == true)
                                        {
                                            string Message = Singleton<MultiLang>.Instance.GetText(70); // Cancel subscription
                                            sSubscriptionInfoPopUp.GetComponent<SubscriptionInfoScript>().SetStringInfoText(Message);
                                            gameObject.GetComponent<SubscriptionManagement>().CancelSubscriptionItem();
                                            sSubscriptionInfoPopUp.SetActive(true);
                                        }

                                        if (info.isSubscribed() == Result.True && GameDataPlayControl.Instance.SubscriptionItemOk == false)
                                        {
                                            DateTime TempBuyDate = info.getPurchaseDate();
                                            DateTime TempExpireDate = info.getExpireDate();
                                            TimeSpan TempRemainingTime = info.getRemainingTime();
                                            gameObject.GetComponent<SubscriptionManagement>().SetSubscribing(TempBuyDate, TempExpireDate, TempRemainingTime, 3);
                                        }
                                        break;
                                }


                                // Appends one block per readable subscription receipt, so with
                                // several owned subscriptions the blocks follow one another in the
                                // order of controller.products.all.
                                sDebuggingText.text += "\nproduct id is: " + info.getProductId() +
                                                       "\npurchase date is: " + info.getPurchaseDate() +
                                                       "\nsubscription next billing date is: " + info.getExpireDate() +
                                                       "\nis subscribed? " + info.isSubscribed().ToString() +
                                                       "\nis expired? " + info.isExpired().ToString() +
                                                       "\nis cancelled? " + info.isCancelled() +
                                                       "\nproduct is in free trial peroid? " + info.isFreeTrial() +
                                                       "\nproduct is auto renewing? " + info.isAutoRenewing() +
                                                       "\nsubscription remaining valid time until next billing date is: " + info.getRemainingTime() +
                                                       "\nis this product in introductory price period? " + info.isIntroductoryPricePeriod();

                                
                            }
                            else
                            {
                                // Receipts that fail the format check get no SubscriptionDatas
                                // entry, so a later GetSubscriptionData call for that product
                                // throws.
                                Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");

                            }
                        }
                        else
                        {
                            Debug.Log("the product is not a subscription product");
                            sDebuggingText.text += "the product is not a subscription product";
                        }
                    }
                    else
                    {
                        // Having no receipt is normal for a product the user does not own; such
                        // products still got a cached price above.
                        Debug.Log("the product should have a valid receipt");
                    }
                 }
            }
        }

        /// <summary>
        /// Decides whether a receipt carries what SubscriptionManager reads by decoding the unified
        /// receipt JSON. It must contain Store and Payload. Apple and Mac App Store receipts then
        /// pass, and Google Play receipts must carry a json field whose developerPayload itself
        /// decodes to an object with is_free_trial and has_introductory_price_trial. Any other
        /// store, or a null payload, returns false.
        /// </summary>
        private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
        {
            // MiniJson.JsonDecode returns the top-level JSON object as a Dictionary<string,
            // object>; the explicit cast requires the receipt's top level to be an object.
            var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
            {
                Debug.Log("The product receipt does not contain enough information");
                return false;
            }
            // Both values are cast to string, so the Store and Payload entries must be JSON
            // strings in the wrapper.
            var store = (string)receipt_wrapper["Store"];
            var payload = (string)receipt_wrapper["Payload"];

            if (payload != null)
            {
                switch (store)
                {
                    // Google Play's payload is itself a JSON string, so this branch decodes three
                    // nested levels: the payload, its json field, and the developerPayload string
                    // inside that.
                    case GooglePlay.Name:
                        {
                            var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                            if (!payload_wrapper.ContainsKey("json"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                                return false;
                            }
                            // The json field is another serialized object, so it is decoded
                            // separately before developerPayload can be read from it.
                            var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                            if (original_json_payload_wrapper != null && !original_json_payload_wrapper.ContainsKey("developerPayload"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                                return false;
                            }
                            var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                            var developerPayload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJSON);
                            // Missing either key makes the whole receipt count as unusable; the
                            // receipt is never read in part.
                            if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                                return false;
                            }
                            return true;
                        }
                    // Apple and Mac App Store receipts are accepted once the payload is present,
                    // without looking inside it.
                    case AppleAppStore.Name:
                    case MacAppStore.Name:
                        {
                            return true;
                        }
                    // Any other store name is rejected, so SubscriptionManager is never built for
                    // receipts from those stores.
                    default:
                        {
                            return false;
                        }
                }
            }
            else
            {
                // A payload that decoded to JSON null fails the check here instead of reaching the
                // store switch.
                return false;
            }
        }

        /// <summary>
        /// Leaves both store references null, so IsInitialized stays false and every later Buy or
        /// Restore call only logs. Nothing here retries initialization.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
            // Appends a newline and then the reason to the Text component on sDebugText, keeping
            // any earlier messages above it.
            sDebugText.GetComponent<Text>().text += "\n";
            sDebugText.GetComponent<Text>().text += "OnInitializeFailed InitializationFailureReason:" + error;

        }

       
        //
        // This is the ultimate game logic. Based on the product name, this function either adds coins or changes
        // power levels. In a complete game implementation, this would also include the application of virtual goods,
        // extended playing time, additional levels, or whatever else makes sense in the game world.
        // Only one item should be processed per call.
        //
        // Note: Android has been reported to sometimes be late sending purchase failures. Make sure they are cleared off 
        // the queue when received to prevent repeat attempts.
        //
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Fetched before the switch for use by the subscription cases. Every path, including
            // an ID that no case matches, returns Complete, so the store finishes the transaction
            // and does not deliver it again; everything the purchase grants must therefore be
            // applied within this call.
            Dictionary<string, string> introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();

            // A product has been purchased by this user.
            switch (args.purchasedProduct.definition.id)
            {
                // Grants 250 moves. TurnCount is raised first so that ChangeTurnCountTextValue
                // shows the new total, then the popup, the receipt tracking and the analytics
                // event follow. For example, TurnCount 40 becomes 290.
                case productId1:
                    GameDataPlayControl.Instance.TurnCount += 250;
                    sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(GameDataPlayControl.Instance.TurnCount);

                    // Added
                    sPurchaseInfoPopUp.GetComponent<PurchaseInfoPopUp>().MoveItemPurchaseInfoPopUp(250);
                    // Sends the localized price, the ISO currency code, the product ID and the raw
                    // receipt string to the tracking component on sGameMain.
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, productId1, args.purchasedProduct.receipt);
                    // Records an analytics event on sInitMain with a fixed event name for this
                    // product, the localized title, and the price converted from decimal to
                    // double.
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedMoveItem250", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    Debug.Log("moveTurn250개구매");

                    break;
                // Same sequence as the 250-move pack, with 500 moves; for example, TurnCount 40
                // becomes 540.
                case productId2:
                    GameDataPlayControl.Instance.TurnCount += 500; ;
                    sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(GameDataPlayControl.Instance.TurnCount);

                    // Added
                    sPurchaseInfoPopUp.GetComponent<PurchaseInfoPopUp>().MoveItemPurchaseInfoPopUp(500);
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, productId2, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedMoveItem500", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Same sequence with 1000 moves; for example, TurnCount 40 becomes 1040.
                case productId3:
                    GameDataPlayControl.Instance.TurnCount += 1000; ;
                    sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(GameDataPlayControl.Instance.TurnCount);
                    sPurchaseInfoPopUp.GetComponent<PurchaseInfoPopUp>().MoveItemPurchaseInfoPopUp(1000);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, productId3, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedMoveItem1000", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Same sequence with 2000 moves; for example, TurnCount 40 becomes 2040.
                case productId4:
                    GameDataPlayControl.Instance.TurnCount += 2000; ;
                    sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(GameDataPlayControl.Instance.TurnCount);
                    sPurchaseInfoPopUp.GetComponent<PurchaseInfoPopUp>().MoveItemPurchaseInfoPopUp(2000);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, productId4, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedMoveItem2000", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Adds five swap items through the SwipeItem component instead of changing
                // TurnCount, then shows the swap version of the purchase popup.
                case productId5:
                    sSwipeItemButton.GetComponent<SwipeItem>().IncreaseItemCount(5);
                    sPurchaseInfoPopUp.GetComponent<PurchaseInfoPopUp>().SwapItemPurchaseInfoPopUp(5);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, productId5, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedSwapItem5", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Week tier. When the receipt passes the format check, the dates come from
                // SubscriptionManager; otherwise today and today plus 7 days are used. Either way
                // the reward, the popup and the tracking events follow.
                case SubsscriptionId1:
                    if (checkIfProductIsAvailableForSubscriptionManager(args.purchasedProduct.receipt))
                    {
                        string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(args.purchasedProduct.definition.storeSpecificId)) ? null : introductory_info_dict[args.purchasedProduct.definition.storeSpecificId];
                        SubscriptionManager p = new SubscriptionManager(args.purchasedProduct, intro_json);
                        SubscriptionInfo info = p.getSubscriptionInfo();

                        // A free-trial receipt also sends the trial-start tracking event, in
                        // addition to the receipt event sent further down.
                        if (info.isFreeTrial() == Result.True)
                        {
                            sGameMain.GetComponent<KochavaManager>().StartTrialEvent(SubsscriptionId1);
                        }

                        // Stores tier 1 with the receipt's purchase date, expiry date and
                        // remaining time; the debug text then reads the subscription dates back
                        // from GameDataPlayControl.
                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(1, info.getPurchaseDate(), info.getExpireDate(), info.getRemainingTime());
                        sDebuggingText.text += String.Format("\nSubscription PurchaseDate: {0} \n Subscription ExpiredDate: {1}" +
                            "\nSubscription Local PurchaseDate: {2}\nSubscription Local ExpiredDate: {3}",
                            GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate,
                            GameDataPlayControl.Instance.BuySubscriptionLocalDate, GameDataPlayControl.Instance.SubscriptionLocalExpiredDate);
                    }
                    else
                    {
                        Debug.Log("not Purchase Subscription Item");

                        sDebuggingText.text = "not purchase Subscription Item\n";

                        // Fallback window: Today.AddDays(7) - Today is exactly 7 days, so a
                        // purchase whose receipt cannot be read runs from today's midnight to
                        // midnight seven days later.
                        TimeSpan TempDateTime = (DateTime.Today.AddDays(7) - DateTime.Today);
                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(1, DateTime.Today, DateTime.Today.AddDays(7), TempDateTime);
                        sDebuggingText.text += String.Format("\nno check Subscription PurchaseDate: {0} \nno check Subscription ExpiredDate: {1}" +
                        "\nSubscription Local PurchaseDate: {2}\nSubscription Local ExpiredDate: {3}",
                    GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate,
                    GameDataPlayControl.Instance.BuySubscriptionLocalDate, GameDataPlayControl.Instance.SubscriptionLocalExpiredDate);
                    }

                    // Runs after whichever branch was taken, so the reward item is granted even
                    // when only the fallback dates were available.
                    gameObject.GetComponent<SubscriptionManagement>().GiveSubscriptionRewardItem();
                    sSubscriptionPopUp.SetActive(true);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, SubsscriptionId1, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedSuscriptionItemWeek", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Month tier: the same flow as the week tier, with tier 2 and a 30-day fallback.
                // Here the debug text replaces the existing contents instead of being appended.
                case SubsscriptionId2:
                    if (checkIfProductIsAvailableForSubscriptionManager(args.purchasedProduct.receipt))
                    {
                        string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(args.purchasedProduct.definition.storeSpecificId)) ? null : introductory_info_dict[args.purchasedProduct.definition.storeSpecificId];
                        SubscriptionManager p = new SubscriptionManager(args.purchasedProduct, intro_json);
                        SubscriptionInfo info = p.getSubscriptionInfo();

                        if (info.isFreeTrial() == Result.True)
                        {
                            sGameMain.GetComponent<KochavaManager>().StartTrialEvent(SubsscriptionId2);
                        }

                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(2, info.getPurchaseDate(), info.getExpireDate(), info.getRemainingTime());
                        sDebuggingText.text = String.Format("Subscription PurchaseDate: {0} \n Subscription ExpiredDate: {1}",
                            GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate);
                    }
                    else
                    {
                        Debug.Log("not Purchase Subscription Item");

                        // 30-day fallback: a purchase on the 1st of a 31-day month gets an expiry
                        // on the 31st, not on the 1st of the next month.
                        TimeSpan TempDateTime = (DateTime.Today.AddDays(30) - DateTime.Today);
                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(2, DateTime.Today, DateTime.Today.AddDays(30), TempDateTime);
                        sDebuggingText.text = String.Format("Subscription PurchaseDate: {0} \n Subscription ExpiredDate: {1}",
                    GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate);
                    }

                    gameObject.GetComponent<SubscriptionManagement>().GiveSubscriptionRewardItem();
                    sSubscriptionPopUp.SetActive(true);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, SubsscriptionId2, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedSuscriptionItemMonth", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);

                    break;
                // Year tier: the same flow, with tier 3 and a 365-day fallback, so when the window
                // crosses a 29 February the fallback ends one calendar day before the same date a
                // year later.
                case SubsscriptionId3:
                    if (checkIfProductIsAvailableForSubscriptionManager(args.purchasedProduct.receipt))
                    {
                        string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(args.purchasedProduct.definition.storeSpecificId)) ? null : introductory_info_dict[args.purchasedProduct.definition.storeSpecificId];
                        SubscriptionManager p = new SubscriptionManager(args.purchasedProduct, intro_json);
                        SubscriptionInfo info = p.getSubscriptionInfo();

                        if (info.isFreeTrial() == Result.True)
                        {
                            sGameMain.GetComponent<KochavaManager>().StartTrialEvent(SubsscriptionId3);
                        }

                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(3, info.getPurchaseDate(), info.getExpireDate(), info.getRemainingTime());
                        sDebuggingText.text = String.Format("Subscription PurchaseDate: {0} \n Subscription ExpiredDate: {1}",
                            GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate);
                    }
                    else
                    {
                        Debug.Log("not Purchase Subscription Item");

                        TimeSpan TempDateTime = (DateTime.Today.AddDays(365) - DateTime.Today);
                        gameObject.GetComponent<SubscriptionManagement>().PurchaseSubscriptionItem(3, DateTime.Today, DateTime.Today.AddDays(365), TempDateTime);
                        sDebuggingText.text = String.Format("Subscription PurchaseDate: {0} \n Subscription ExpiredDate: {1}",
                    GameDataPlayControl.Instance.BuySubscriptionDate, GameDataPlayControl.Instance.SubscriptionExpiredDate);
                    }
                    gameObject.GetComponent<SubscriptionManagement>().GiveSubscriptionRewardItem();

                    sSubscriptionPopUp.SetActive(true);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, SubsscriptionId3, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedSuscriptionItemYear", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    break;

                // Every level unlock case follows one pattern: UnLockLevel and SetUnlockButtonOn
                // receive the product's position in LevelOpenItem plus one, here 1 for
                // Level2_OpenItem, and the receipt tracking, the analytics event and the
                // bought-item message follow.
                case Level2_OpenItem:
                    // Added
                    GameDataPlayControl.Instance.UnLockLevel(1);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(1);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level2_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel2_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();

                    Debug.Log("Level2_Open");
                    break;
                // Level3_OpenItem sits at index 1, so the unlock index is 2; each later case adds
                // one in the same way.
                case Level3_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(2);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(2);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level3_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel3_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();

                    Debug.Log("Level3_Open");
                    break;
                case Level4_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(3);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(3);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level4_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel4_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();

                    Debug.Log("Level4_Open");
                    break;
                case Level5_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(4);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(4);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level5_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel5_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();

                    Debug.Log("Level5_Open");
                    break;
                case Level6_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(5);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(5);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level6_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel6_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();


                    Debug.Log("Level6_Open");
                    break;
                case Level7_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(6);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(6);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level7_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel7_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();

                    Debug.Log("Level7_Open");
                    break;
                // From this case on, the Debug.Log line is left out, but the unlock, tracking and
                // feedback steps are the same as in the cases above.
                case Level8_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(7);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(7);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level8_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel8_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level9_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(8);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(8);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level9_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel9_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;

                case Level10_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(9);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(9);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level10_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel10_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;

                case Level11_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(10);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(10);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level11_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel11_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level12_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(11);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(11);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level12_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel12_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level13_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(12);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(12);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level13_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel13_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level14_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(13);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(13);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level14_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel14_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level15_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(14);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(14);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level15_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel15_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level16_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(15);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(15);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level16_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel16_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level17_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(16);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(16);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level17_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel17_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level18_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(17);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(17);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level18_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel18_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level19_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(18);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(18);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level19_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel19_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level20_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(19);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(19);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level20_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel20_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;
                case Level21_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(20);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(20);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level21_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel21_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;

                // Last entry of LevelOpenItem, at index 20, so the unlock index is 21, the highest
                // value BuyLevelOpenItem can produce.
                case Level22_OpenItem:
                    GameDataPlayControl.Instance.UnLockLevel(21);
                    sLevelView.GetComponent<LevelViewController>().SetUnlockButtonOn(21);

                    // Added
                    sGameMain.GetComponent<KochavaManager>().KochavaPurchaseReceiptEvent(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, Level22_OpenItem, args.purchasedProduct.receipt);
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsPurchaseInAppItem("PurchasedLevel22_OpenItem", args.purchasedProduct.metadata.localizedTitle, (double)args.purchasedProduct.metadata.localizedPrice);
                    sFeedBackMessage.GetComponent<FeedBackMessage>().BuyItemMessage();
                    break;

            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        


        /// <summary>
        /// Only logs the store-specific ID and the failure reason. No counter, popup or
        /// subscription state was changed when the purchase started, so nothing has to be undone
        /// here.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
