using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;
using SaleInfo = Welrinor.DailySale.SaleInfo;

namespace Welrinor
{
	/// <summary>
	/// The game's remote config. The text kept under PlayerPrefs "Config" is applied in Awake (so
	/// it also serves offline); Start fetches url, and a good download is applied, kept and
	/// announced with ConfigDownloaded. Values missing from the document take the defaults below.
	/// </summary>
	public class ConfigDownloader : WelrinorSingleton<ConfigDownloader>
	{
		public const string PREFS_KEY = "Config";

		/// <summary>
		/// Address of the config document, set in the scene.
		/// </summary>
		public string url;

		public event Action ConfigDownloaded;

		bool downloading;

		public static class Config
		{
			// Field values are the defaults, the same as Apply gives for missing keys.
			public static string GameUrl = string.Empty;

			public static class Advertisements
			{
				public enum INTERSTITIAL_THRESHOLD
				{
					OPEN,
					CELEBRITY,
					SCREENSHOT,
					LOTTERY
				}

				/// <summary>
				/// Per kind: an interstitial every Nth time; 0 means never. The counts are kept in
				/// PlayerPrefs, so they go on across launches.
				/// </summary>
				public static int[] Thresholds = new int[4];

				public static bool CanShowInterstitial(INTERSTITIAL_THRESHOLD kind)
				{
					int threshold = Thresholds[(int)kind];
					if (threshold <= 0)
						return false;
					string key = "InterstitialCount" + kind;
					int count = PlayerPrefs.GetInt(key, 0) + 1;
					PlayerPrefs.SetInt(key, count < threshold ? count : 0);
					return count >= threshold;
				}
			}

			public static class Setting
			{
				/// <summary>
				/// Percent chance that an install gets Chartboost.
				/// </summary>
				public static float WHITE_CH_IOS = 100;
				public static bool BLOCK_FAKE_PURCHASE_ANDROID = true;
				public static bool ALLOW_UPLOAD = true;
			}

			public static class Bundles
			{
				public static List<BundleManager.BundleInfo> BundlesToLoad = new List<BundleManager.BundleInfo>();
			}

			public static class Sale
			{
				public static SaleInfo REMOTE_SALE;
				public static List<SaleInfo> ITEM_DISCOUNT_SALE = new List<SaleInfo>();
			}

			public static class Notifications
			{
				/// <summary>
				/// Length of a scheduled item sale (SaleManager hands it to SaleInfo as hours).
				/// </summary>
				public static int Duration = 3;
				/// <summary>
				/// Local hours of the day for the item sales; 0 turns that one off.
				/// </summary>
				public static int MorningTime = 9;
				public static int EveningTime = 19;
			}
		}

		void Awake()
		{
			base.Awake();
			if (!Apply(PlayerPrefs.GetString(PREFS_KEY, string.Empty)))
			{
				Apply("{}");
			}
		}

		void Start()
		{
			ForceRefresh();
		}

		/// <summary>
		/// Fetches the config again now, unless a fetch is already running.
		/// </summary>
		public void ForceRefresh()
		{
			if (downloading)
				return;
			if (string.IsNullOrEmpty(url))
			{
				WelrinorLog.Warn("ConfigDownloader: no url, keeping the current config");
				return;
			}
			downloading = true;
			var downloader = WelrinorSingleton<DownloadText>.Instance;
			downloader.TextDownloaded += HandleTextDownloaded;
			downloader.Download(url);
		}

		void HandleTextDownloaded(bool error, string text)
		{
			WelrinorSingleton<DownloadText>.Instance.TextDownloaded -= HandleTextDownloaded;
			downloading = false;
			if (error)
			{
				WelrinorLog.Warn("Config download failed, keeping the current config: " + text);
				return;
			}
			if (!Apply(text))
				return;
			PlayerPrefs.SetString(PREFS_KEY, text);
			PlayerPrefs.Save();
			WelrinorLog.Info("Config downloaded and kept");
			if (ConfigDownloaded != null)
				ConfigDownloaded();
		}

