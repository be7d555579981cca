// Stand-in for the OpenIAB billing plug-in (OnePF): billing is supported, the inventory is empty and purchases answer unpaid unless test code sets OpenIAB.Store.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
		VERIFY_SKIP,
		VERIFY_ONLY_KNOWN
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public string[] prefferedStoreNames = new string[0];
		public bool checkInventory;
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku;
		public int PurchaseState;

		public override string ToString()
		{
			return "Purchase(sku: " + Sku + ", state: " + PurchaseState + ")";
		}
	}

	public class Inventory
	{
		private readonly List<Purchase> purchases = new List<Purchase>();

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(purchases);
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		// The stand-in never fails these nor restores: InAppBilling only subscribes them.
#pragma warning disable CS0414
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<string> transactionRestoredEvent;
		public static event Action restoreSucceededEvent;
		public static event Action<string> restoreFailedEvent;
#pragma warning restore CS0414

		// Engine.Reset destroys the subscribers without OnDisable, so their handlers go with it.
		static OpenIABEventManager()
		{
			Engine.OnReset += () =>
			{
				billingSupportedEvent = null;
				billingNotSupportedEvent = null;
				queryInventorySucceededEvent = null;
				queryInventoryFailedEvent = null;
				purchaseSucceededEvent = null;
				purchaseFailedEvent = null;
				consumePurchaseSucceededEvent = null;
				consumePurchaseFailedEvent = null;
				transactionRestoredEvent = null;
				restoreSucceededEvent = null;
				restoreFailedEvent = null;
			};
		}

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventoryQueried(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
		internal static void Purchased(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
		internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
		internal static void Consumed(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
	}

	public static class OpenIAB
	{
		// The store's answer to a purchase of a SKU: true means paid. Only test code sets it; the game always meets the default (or null), unpaid. Engine.Reset leaves it as set.
		public static Func<string, bool> Store = sku => false;

		private static readonly Dictionary<string, string> skus = new Dictionary<string, string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			skus[sku] = storeSku;
		}

		public static void init(Options options)
		{
			OpenIABEventManager.BillingSupported();
		}

		public static void queryInventory()
		{
			OpenIABEventManager.InventoryQueried(new Inventory());
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (Store != null && Store(sku))
			{
				Engine.Output("billing: purchase " + sku + " paid");
				OpenIABEventManager.Purchased(new Purchase { Sku = sku });
			}
			else
			{
				Engine.Output("billing: purchase " + sku + " unpaid");
				OpenIABEventManager.PurchaseFailed(1, "Purchase of " + sku + " unpaid");
			}
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.Consumed(purchase);
		}
	}
}
