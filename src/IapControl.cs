/*
 * Sells and restores in-app products through Unity IAP and applies each purchase to the
 * GameManager on the same GameObject. Two parallel arrays hold each store's product ids with the
 * same indexing: 0 turns off interstitials, 1 to 4 add 1000 to 4000 coins, and 5 unlocks all
 * skins. Start initializes the store once. buy goes through BuyProductID, after which Unity IAP
 * calls ProcessPurchase, which maps the id back to a reward through buysuccessful.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IapControl : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Taken from the same GameObject in Start; buysuccessful needs it for coins, ads and skins.
    /// </summary>
    GameManager gm;

    public static readonly string[] android = new string[]
    {
        "fc_noads",
        "fc_packof1000coins",
        "fc_packof2000coins",
        "fc_packof3000coins",
        "fc_packof4000coins",
        "fc_unlockallcharacters"
    };
    
    public static readonly string[] ios = new string[]
    {
        "FC_No_Ads",
        "FC_1000Coins",
        "FC_2000Coins",
        "FC_3000Coins",
        "FC_4000Coin",
        "FC_UnlockAll_Character"
    };

    /// <summary>
    /// Static, so a store initialized through one instance is seen by later ones, and their Start
    /// skips initialization.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// item must be 0 to 5. The log shows the iOS id, but the purchase always uses the android id.
    /// </summary>
    public void buy(int item)   //Function for activation from buttons
    {
        Debug.Log("IAP : Покупка вещи " + ios[item]);
        BuyProductID(android[item]);
    }
    
    
    //метод срабатывает при успешной покупке

    public void buysuccessful(string item)
    {
        // Accepts either store's id for each index, so ProcessPurchase can pass whichever list
        // matched.
        if (item == ios[0] || item == android[0])
            gm.ads.disable_interstitial();
        else if (item == ios[1] || item == android[1])
            gm.addCoins(1000);
        else if (item == ios[2] || item == android[2])
            gm.addCoins(2000);
        else if (item == ios[3] || item == android[3])
            gm.addCoins(3000);
        else if (item == ios[4] || item == android[4])
            gm.addCoins(4000);
        else if (item == ios[5] || item == android[5])
        {
            gm.ev.throwevent("Purchase_Unlock_All");
            gm.skselector.unlockall();
        }
    }

    public void restore()
    {
        gm.ev.throwevent("Restore_Purchases");
        RestorePurchases();
    }

    // Use this for initialization
    void Start()
    {
        gm = gameObject.GetComponent<GameManager>();

        if (!IsInitialized())
        {
            log("IAP : Initialize");
            InitializePurchasing();
        } else
        {
            log("IAP : Already Initialized");
        }
    }

    public void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Only android ids are registered. No-ads and unlock-all are NonConsumable; the coin packs
        // are Consumable so they can be bought again.
        builder.AddProduct(android[0], ProductType.NonConsumable);
        builder.AddProduct(android[1], ProductType.Consumable);
        builder.AddProduct(android[2], ProductType.Consumable);
        builder.AddProduct(android[3], ProductType.Consumable);
        builder.AddProduct(android[4], ProductType.Consumable);
        builder.AddProduct(android[5], ProductType.NonConsumable);


        // Returns at once; the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }

    void BuyProductID(string productId)
    {
        // When the store is not ready, the purchase is dropped and initialization restarts; the
        // player has to press again.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {

                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                log("IAP : Инициализация продукта покупки");

                // Try to buy the product. Unity IAP will initiate the purchase flow later.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("IAP : BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("IAP : BuyProductID FAIL. Not initialized.");
            InitializePurchasing();
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("IAP : RestorePurchases FAIL. Not initialized.");
            InitializePurchasing();
            return;
        }

        // Restoring runs only on Apple platforms; elsewhere it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("IAP : RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("IAP : RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("IAP : RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP : OnInitialized: PASS");

        // Overall Store Controller
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP : OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Each loop stops at its first match. The two lists share no id under ordinal comparison,
        // so at most one loop calls buysuccessful.
        for (int i = 0; i < android.Length ; i++)
            if (String.Equals(args.purchasedProduct.definition.id, android[i], StringComparison.Ordinal))
            {
                buysuccessful(android[i]);
                break;

            }
        for (int i = 0; i < ios.Length; i++)
            if (String.Equals(args.purchasedProduct.definition.id, ios[i], StringComparison.Ordinal))
            {
                buysuccessful(ios[i]);
                break;
            }

        // Returns Complete for every purchase, including one whose id matched neither list.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
       Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public void log(string s)
    {
        Debug.Log(s);
    }
}