		/// <summary>
		/// False, changing nothing, when the text is not a JSON object.
		/// </summary>
		static bool Apply(string text)
		{
			JSONNode root = null;
			try
			{
				if (text != null && text.TrimStart().StartsWith("{"))
					root = JSON.Parse(text);
			}
			catch (Exception e)
			{
				WelrinorLog.Warn("Config is not valid JSON: " + e.Message);
			}
			if (root == null)
				return false;

			Config.GameUrl = Str(root, "GameUrl", string.Empty);

			JSONNode thresholds = Child(Child(root, "Advertisements"), "INTERSTITIAL_THRESHOLD");
			foreach (Config.Advertisements.INTERSTITIAL_THRESHOLD kind in Enum.GetValues(typeof(Config.Advertisements.INTERSTITIAL_THRESHOLD)))
				Config.Advertisements.Thresholds[(int)kind] = (int)Number(thresholds, kind.ToString(), 0);

			JSONNode setting = Child(root, "Setting");
			Config.Setting.WHITE_CH_IOS = Number(setting, "WHITE_CH_IOS", 100);
			Config.Setting.BLOCK_FAKE_PURCHASE_ANDROID = Bool(setting, "BLOCK_FAKE_PURCHASE_ANDROID", true);
			Config.Setting.ALLOW_UPLOAD = Bool(setting, "ALLOW_UPLOAD", true);

			var bundles = new List<BundleManager.BundleInfo>();
			JSONNode bundleList = Child(Child(root, "Bundles"), "BundlesToLoad");
			for (int i = 0; bundleList != null && i < bundleList.Count; i++)
				bundles.Add(new BundleManager.BundleInfo { Url = Str(bundleList[i], "Url", string.Empty), Version = Str(bundleList[i], "Version", "1") });
			Config.Bundles.BundlesToLoad = bundles;

			JSONNode sale = Child(root, "Sale");
			Config.Sale.REMOTE_SALE = ReadSale(Child(sale, "REMOTE_SALE"));
			var itemSales = new List<SaleInfo>();
			JSONNode itemSaleList = Child(sale, "ITEM_DISCOUNT_SALE");
			for (int i = 0; itemSaleList != null && i < itemSaleList.Count; i++)
				itemSales.Add(ReadSale(itemSaleList[i]));
			itemSales.RemoveAll(s => s == null);
			Config.Sale.ITEM_DISCOUNT_SALE = itemSales;

			JSONNode notifications = Child(root, "Notifications");
			Config.Notifications.Duration = (int)Number(notifications, "Duration", 3);
			Config.Notifications.MorningTime = (int)Number(notifications, "MorningTime", 9);
			Config.Notifications.EveningTime = (int)Number(notifications, "EveningTime", 19);
			return true;
		}

		/// <summary>
		/// A SaleInfo from {"sale", "saleType", "start", "end" (UTC, ISO 8601),
		/// "itemDiscountInfo": {"itemId", "discountedPrice"}}; start defaults to now, end to a day
		/// after start.
		/// </summary>
		static SaleInfo ReadSale(JSONNode node)
		{
			if (node == null)
				return null;
			SaleInfo.ItemDiscountInfo item = null;
			JSONNode discount = Child(node, "itemDiscountInfo");
			if (discount != null)
				item = new SaleInfo.ItemDiscountInfo(Str(discount, "itemId", string.Empty), Enumeration(discount, "discountedPrice", CelebrityIconInfo.PriceCategory.NONE));
			DateTime start = Date(node, "start", DateTime.UtcNow);
			return new SaleInfo(Number(node, "sale", 0), Enumeration(node, "saleType", SaleInfo.Type.NONE), start, Date(node, "end", start.AddDays(1)), item);
		}

		static JSONNode Child(JSONNode node, string key)
		{
			if (node == null)
				return null;
			JSONNode child = node[key];
			return child == null ? null : child;
		}

		static string Str(JSONNode node, string key, string defaultValue)
		{
			JSONNode child = Child(node, key);
			return child == null || string.IsNullOrEmpty(child.Value) ? defaultValue : child.Value;
		}

		static float Number(JSONNode node, string key, float defaultValue)
		{
			float value;
			return float.TryParse(Str(node, key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		static bool Bool(JSONNode node, string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(Str(node, key, null), out value) ? value : defaultValue;
		}

		static E Enumeration<E>(JSONNode node, string key, E defaultValue) where E : struct
		{
			E value;
			return Enum.TryParse(Str(node, key, null), true, out value) ? value : defaultValue;
		}

		static DateTime Date(JSONNode node, string key, DateTime defaultValue)
		{
			DateTime value;
			return DateTime.TryParse(Str(node, key, null), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value) ? value : defaultValue;
		}
	}
}
