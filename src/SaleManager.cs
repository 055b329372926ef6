/*
 * Builds and saves timed sales for a scene-level singleton, passing each one to
 * DailySale.AddActive. Start fills a pool of bronze and silver celebrity ids, creates short sales
 * that begin now, applies sales from the downloaded config, and restores sales saved under one
 * ObscuredPrefs key. Twenty seconds later, if notifications are on, it cancels all local
 * notifications, schedules new future sales with their notifications, and saves those plus the
 * restored sales under the same key, so the next Start restores them. GetBonusSaleValue and
 * GetIAPSaleValue turn the highest active sale of each type into an extra amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welrinor;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SaleInfo = Welrinor.DailySale.SaleInfo;
using System.Text;

public class SaleManager : WelrinorSingletonScene<SaleManager>
{
	/// <summary>
	/// Listeners get no arguments; Start and HandleConfigDownloaded raise it after adding sales.
	/// </summary>
	public delegate void ActiveSalesUpdatedDelegate();

	/// <summary>
	/// Seconds passed to Invoke before ScheduleFutureNotifications runs.
	/// </summary>
	private const float SCHEDULE_FUTURE_NOTIFICATIONS_DELAY = 20f;

	/// <summary>
	/// Restored sales that DailySale.AddActive accepted; they are written back with each new save.
	/// </summary>
	private List<SaleInfo> localActiveSales = new List<SaleInfo>();

	/// <summary>
	/// Ids not handed out yet whose actual price is bronze or silver; GetRandomSaleCelebId draws
	/// from this pool.
	/// </summary>
	private List<string> probableSaleItems = new List<string>();

	/// <summary>
	/// Ids handed out this session; the list only grows, and RefreshProbableSaleItems skips these
	/// ids when it refills the pool.
	/// </summary>
	private List<string> alreadyOnSaleItems = new List<string>();

	public event ActiveSalesUpdatedDelegate ActiveSalesUpdated;

	private void Awake()
	{
		base.Awake();
		// Subscribing in Awake means a download that finishes before Start still reaches
		// HandleConfigDownloaded; OnDestroy removes the handler.
		WelrinorSingleton<ConfigDownloader>.Instance.ConfigDownloaded += HandleConfigDownloaded;
	}

	// Use this for initialization
	void Start()
	{
		// The pool must be filled before CreateNowSales draws ids from it.
		RefreshProbableSaleItems();
		CreateNowSales();
		// The direct call applies the config already loaded even if no download event has fired
		// yet.
		HandleConfigDownloaded();
		string str = ObscuredPrefs.GetString(PlayerPrefsKey.SALE_KEY, string.Empty);
		if (!string.IsNullOrEmpty(str))
		{
			// The stored value is the XML of a SaleInfo array written by
			// ScheduleFutureNotifications.
			List<SaleInfo> localSales = new List<SaleInfo>(WelrinorXmlSerializer.Deserialize<SaleInfo[]>(str));
			// Only sales that DailySale.AddActive returns true for are kept, so rejected ones drop
			// out of the next save.
			localActiveSales.Clear();
			foreach (SaleInfo localS in localSales)
			{
				if (DailySale.AddActive(localS))
				{
					localActiveSales.Add(localS);
				}
			}
			if (ActiveSalesUpdated != null)
			{
				ActiveSalesUpdated();
			}
		}
		
		if (WelrinorSingleton<Setting>.Instance.userSetting.notificationOn)
		{
			WelrinorSingleton<BSLocalNotifications>.Instance.CheckOpenNotificationId();
			Invoke("ScheduleFutureNotifications", SCHEDULE_FUTURE_NOTIFICATIONS_DELAY);
		}
		else
		{
			UM_NotificationController.instance.CancelAllLocalNotifications();
		}
	}

	void CreateNowSales()
	{
		// Every item discount created here runs from now for this many minutes.
		int minutes = 15;

		String silverCelebId = GetRandomSaleCelebId();
		if (!string.IsNullOrEmpty(silverCelebId))
		{
			DailySale.AddActive(new SaleInfo(0,
			                                     SaleInfo.Type.ITEM_DISCOUNT,
			                                     DateTime.UtcNow,
			                                     DateTime.UtcNow.AddMinutes(minutes),
			                                     new SaleInfo.ItemDiscountInfo(silverCelebId, CelebrityIconInfo.PriceCategory.FREE)));
		}
		else
		{
			WelrinorLog.Info("Icon is null or empty in CreateNowSales.");
		}

		// A second item discount is added only when a random check weighted 60 passes; an empty id
		// only logs.
		if (WelrinorRandom.getRandomWeightageBool(60f))
		{
			silverCelebId = GetRandomSaleCelebId();
			if (!string.IsNullOrEmpty(silverCelebId))
			{
				DailySale.AddActive(new SaleInfo(0,
			                                   SaleInfo.Type.ITEM_DISCOUNT,
			                                   DateTime.UtcNow,
			                                   DateTime.UtcNow.AddMinutes(minutes),
			                                   new SaleInfo.ItemDiscountInfo(silverCelebId, CelebrityIconInfo.PriceCategory.FREE)));
			}
			else
			{
				WelrinorLog.Info("Icon is null or empty in CreateNowSales.");
			}
		}

		bool showAllSales = false;

		if (WelrinorRandom.getRandomWeightageBool(25f) || showAllSales)
		{
			// 2 appears three times among four entries, so it is the likelier multiplier. Starting
			// one minute back means the window is already open when the sale is added.
			DailySale.AddActive(new SaleInfo(WelrinorRandom.pickRandom<float>(2f,2f,2f,3f),
			                                   SaleInfo.Type.BONUS_MULTIPLIER,
			                                   DateTime.UtcNow.AddMinutes(-1),
			                                   DateTime.UtcNow.AddMinutes(15)));
		}

		if (WelrinorRandom.getRandomWeightageBool(60f) || showAllSales)
		{
			// The value is drawn from 5, 5, 10 and 20, and GetIAPSaleValue later reads it as a
			// percentage; this window lasts 20 minutes.
			DailySale.AddActive(new SaleInfo(WelrinorRandom.pickRandom<float>(5f,5f,10f,20f),
			                                   SaleInfo.Type.IN_APP_BONUS,
			                                   DateTime.UtcNow.AddMinutes(-1),
			                                   DateTime.UtcNow.AddMinutes(20)));
		}
	}

	void ScheduleFutureNotifications()
	{
		// Every pending notification is cancelled first, so only the ones scheduled below remain.
		UM_NotificationController.instance.CancelAllLocalNotifications();
		if (!WelrinorSingleton<Setting>.Instance.userSetting.notificationOn)
		{
			return;
		}
		List<SaleInfo> allSales = new List<SaleInfo>();
		allSales.AddRange(ScheduleItemDiscountSales());
		allSales.AddRange(ScheduleFutureSalesAndNotifications());
		allSales.AddRange(localActiveSales);
		// Overwrites the saved list; Start restores it on the next launch.
		ObscuredPrefs.SetString(PlayerPrefsKey.SALE_KEY, WelrinorXmlSerializer.Serialize(allSales.ToArray()));
	}

	void OnDestroy()
	{
		base.OnDestroy();
		// Checks HasInstance so teardown does not call Instance when no downloader exists.
		if (WelrinorSingleton<ConfigDownloader>.HasInstance)
		{
			WelrinorSingleton<ConfigDownloader>.Instance.ConfigDownloaded -= HandleConfigDownloaded;
		}
	}

	void RefreshProbableSaleItems()
	{
		probableSaleItems = new List<string>();
		// Needs PopulateCelebIconGrid in the scene. Null icons, ids already handed out and icons
		// not priced bronze or silver are skipped.
		foreach (CelebrityIcon icon in WelrinorSingletonScene<PopulateCelebIconGrid>.Instance.celebrityIconDict.Values)
		{
			if (icon != null)
			{
				if(!alreadyOnSaleItems.Contains(icon.celebrityIconInfo.id))
				{
					if ((icon.ActualPrice == CelebrityIconInfo.PriceCategory.SILVER) ||
					    (icon.ActualPrice == CelebrityIconInfo.PriceCategory.BRONZE))
					{
						probableSaleItems.Add(icon.celebrityIconInfo.id);
					}
				}
			}
		}
	}
	
	string GetRandomSaleCelebId()
	{
		// An empty pool is refilled, but this call still returns an empty string. The caller gets
		// no item this time, and the next call draws from the refilled pool.
		if (probableSaleItems.Count > 0)
		{
			string chosenId = WelrinorRandom.pickRandom<string>(probableSaleItems);
			// A duplicate is only logged; the id is still returned and recorded.
			if(alreadyOnSaleItems.Contains(chosenId))
			{
				WelrinorLog.Error("Duplicated sale: " + chosenId);
			}
			alreadyOnSaleItems.Add(chosenId);
			probableSaleItems.Remove(chosenId);
			return chosenId;
		}
		else
		{
			RefreshProbableSaleItems();
			return string.Empty;
		}
	}
	
	IEnumerable<SaleInfo> ScheduleItemDiscountSales()
	{
		int durationMinutes = ConfigDownloader.Config.Notifications.Duration;
		List<SaleInfo> schedulees = new List<SaleInfo>();
		if (ConfigDownloader.Config.Notifications.MorningTime > 0)
		{
			WelrinorLog.Dbg("morning = " + ConfigDownloader.Config.Notifications.MorningTime);
			// Example: MorningTime 9 at local hour 14 gives 9 - 14 = -5, which wraps to 19, so the
			// sales start 19, 43 and 67 hours from now. An equal hour gives 24, never 0.
			var hoursTill = ConfigDownloader.Config.Notifications.MorningTime - DateTime.Now.Hour;
			if (hoursTill <= 0)
				hoursTill += 24;
			
			// Each of the three sales draws its own id, so the pool shrinks by up to three.
			schedulees.AddRange(new[]
            {
				new SaleInfo(0,                  
                SaleInfo.Type.ITEM_DISCOUNT,
                DateTime.UtcNow.AddHours(hoursTill),
                durationMinutes,
				new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE)),
				
				new SaleInfo(0,                  
                SaleInfo.Type.ITEM_DISCOUNT,
                DateTime.UtcNow.AddHours(24 + hoursTill),
                durationMinutes,
				new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE)),

				new SaleInfo(0,                  
                SaleInfo.Type.ITEM_DISCOUNT,
                DateTime.UtcNow.AddHours(48 + hoursTill),
                durationMinutes,
				new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE))
            });
		}
		
		if (ConfigDownloader.Config.Notifications.EveningTime > 0)
		{
			// Same wrap as the morning slot, based on EveningTime.
			var hoursTill = ConfigDownloader.Config.Notifications.EveningTime - DateTime.Now.Hour;
			if (hoursTill <= 0)
				hoursTill += 24;
			schedulees.AddRange(new[]
            {
					new SaleInfo(0,
					SaleInfo.Type.ITEM_DISCOUNT,
					DateTime.UtcNow.AddHours(hoursTill),
					durationMinutes,
					new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE)),
					
					new SaleInfo(0,
					SaleInfo.Type.ITEM_DISCOUNT,
					DateTime.UtcNow.AddHours(24 + hoursTill),
					durationMinutes,
					new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE)),

					new SaleInfo(0,
					SaleInfo.Type.ITEM_DISCOUNT,
					DateTime.UtcNow.AddHours(48 + hoursTill),
					durationMinutes,
					new SaleInfo.ItemDiscountInfo(GetRandomSaleCelebId(), CelebrityIconInfo.PriceCategory.FREE))
            });
		}
		
		// Walking backwards keeps RemoveAt from shifting entries not yet visited. Invalid sales
		// are neither scheduled nor returned.
		for (int i = schedulees.Count - 1; i >= 0; i--)
		{
			var sale = schedulees[i];
			if (sale.IsValid())
			{
				WelrinorSingleton<BSLocalNotifications>.Instance.Schedule(sale);
			}
			else
			{
				schedulees.RemoveAt(i);
			}
		}
		
		return schedulees;
	}
	
	IEnumerable<SaleInfo> ScheduleFutureSalesAndNotifications()
	{
		float probability = 35f;

		var durationHr = 24;
		// The five candidates start 1, 2, 3, 7 and 30 days from now, with duration values 24, 24,
		// 24, 48 and 120.
		var dailyItemSaleSchedulees = new[]
        {
			new SaleInfo(WelrinorRandom.pickRandom<float>(2f, 3f),
                SaleInfo.Type.BONUS_MULTIPLIER,
                DateTime.UtcNow.AddDays(1),
                durationHr),

			new SaleInfo(WelrinorRandom.pickRandom<float>(20f, 30f),
                SaleInfo.Type.IN_APP_BONUS,
                DateTime.UtcNow.AddDays(2),
                durationHr),
		    
			new SaleInfo(WelrinorRandom.pickRandom<float>(4f, 5f),
                SaleInfo.Type.BONUS_MULTIPLIER,
                DateTime.UtcNow.AddDays(3),
                durationHr),
		    
			new SaleInfo(WelrinorRandom.pickRandom<float>(5f, 7f),
                SaleInfo.Type.BONUS_MULTIPLIER,
                DateTime.UtcNow.AddDays(7),
                2 * durationHr),

			new SaleInfo(WelrinorRandom.pickRandom<float>(100f, 200f),
                SaleInfo.Type.IN_APP_BONUS,
                DateTime.UtcNow.AddDays(30),
                5 * durationHr),
		};
		
		var schedulees = new List<SaleInfo>();
		for (int i = 0; i < dailyItemSaleSchedulees.Length; i++)
		{
			// Offset in seconds from now to the candidate's start, about 86400 for the one-day
			// candidate.
			var saleTimeFromNowInSecs = (int) ((TimeSpan) dailyItemSaleSchedulees[i].start.Subtract(DateTime.UtcNow)).TotalSeconds;
			// A kept candidate is returned for saving and scheduled as a sale. A skipped one still
			// gets the Schedule(int) call at its start offset.
			if (WelrinorRandom.getRandomWeightageBool(probability))
			{
				schedulees.Add(dailyItemSaleSchedulees[i]);
				WelrinorSingleton<BSLocalNotifications>.Instance.Schedule(dailyItemSaleSchedulees[i]);
			}
			else
			{
				WelrinorSingleton<BSLocalNotifications>.Instance.Schedule(saleTimeFromNowInSecs);
			}
		}
		return schedulees;
	}
	
	void HandleConfigDownloaded()
	{
		WelrinorLog.Dbg("---SaleManager: New config downloaded....");
		// The single remote sale and the item discount list are each optional; null means none is
		// configured.
		if (ConfigDownloader.Config.Sale.REMOTE_SALE != null)
		{
			DailySale.AddActive(ConfigDownloader.Config.Sale.REMOTE_SALE);
		}
		
		if (ConfigDownloader.Config.Sale.ITEM_DISCOUNT_SALE != null)
		{
			foreach (var remoteSale in ConfigDownloader.Config.Sale.ITEM_DISCOUNT_SALE)
			{
				DailySale.AddActive(remoteSale);
			}
		}

		if (ActiveSalesUpdated != null)
		{
			WelrinorLog.Info("ActiveSalesUpdated::");
			ActiveSalesUpdated();
		}
	}
	
	/// <summary>
	/// Returns only the extra amount: the top multiplier minus one, times origValue, rounded up.
	/// For example, 3 and 10 give 20; a top value of 1 or less gives 0.
	/// </summary>
	public int GetBonusSaleValue(int origValue)
	{
		var maxSaleBonusValue = DailySale.GetMaxSaleValue(SaleInfo.Type.BONUS_MULTIPLIER);
		if (maxSaleBonusValue <= 1)
		{
			return 0;
		}
		else
		{
			var saleAmount = (maxSaleBonusValue - 1) * (float)origValue;
			return (int)Math.Ceiling((double)saleAmount);
		}
	}

	/// <summary>
	/// Treats the top IN_APP_BONUS value as a percent of origValue, rounded up. For example, 20 and
	/// 150 give 30, while 5 and 25 give 1.25, rounded up to 2; a top value of 0 or less gives 0.
	/// </summary>
	public int GetIAPSaleValue(int origValue)
	{
		var maxSaleBonusValue = DailySale.GetMaxSaleValue(SaleInfo.Type.IN_APP_BONUS);
		if (maxSaleBonusValue <= 0)
		{
			return 0;
		}
		else
		{
			var saleAmount = ((float)maxSaleBonusValue/100) * (float)origValue;
			return (int)Math.Ceiling((double)saleAmount);
		}
	}

	private class PlayerPrefsKey
	{
		public const string SALE_KEY = "SALE_TIME";
	}
}
