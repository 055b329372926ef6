/*
 * Keeps a static, program-wide list of timed sales and answers queries about it. Each SaleInfo
 * holds a type, an amount, a UTC start and end and, for item discounts, an item id and price tier;
 * IsValid checks the type-specific fields and IsActive adds the time window. Sales enter through
 * Add or AddActive and leave through Remove or ClearExpired, while every query skips sales not
 * active at the moment of the call.
 */
using System;
using System.Collections.Generic;

namespace Welrinor
{

	public class DailySale
	{
		[Serializable]
		public class SaleInfo
		{
			public float sale;
			public Type saleType;
			public DateTime start;
			public DateTime end;
			public ItemDiscountInfo itemDiscountInfo;
	
			public enum Type
			{
				NONE = 0,
				BONUS_MULTIPLIER, //Free Daily Coins 1-5 Times!
				IN_APP_BONUS, // %age of free coins added to purchased amount
				ITEM_DISCOUNT, // Buy This Celeb Selfie for 10 coins!!!	
			}
			
			/// <summary>
			/// Default is a NONE sale starting two hours ago and lasting one hour, so it is already
			/// expired and, being NONE, invalid too.
			/// </summary>
			public SaleInfo():this(0, Type.NONE, DateTime.UtcNow.AddHours(-2), 1, null)
			{
			}
			
			/// <summary>
			/// Zero or negative hours put the end at or before start, so such a sale can never be
			/// active.
			/// </summary>
			public SaleInfo(float sale, Type saleType, DateTime start, int hoursDuration, ItemDiscountInfo itemDiscountInfo = null)
				: this(sale, saleType, start, start.AddHours(hoursDuration), itemDiscountInfo)
			{
			}
			public SaleInfo(float sale, Type saleType, DateTime start, DateTime end, ItemDiscountInfo itemDiscountInfo = null)
			{
				if (saleType == Type.ITEM_DISCOUNT && itemDiscountInfo == null)
				{
					WelrinorLog.Error("Invalid Saleinfo: ITEM_DISCOUNT and itemDiscountInfo.");
				}
				
				this.sale = sale;
				this.saleType = saleType;
				this.start = start;
				this.end = end;
				this.itemDiscountInfo = itemDiscountInfo;
			}
	
			public bool IsActive()
			{
				// Both bounds are strict, so at exactly start or end the sale is inactive; start
				// and end must be UTC values to compare correctly with UtcNow.
				return IsValid() && DateTime.UtcNow > start && DateTime.UtcNow < end;
			}
			
			/// <summary>
			/// NONE is never valid, item discounts need a non-empty item id, and the two coin types
			/// need a positive amount; an item discount's amount is not checked.
			/// </summary>
			public bool IsValid()
			{
				if (saleType == Type.NONE)
				{
					return false;
				}
				
				if ((saleType == Type.ITEM_DISCOUNT) && (itemDiscountInfo == null))
				{
					return false;
				}
				
				if ((saleType == Type.ITEM_DISCOUNT) && (string.IsNullOrEmpty(itemDiscountInfo.itemId)))
				{
					return false;
				}

				if ((saleType == Type.IN_APP_BONUS) && sale <=0)
				{
					return false;
				}
				
				if ((saleType == Type.BONUS_MULTIPLIER) && sale <=0)
				{
					return false;
				}
				
				return true;
			}
			public bool IsExpired()
			{
				return DateTime.UtcNow > end;
			}
	
			public bool IsWaiting()
			{
				return DateTime.UtcNow < start;
			}
	
			/// <summary>
			/// Zero when waiting, expired or invalid; a sale ending 90 minutes from now gives
			/// 1:30:00.
			/// </summary>
			public TimeSpan TimeRemaining()
			{
				if (IsActive())
				{
					return end.Subtract(DateTime.UtcNow);
				}
				
				return TimeSpan.Zero;
			}
			
			/// <summary>
			/// Coin sales share one coin icon, an item discount uses its celebrity's icon, and any
			/// other case logs and returns an empty string.
			/// </summary>
			public string NotificationLargeIcon()
			{
				if (saleType == Type.BONUS_MULTIPLIER || saleType==Type.IN_APP_BONUS)
				{
					return BSLocalNotifications.Instance.GetCoinNotificationLargeIcon();
				}
				else if (saleType == Type.ITEM_DISCOUNT && itemDiscountInfo!=null && !string.IsNullOrEmpty(itemDiscountInfo.itemId) )
				{
					// A celebrity the grid does not know gets no icon, as below.
					CelebrityIconInfo celeb = PopulateCelebIconGrid.Instance.GetFromId(itemDiscountInfo.itemId);
					if (celeb != null)
						return BSLocalNotifications.Instance.GetNotificationLargeIconCeleb(celeb.celebrityId);
					
				}
				WelrinorLog.Info("NotificationLargeIcon: No icon specified: " + ToString());
				return string.Empty;				
			}
			
			public string NotificationTitle()
			{
				if (saleType == Type.BONUS_MULTIPLIER)
				{
					return string.Format("{0}x Bonus Now", sale.ToString());	
				}
				else if (saleType == Type.IN_APP_BONUS)
				{
					return string.Format("{0}% FREE SALE !!!!", sale.ToString());	
				}
				else if (saleType == Type.ITEM_DISCOUNT && itemDiscountInfo!=null && !string.IsNullOrEmpty(itemDiscountInfo.itemId))
				{
					CelebrityIconInfo celeb = PopulateCelebIconGrid.Instance.GetFromId(itemDiscountInfo.itemId);	
					return celeb != null ? celeb.publicName:"Bollywood Selfie";
				}
				WelrinorLog.Error("NotificationTitle: Invalid saletype: " + ToString());
				return "Bollywood Selfie";
			}
			
