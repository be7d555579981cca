/*
 * Runs in-app purchases through the OpenIAB library: OnEnable subscribes handlers to its static
 * billing events and OnDisable removes them. Initialize must be called to find the Global
 * component, map each product ID to the Google store and start the library. A billing-supported
 * reply then triggers an inventory query, and owned purchases found there, like newly bought coin
 * packs, are sent for consumption. Coins are credited only in the consume-success handler. A
 * full-version purchase or restore sets the full-version flag and disables ads. The supported
 * flag, read through IsSupported, keeps the last support reply.
 */
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public class InAppBilling : MonoBehaviour
{

    /// <summary>
    /// Each ID serves as both the internal SKU and the store SKU in Initialize, and as a switch
    /// label in the purchase and consume handlers.
    /// </summary>
    public const string SKU_COINS_1 = "coins_1";
    public const string SKU_COINS_2 = "coins_2";
    public const string SKU_COINS_3 = "coins_3";
    public const string SKU_COINS_4 = "coins_4";
    public const string SKU_COINS_5 = "coins_5";
    public const string SKU_COINS_6 = "coins_6";
    public const string SKU_FULL_VER = "full_ver";
    /// <summary>
    /// Set in Initialize. The full-version paths dereference it, so Initialize must run before a
    /// full-version purchase or restore arrives.
    /// </summary>
    private Global global;
    /// <summary>
    /// False until the library answers the support check; each support or not-supported reply
    /// overwrites it.
    /// </summary>
    private bool supported = false;
    /// <summary>
    /// Pairing these subscriptions with the removals in OnDisable stops the static events from
    /// calling a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        // Listen to all billing events
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestoredEvent;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceededEvent;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestoredEvent;
        OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceededEvent;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailedEvent;
    }

    /// <summary>
    /// Results arrive later through the subscribed events, so OnEnable must have run before this is
    /// called or the replies are missed.
    /// </summary>
    public void Initialize()
    {
        // GameObject.Find returns null when no object named Global exists, and GetComponent on it
        // then throws.
        global = GameObject.Find("Global").GetComponent<Global>();

        // Mapping of Android product IDs
        OpenIAB.mapSku(SKU_COINS_1, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_1);
        OpenIAB.mapSku(SKU_COINS_2, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_2);
        OpenIAB.mapSku(SKU_COINS_3, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_3);
        OpenIAB.mapSku(SKU_COINS_4, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_4);
        OpenIAB.mapSku(SKU_COINS_5, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_5);
        OpenIAB.mapSku(SKU_COINS_6, OpenIAB_Android.STORE_GOOGLE, SKU_COINS_6);
        OpenIAB.mapSku(SKU_FULL_VER, OpenIAB_Android.STORE_GOOGLE, SKU_FULL_VER);

        // Key from Google Developer Console
        string gpKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        // Map your billing keys for different stores
        Dictionary<string, string> storeKeys = new Dictionary<string, string>
        {
            { OpenIAB_Android.STORE_GOOGLE, gpKey }
        };

        // Only the Google store is preferred and keyed, so the key dictionary holds a single
        // entry.
        var options = new Options
        {
            verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN,

            storeKeys = storeKeys,
            // set this if you want to work with specific set of stores:
            prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            checkInventory = false,
            // Timeout for "queryInventory".
            checkInventoryTimeoutMs = 20000,
            // Timeout for discovery phase.
            discoveryTimeoutMs = 10000

        };

        // The outcome comes back as billingSupportedEvent or billingNotSupportedEvent, handled
        // below.
        OpenIAB.init(options);
    }

    private void OnBillingSupportedEvent()
    {
        supported = true;
        // Querying inventory once support is confirmed lets purchases left unconsumed from an
        // earlier session be picked up and consumed.
        OpenIAB.queryInventory();
    }

    private void OnBillingNotSupportedEvent(string error)
    {
        supported = false;
    }

    private void OnQueryInventorySucceededEvent(Inventory inventory)
    {
        foreach (Purchase p in inventory.GetAllPurchases())
        {
            // Only purchases in state 0 are consumed. Each success then runs
            // OnConsumePurchaseSucceededEvent, which credits coins when the SKU is a coin pack.
            if (p.PurchaseState == 0)
            {
                OpenIAB.consumeProduct(p);
            }
        }
    }

    private void OnQueryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    private void OnPurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // Coin packs are not credited here. They are credited once, when consumption succeeds. An
        // SKU matching no case has no effect.
        switch (purchase.Sku)
        {
            case SKU_COINS_1:
            case SKU_COINS_2:
            case SKU_COINS_3:
            case SKU_COINS_4:
            case SKU_COINS_5:
            case SKU_COINS_6:
                OpenIAB.consumeProduct(purchase);
                break;
            case SKU_FULL_VER:
                global.UserData.FullVersion = true;
                global.Ads.Enabled = false;
                break;
        }
    }

    private void OnPurchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
    }

    private void OnConsumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);

        // Found by hierarchy path rather than through global, so this handler does not depend on
        // Initialize having set global.
        UserData userData = GameObject.Find("Global/UserData").GetComponent<UserData>();

        // Example: consuming coins_3 adds 1000 coins. Any other SKU, including full_ver, matches
        // no case and leaves Coins unchanged.
        switch (purchase.Sku)
        {
            case SKU_COINS_1:
                userData.Coins += 250;
                break;
            case SKU_COINS_2:
                userData.Coins += 500;
                break;
            case SKU_COINS_3:
                userData.Coins += 1000;
                break;
            case SKU_COINS_4:
                userData.Coins += 2500;
                break;
            case SKU_COINS_5:
                userData.Coins += 5000;
                break;
            case SKU_COINS_6:
                userData.Coins += 10000;
                break;
        }

        // Runs after every consume success, even when no case matched.
        userData.SaveCoins(true);

        GameObject hudCanvas = GameObject.Find("/HudCanvas");
        // The HUD is refreshed only when the root HudCanvas exists and carries HudRocketUpgrade;
        // elsewhere only the stored coins change.
        if (hudCanvas != null && hudCanvas.GetComponent<HudRocketUpgrade>() != null)
        {
            hudCanvas.GetComponent<HudRocketUpgrade>().RefreshCoins();
        }
    }

    private void OnConsumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    private void OnTransactionRestoredEvent(string sku)
    {
        Debug.Log("tansactionRestoredEvent: " + sku);
        // Only the full-version SKU affects state on restore; other restored SKUs are just logged.
        if (string.Equals(sku, SKU_FULL_VER))
        {
            global.UserData.FullVersion = true;
            global.Ads.Enabled = false;
        }
    }

    private void OnRestoreSucceededEvent()
    {
        
    }

    private void OnRestoreFailedEvent(string error)
    {
        Debug.Log("restoreFailedEvent: " + error);
    }

    /// <summary>
    /// Reflects the most recent support reply; false before the first reply arrives.
    /// </summary>
    public bool IsSupported
    {
        get { return supported; }
    }
}
