/*
 * Holds one store product's catalogue data plus the price, currency and ownership last reported by
 * store inventory. Constructor values act as fallbacks: GetPriceDisplayString returns defaultPrice
 * until UpdateItemFromInventory supplies a store price.
 */
using UnityEngine;
using OnePF;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
	public class ShoppingItem
	{
		/// <summary>
		/// Price and currency start empty and isOwned false until an inventory update.
		/// </summary>
		public ShoppingItem (string sku, string title, Texture2D icon = null, string defaultPrice = "", string description = "", int tier = 0, bool consumable = true, bool showInUI = true)
		{
			this.sku = sku;
			this.title = title;
			this.description = description;
			this.icon = icon;
			this.defaultPrice = defaultPrice;
			this.price = string.Empty;
			this.isOwned = false;
			this.tier = tier;
			this.CurrenyCode = string.Empty;
			this.isConsumable = consumable;
			this.showInUI = showInUI;
		}

		public string sku { get; private set; }
		public string title {
			get;
			set;
		}
		public string description { get; private set; }
		public Texture2D icon { get; private set;}
		public string defaultPrice { get; private set; }
        public bool showInUI;
		//price to show
		string price;
		public int tier { get; private set; }

		public bool isConsumable { get; private set; }

		//update flags like isowned
		public void UpdateItemFromInventory (Inventory inventory)
		{
            // A null inventory leaves everything unchanged; price and currency change only when
            // the store reports a non-empty price for this sku, and PriceValue only when its text
            // parses as a float.
            if (inventory == null)
            {
                return;
            }
			var skus = inventory.GetAllAvailableSkus();
			if (skus != null)
			{
				var si = skus.FirstOrDefault (x => x.Sku == sku);
				if (si != null)
				{
					if (!string.IsNullOrEmpty (si.Price))
					{
						price = si.Price;
						CurrenyCode = si.CurrencyCode;
						float val;
						if (float.TryParse (si.PriceValue, out val))
						{
							PriceValue = val;
						}
					}

				}
			}

			// Ownership is refreshed on every non-null inventory, even when this sku is missing
			// from the available list.
			this.isOwned = inventory.HasPurchase (sku);
		}

        public bool isOwned { get; private set; }
		public string GetPriceDisplayString ()
		{
			return !string.IsNullOrEmpty (price) ? price : defaultPrice;
		}
		public string CurrenyCode{ get; private set; }
		/// <summary>
		/// Null until a store price parses.
		/// </summary>
		public float? PriceValue { get; private set; }

		/// <summary>
		/// Prefers the parsed numeric price; before any parsed store price, it passes the display
		/// string, here defaultPrice, to getCurrencyString.
		/// </summary>
		public string GetPriceValueStringForLogging ()
		{
			if (PriceValue.HasValue)
				return PriceValue.Value.ToString ();
			
			return WelrinorStringLib.getCurrencyString (GetPriceDisplayString ());

		}

        public override string ToString()
        {
            return string.Format("[ShoppingItem: sku={0}, title={1}, description={2}, icon={3}, defaultPrice={4}, tier={5}, isConsumable={6}, isOwned={7}, CurrenyCode={8}, PriceValue={9}]", sku, title, description, icon, defaultPrice, tier, isConsumable, isOwned, CurrenyCode, PriceValue);
        }

	}
}
