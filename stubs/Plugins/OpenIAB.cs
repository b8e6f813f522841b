// Stands in for the in-app billing plugin. It takes no payment: every purchase raises
// purchaseFailedEvent and a restore finds nothing. Only a test's own call to
// OpenIAB.PayNextPurchase (stand-in only) makes the next purchase succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "google";
	}

	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT,
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public bool checkInventory;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class Purchase
	{
		public Purchase(string sku)
		{
			Sku = sku;
		}

		public string Sku { get; private set; }
	}

	public class Inventory
	{
		// Nothing is ever bought for good here.
		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>();
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action restoreSucceededEvent;
#pragma warning disable 67 // never raised: a restore finds nothing and does not fail
		public static event Action<string> transactionRestoredEvent;
		public static event Action<string> restoreFailedEvent;
#pragma warning restore 67

		internal static void PurchaseSucceeded(Purchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void PurchaseFailed(int code, string error)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(code, error);
		}

		internal static void RestoreSucceeded()
		{
			if (restoreSucceededEvent != null) restoreSucceededEvent();
		}
	}

	public static class OpenIAB
	{
		private const int UnpaidErrorCode = 1;

		private static bool s_payNext;

		// Stand-in only: the next purchase succeeds (as if the player had paid).
		public static void PayNextPurchase()
		{
			s_payNext = true;
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		/// <summary>
		/// Does nothing here and raises no event, while the plugin binds the store's billing
		/// service and reports through its events whether billing works.
		/// </summary>
		public static void init(Options options)
		{
		}

		public static void unbindService()
		{
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (s_payNext)
			{
				s_payNext = false;
				PluginOutput.Print("[billing] " + sku + " paid");
				OpenIABEventManager.PurchaseSucceeded(new Purchase(sku));
			}
			else
			{
				PluginOutput.Print("[billing] " + sku + " not paid");
				OpenIABEventManager.PurchaseFailed(UnpaidErrorCode, "not paid: " + sku);
			}
		}

		/// <summary>
		/// Empty here; the plugin consumes the purchase with the store so the same product can be
		/// bought again.
		/// </summary>
		public static void consumeProduct(Purchase purchase)
		{
		}

		public static void restoreTransactions()
		{
			PluginOutput.Print("[billing] restore: nothing bought");
			OpenIABEventManager.RestoreSucceeded();
		}
	}
}
