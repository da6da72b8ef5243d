// Stand-in for the OpenIAB in-app billing plug-in (OnePF), written for this project: the store
// is reachable and billing is supported, but every purchase answers unpaid. Only a test's own
// call to OpenIAB.SimulatePurchaseForTest makes a purchase succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB
	{
		static readonly Dictionary<string, string> skuMap = new Dictionary<string, string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			// The mapping is stored but never read, so no SKU gets translated per store.
			skuMap[storeName + "/" + sku] = storeSku;
		}

		public static void init(Options options)
		{
			// Options are ignored and support is reported within this call, whereas OpenIAB first
			// connects to a store, which may fail.
			UnityEngine.Engine.Print("[billing] init");
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			UnityEngine.Engine.Print("[billing] purchase " + sku);
			// Fails at once instead of opening the store's purchase flow, as OpenIAB would.
			OpenIABEventManager.RaisePurchaseFailed(6, "purchase not completed: no store here");
		}

		public static void purchaseSubscription(string sku, string developerPayload = "")
		{
			UnityEngine.Engine.Print("[billing] subscribe " + sku);
			OpenIABEventManager.RaisePurchaseFailed(6, "subscription not completed: no store here");
		}

		/// <summary>For tests only: the store reports that <paramref name="sku"/> was bought.</summary>
		public static void SimulatePurchaseForTest(string sku)
		{
			OpenIABEventManager.RaisePurchaseSucceeded(new Purchase { Sku = sku });
		}
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }
	public static class OpenIAB_iOS { public const string STORE = "appstore"; }
	public static class OpenIAB_WP8 { public const string STORE = "wp8"; }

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
		public string Sku { get; set; }
		public override string ToString() { return "Purchase(" + Sku + ")"; }
	}

	public static class OpenIABEventManager
	{
#pragma warning disable CS0067 // declared for subscribers; this store never sends them
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

		internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void RaisePurchaseFailed(int code, string message) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, message); }
		internal static void RaisePurchaseSucceeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	}
}
