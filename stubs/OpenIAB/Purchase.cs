// Stand-in for the OpenIAB billing plug-in (OnePF): Purchase, Inventory and SkuDetails as the store hands them over. Not the real plug-in.
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public class Purchase
	{
		internal Purchase(string sku, string orderId, string developerPayload, string appstoreName)
		{
			Sku = sku;
			OrderId = orderId;
			DeveloperPayload = developerPayload;
			AppstoreName = appstoreName;
		}

		public string Sku { get; private set; }
		public string OrderId { get; private set; }
		public string DeveloperPayload { get; internal set; }
		public string AppstoreName { get; private set; }

		public override string ToString()
		{
			return "SKU:" + Sku + ";OrderId:" + OrderId + ";DeveloperPayload:" + DeveloperPayload + ";AppstoreName:" + AppstoreName;
		}
	}

	// No store answers with prices here, so there are never any SkuDetails.
	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string Price { get; private set; }
		public string CurrencyCode { get; private set; }
		public string PriceValue { get; private set; }
	}

	public class Inventory
	{
		readonly Dictionary<string, Purchase> purchases;
		readonly List<SkuDetails> skus = new List<SkuDetails>();

		internal Inventory(IEnumerable<Purchase> owned) { purchases = owned.ToDictionary(p => p.Sku); }

		public Purchase GetPurchase(string sku) { return sku != null && purchases.TryGetValue(sku, out Purchase p) ? p : null; }
		public bool HasPurchase(string sku) { return GetPurchase(sku) != null; }
		public List<SkuDetails> GetAllAvailableSkus() { return skus; }

		public override string ToString()
		{
			return "{purchases: [" + string.Join(", ", purchases.Values) + "], skus: [" + skus.Count + "]}";
		}
	}
}
