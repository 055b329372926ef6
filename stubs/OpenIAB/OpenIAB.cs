// Stand-in for the OpenIAB billing plug-in (OnePF): no store here, so every purchase answers unpaid; a purchase exists only when a test's own call adds one. Not the real plug-in.
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

	public class Options
	{
		public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public static class OpenIAB
	{
		// Host/test setting: false makes init answer billingNotSupported (billing switched off on the device).
		public static bool BillingAvailable = true;

		static readonly Dictionary<string, string> storeSkuToSku = new Dictionary<string, string>();
		static readonly Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();
		static readonly Dictionary<string, Purchase> offered = new Dictionary<string, Purchase>();
		static bool setUp;

		static string Sku(string sku) { return sku != null && storeSkuToSku.TryGetValue(sku, out string s) ? s : sku; }
		static void Log(string text) { Debug.Log("[OpenIAB stand-in] " + text); }

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			storeSkuToSku[storeSku] = sku;
		}

		public static void init(Options options)
		{
			setUp = BillingAvailable;
			Log("init (" + options.storeKeys.Count + " store keys), billing " + (setUp ? "supported" : "not supported"));
			OpenIABEventManager.BillingChecked(setUp, "Billing service unavailable on device");
		}

		public static void unbindService()
		{
			setUp = false;
			Log("unbindService");
		}

		public static void queryInventory(string[] skus)
		{
			Log("queryInventory " + string.Join(",", skus ?? new string[0]));
			OpenIABEventManager.InventoryQueried(setUp ? new Inventory(owned.Values) : null, "Billing is not set up");
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			string s = Sku(sku);
			Log("purchaseProduct " + s + " payload " + developerPayload);
			if (!setUp)
				OpenIABEventManager.Purchased(null, 6, "Billing is not set up");
			else if (offered.Remove(s, out Purchase p))
			{
				if (p.DeveloperPayload == null)
					p.DeveloperPayload = developerPayload;
				owned[s] = p;
				OpenIABEventManager.Purchased(p, 0, null);
			}
			else if (owned.ContainsKey(s))
				OpenIABEventManager.Purchased(null, 7, "Item Already Owned");
			else
				OpenIABEventManager.Purchased(null, 6, "Payment not completed: no store on this device");
		}

		public static void consumeProduct(Purchase purchase)
		{
			Log("consumeProduct " + purchase);
			bool known = setUp && purchase != null && owned.TryGetValue(purchase.Sku, out Purchase p) && p.OrderId == purchase.OrderId;
			if (known)
				owned.Remove(purchase.Sku);
			OpenIABEventManager.Consumed(known ? purchase : null, "Item not owned: " + purchase?.Sku);
		}

		// Test-only: the only way a purchase comes to exist. By default the next purchaseProduct of that sku (store or
		// game sku) succeeds with it (a null payload takes the one the game passes) and it stays owned until consumed;
		// alreadyOwned puts it straight into the inventory, as an earlier purchase the next queryInventory finds.
		public static Purchase AddTestPurchase(string sku, string orderId, string developerPayload = null, bool alreadyOwned = false)
		{
			var p = new Purchase(Sku(sku), orderId, developerPayload, OpenIAB_Android.STORE_GOOGLE);
			(alreadyOwned ? owned : offered)[p.Sku] = p;
			Log("test purchase added: " + p + (alreadyOwned ? " (owned)" : " (for the next purchase)"));
			return p;
		}

		// Test-only: forgets every test purchase and switches billing back on.
		public static void ClearTestPurchases()
		{
			owned.Clear();
			offered.Clear();
			BillingAvailable = true;
		}
	}
}
