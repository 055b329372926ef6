// Stand-in for the Chartboost SDK (ChartboostSDK.Chartboost): ads load and show on game time with the SDK's callbacks, all logged; there is no ad server. Not the real SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
		// Game seconds until a cache request is answered, and how long a shown ad stays on screen.
		const float CacheDelay = 0.5f, ShowDuration = 3f;
		// Host/test setting: false makes every load fail with NoAdFound (no fill); loads also fail while offline.
		public static bool AdsAvailable = true;
		// The reward reported by didCompleteRewardedVideo.
		const int VideoReward = 10;

		public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didDismissInterstitial, didCloseInterstitial, didClickInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCacheMoreApps, didDisplayMoreApps, didDismissMoreApps, didCloseMoreApps, didClickMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;

		const string Interstitial = "Interstitial", RewardedVideo = "RewardedVideo", MoreApps = "MoreApps", InPlay = "InPlay";
		static Chartboost runner;
		static bool autoCache;
		static string visible;
		static readonly HashSet<string> cached = new HashSet<string>(), loading = new HashSet<string>(), showWhenLoaded = new HashSet<string>();

		public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }
		public static bool isAnyViewVisible() { return Alive() && visible != null; }

		public static void cacheInterstitial(CBLocation location) { Cache(Interstitial, location); }
		public static bool hasInterstitial(CBLocation location) { return Has(Interstitial, location); }
		public static void showInterstitial(CBLocation location) { Show(Interstitial, location); }
		public static void cacheRewardedVideo(CBLocation location) { Cache(RewardedVideo, location); }
		public static bool hasRewardedVideo(CBLocation location) { return Has(RewardedVideo, location); }
		public static void showRewardedVideo(CBLocation location) { Show(RewardedVideo, location); }
		public static void cacheMoreApps(CBLocation location) { Cache(MoreApps, location); }
		public static bool hasMoreApps(CBLocation location) { return Has(MoreApps, location); }
		public static void showMoreApps(CBLocation location) { Show(MoreApps, location); }
		public static void cacheInPlay(CBLocation location) { Cache(InPlay, location); }
		public static bool hasInPlay(CBLocation location) { return Has(InPlay, location); }

		public static CBInPlay getInPlay(CBLocation location)
		{
			return Alive() && cached.Remove(Key(InPlay, location)) ? new CBInPlay(location) : null;
		}

		// The SDK's object: the scene's one while active, else one made on demand (as the SDK does).
		void OnEnable() { if (runner == null) runner = this; }
		void OnDisable() { if (runner == this) Forget(); }
		void OnDestroy() { if (runner == this) Forget(); }

		static void Forget()
		{
			runner = null;
			visible = null;
			cached.Clear();
			loading.Clear();
			showWhenLoaded.Clear();
		}

		static bool Alive()
		{
			if (runner == null)
				Forget();
			return runner != null;
		}

		static Chartboost Runner()
		{
			if (!Alive())
			{
				var go = new GameObject("Chartboost");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Chartboost>();
			}
			return runner;
		}

		static string Key(string kind, CBLocation location) { return kind + ":" + location; }
		static bool Has(string kind, CBLocation location) { return Alive() && cached.Contains(Key(kind, location)); }
		static void Log(string text) { Debug.Log("[Chartboost stand-in] " + text); }

		static T Handlers<T>(string name) where T : Delegate
		{
			return typeof(Chartboost).GetField(name, BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null) as T;
		}

		static void Raise(string name, CBLocation location)
		{
			Log(name + " " + location);
			Handlers<Action<CBLocation>>(name)?.Invoke(location);
		}

		static void Cache(string kind, CBLocation location)
		{
			string key = Key(kind, location);
			Chartboost r = Runner();
			if (cached.Contains(key) || !loading.Add(key))
				return;
			Log("cache" + kind + " " + location);
			r.StartCoroutine(Load(kind, location, key));
		}

		static IEnumerator Load(string kind, CBLocation location, string key)
		{
			// A load here is answered after CacheDelay game seconds with no request made, and it
			// fails only through AdsAvailable or when Unity reports no internet reachability; the
			// SDK fetches ads from its server.
			yield return new WaitForSeconds(CacheDelay);
			loading.Remove(key);
			bool online = Application.internetReachability != NetworkReachability.NotReachable;
			if (!AdsAvailable || !online)
			{
				showWhenLoaded.Remove(key);
				var error = online ? CBImpressionError.NoAdFound : CBImpressionError.InternetUnavailable;
				Log("didFailToLoad" + kind + " " + location + " " + error);
				Handlers<Action<CBLocation, CBImpressionError>>("didFailToLoad" + kind)?.Invoke(location, error);
				yield break;
			}
			cached.Add(key);
			Raise("didCache" + kind, location);
			if (showWhenLoaded.Remove(key))
				Show(kind, location);
		}

		// As the SDK: an ad not cached yet is loaded first and shown when it arrives.
		static void Show(string kind, CBLocation location)
		{
			string key = Key(kind, location);
			Log("show" + kind + " " + location);
			if (!Has(kind, location))
			{
				showWhenLoaded.Add(key);
				Cache(kind, location);
				return;
			}
			if (visible != null)
			{
				Log("not shown: " + visible + " is on screen");
				return;
			}
			var should = Handlers<Func<CBLocation, bool>>("shouldDisplay" + kind);
			if (should != null)
				foreach (Func<CBLocation, bool> f in should.GetInvocationList())
					if (!f(location))
					{
						Log("shouldDisplay" + kind + " said no");
						return;
					}
			cached.Remove(key);
			visible = key;
			Raise("didDisplay" + kind, location);
			// No view is drawn here, and the ad closes by itself after ShowDuration game seconds;
			// with the SDK, the user dismisses the ad.
			runner.StartCoroutine(Close(kind, location, key));
		}

		static IEnumerator Close(string kind, CBLocation location, string key)
		{
			yield return new WaitForSeconds(ShowDuration);
			if (kind == RewardedVideo)
			{
				Log("didCompleteRewardedVideo " + location + " reward " + VideoReward);
				// Every rewarded video shown in this stub completes with the fixed VideoReward,
				// even though the SDK reports completion only for a video watched to its end.
				didCompleteRewardedVideo?.Invoke(location, VideoReward);
			}
			visible = null;
			Raise("didDismiss" + kind, location);
			Raise("didClose" + kind, location);
			if (autoCache)
				Cache(kind, location);
		}
	}
}