			public string NotificationMessage()
			{
				// Length runs from start to end, not from now, so the text states the full
				// duration. Hours are truncated: 36.5 reads "36 hours"; from 48 up it switches to
				// whole days, so 50 reads "2 days" while 47 stays "47 hours".
				int hours = (int)(end.Subtract(start).TotalHours);
				string timeSpan = hours.ToString() + (hours==1?" hour":" hours");
				if (hours>=48)
				{
					int days = hours/24;
					timeSpan = days.ToString () + (days==1 ? " day" : " days");;
				}
				
				if (saleType == Type.BONUS_MULTIPLIER)
				{
					return string.Format("{0}x Bonus coins. {1} remaining.", sale.ToString(), timeSpan);	
				}
				else if (saleType == Type.IN_APP_BONUS)
				{
					return  string.Format("{0} percent Extra coins for {1}...", sale.ToString(), timeSpan);	
				}
				else if (saleType == Type.ITEM_DISCOUNT && itemDiscountInfo!=null && !string.IsNullOrEmpty(itemDiscountInfo.itemId))
				{
					CelebrityIconInfo celeb = PopulateCelebIconGrid.Instance.GetFromId(itemDiscountInfo.itemId);	
					return string.Format("{0} is now {1} for {2} !!!!! ", celeb!=null? celeb.publicName:"Bollywood Selfie", itemDiscountInfo.discountedPrice.ToString(), timeSpan);
				}
				
				WelrinorLog.Error("NotificationMessage: Invalid saletype: " + saleType);
				return "You are looking good today, get a selfie !!!!";
			}
			
			#region Overrides
			public override string ToString()
			{
				return string.Format("[SaleInfo] sale:{0}, saleType:{1}, start:{2}, end:{3}, itemDiscountInfo:{4}", sale, saleType, start, end, itemDiscountInfo);
			}
			#endregion

			#region Nested Tyes
			[Serializable]
			public class ItemDiscountInfo
			{
				public string itemId;
				public CelebrityIconInfo.PriceCategory discountedPrice;
				public ItemDiscountInfo():this(string.Empty, CelebrityIconInfo.PriceCategory.NONE)
				{
				}
				
				public ItemDiscountInfo(string id, CelebrityIconInfo.PriceCategory discountedPrice)
				{
					this.itemId = id;
					this.discountedPrice = discountedPrice;
				}
				
				public override string ToString()
				{
					return string.Format("[ItemDiscountInfo] celebrityId: {0}, discountedPrice: {1}", this.itemId, this.discountedPrice);
				}
			}
			#endregion
		}

		/// <summary>
		/// Shared by all callers for the whole run; duplicates are kept, so adding one sale twice
		/// stores it twice.
		/// </summary>
		private static List<SaleInfo> sales = new List<SaleInfo>();

		/// <summary>
		/// Null or a sale not active right now is rejected with false; only a currently active sale
		/// is stored.
		/// </summary>
		public static bool AddActive(SaleInfo sale)
		{
			if (sale == null || !sale.IsActive())
			{
				return false;
			}
			DailySale.Add(sale);
			return true;
		}

		public static void Add(SaleInfo sale)
		{
			WelrinorLog.Info("Added sale: " + sale);
			sales.Add(sale);
		}

		public static void Remove(SaleInfo sale)
		{
			sales.Remove(sale);
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries not yet visited; waiting and invalid
		/// sales stay, and only those whose end has passed go.
		/// </summary>
		public static void ClearExpired()
		{
			for (int i = sales.Count - 1; i >= 0; i--)
			{
				if (sales[i].end < DateTime.UtcNow)
				{
					sales.RemoveAt(i);
				}
			}
		}
		
		public static string PrintActiveSales()
		{
			string salesInfo = string.Empty;
			foreach (SaleInfo sale in sales)
			{
				if (sale.IsActive())
				{
					salesInfo +=  sale.ToString()+" , ";
				}
			}
			return salesInfo;
		}

		/// <summary>
		/// Returns 0 when no active sale of that type exists; since the start value is 0, zero or
		/// negative amounts never win. Active multipliers of 2 and 3 give 3.
		/// </summary>
		public static float GetMaxSaleValue(SaleInfo.Type saleType)
		{
			float maxSale = 0;

			foreach (SaleInfo sale in sales)
			{
				if (sale.IsActive() &&
					sale.saleType == saleType &&
					sale.sale > maxSale)
				{
					maxSale = sale.sale;
				}
			}

			return maxSale;
		}
		
		/// <summary>
		/// Same choice as GetMaxSaleValue but returns the sale itself, or null when none is active;
		/// on equal amounts the earlier one in the list is kept.
		/// </summary>
		public static SaleInfo GetLargestSale(SaleInfo.Type saleType)
		{
			if (sales == null || sales.Count == 0)
			{
				return null;
			}

			SaleInfo largestSale = null;
			foreach (SaleInfo sale in sales)
			{
				if (sale.IsActive() && sale.saleType == saleType)
				{
					if (largestSale == null) 
					{
						largestSale = sale;
					}
					else if (sale.sale > largestSale.sale)
					{
						largestSale = sale;
					}
				}
			}

			return largestSale;
		}
		/// <summary>
		/// Returns the active sales of the given type.
		/// </summary>
		public static IEnumerable<SaleInfo> GetActiveSale(SaleInfo.Type saleType)
		{
			// Runs lazily while the caller enumerates, so adding or removing sales during that
			// loop makes the list throw InvalidOperationException.
			foreach (SaleInfo sale in sales)
			{
				if (sale.saleType == saleType && sale.IsActive())
				{
					yield return sale;
				}
			}
		}
	}

}
