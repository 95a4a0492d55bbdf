// Stand-in for OpenIAB (OnePF) billing: no store is reached and nothing is paid; a purchase fails unless a test's own call pays the next one.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "GooglePlay";
		public const string STORE_AMAZON = "AmazonAppstore";
		public const string STORE_SLIDEME = "SlideME";
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "AppleAppStore";
	}

	public class Purchase
	{
		public string Sku;
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void PurchaseSucceeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void PurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
		internal static void ConsumeSucceeded(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
		internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class OpenIAB
	{
		static Options options;
		// sku -> store name -> the store's own sku
		static readonly Dictionary<string, Dictionary<string, string>> skus = new Dictionary<string, Dictionary<string, string>>();
		static readonly List<Purchase> owned = new List<Purchase>();
		static bool payNext;

		public static void init(Options initOptions)
		{
			options = initOptions;
			OpenIABEventManager.BillingSupported();
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			if (!skus.ContainsKey(sku)) skus[sku] = new Dictionary<string, string>();
			skus[sku][storeName] = storeSku;
		}

		/// <summary>Fails (purchaseFailedEvent) as nothing can be paid here, except once after a test's TestPayNextPurchase.</summary>
		public static void purchaseProduct(string sku)
		{
			if (!payNext)
			{
				OpenIABEventManager.PurchaseFailed(1, "Payment not made: no store is available");
				return;
			}
			payNext = false;
			Purchase purchase = new Purchase { Sku = sku };
			owned.Add(purchase);
			OpenIABEventManager.PurchaseSucceeded(purchase);
		}

		/// <summary>Consumes an owned purchase (consumePurchaseSucceededEvent); one not owned fails.</summary>
		public static void consumeProduct(Purchase purchase)
		{
			if (owned.Remove(purchase)) OpenIABEventManager.ConsumeSucceeded(purchase);
			else OpenIABEventManager.ConsumeFailed("Consume failed: the item is not owned");
		}

		/// <summary>For tests only (nothing in the game or the host calls it): the next purchaseProduct succeeds, once.</summary>
		public static void TestPayNextPurchase()
		{
			payNext = true;
		}
	}
}
