// Stand-in for the in-app billing plugin (namespace OnePF, and its event hub OpenIABEventManager):
// the billing service is reachable but takes no payment, so every purchase fails. Only a test's own
// call to OpenIAB.SimulatePurchaseForTest makes a purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy;
    }

    public class Inventory { }

    public class Purchase
    {
        internal Purchase(string sku) { Sku = sku; }

        public string Sku { get; private set; }

        public override string ToString() => "purchase " + Sku;
    }

    public static class OpenIAB_Android { public const string STORE_GOOGLE = "google"; }

    public static class OpenIAB_iOS { public const string STORE = "ios"; }

    public static class OpenIAB_WP8 { public const string STORE = "wp8"; }

    public static class OpenIAB
    {
        // Error code given with every purchase: the stand-in takes no payment.
        const int NotPaid = 1;

        public static void init(Options options)
        {
            Engine.Report("billing: init");
            OpenIABEventManager.RaiseBillingSupported();
        }

        public static void mapSku(string sku, string storeName, string storeSku) { }

        public static void purchaseProduct(string sku) => Refuse("product", sku);

        public static void purchaseSubscription(string sku) => Refuse("subscription", sku);

        // For a test's own call only: raises purchaseSucceededEvent for the sku.
        public static void SimulatePurchaseForTest(string sku)
        {
            Engine.Report("billing: test purchase " + sku);
            OpenIABEventManager.RaisePurchaseSucceeded(new Purchase(sku));
        }

        static void Refuse(string kind, string sku)
        {
            Engine.Report("billing: buy " + kind + " " + sku + ": not paid");
            OpenIABEventManager.RaisePurchaseFailed(NotPaid, "not paid: the billing stand-in takes no payment");
        }
    }
}

// The store's answers. Only the stand-in's OpenIAB raises them.
public static class OpenIABEventManager
{
#pragma warning disable CS0067 // the stand-in never raises the inventory, consume and not-supported events
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

    internal static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();

    internal static void RaisePurchaseSucceeded(OnePF.Purchase purchase) => purchaseSucceededEvent?.Invoke(purchase);

    internal static void RaisePurchaseFailed(int errorCode, string errorMessage) => purchaseFailedEvent?.Invoke(errorCode, errorMessage);
}
