/*
 * Wraps the Chartboost SDK: once AdvManager reports Chartboost as initialized, Start turns SDK
 * logging off, enables auto-caching and requests interstitial, rewarded-video and more-apps ads at
 * the default location. A caller passes ShowRewardedVideo a callback, which is held in one field
 * and run when the SDK raises its rewarded-video completion event. OnEnable attaches the SDK event
 * handlers and OnDisable detaches them. Most handlers are empty; the display and completion
 * handlers send an analytics hit. Start, CacheAd, OnEnable and OnDisable do nothing when CBInited
 * is false, and ShowRewardedVideo then stores its callback but requests nothing.
 */
using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// Chartboost state.
/// </summary>
public class ChartboostState : WelrinorSingletonSafe<ChartboostState>
{
	/// <summary>
	/// The pending reward callback, or null when nothing is waiting. Only one is held, so a second
	/// ShowRewardedVideo call before completion replaces the first callback and the first one never
	/// runs.
	/// </summary>
	private Action toReward = null;

	/// <summary>
	/// Start.
	/// </summary>
	void Start ()
	{
		// Without this check the SDK settings calls below would run before Chartboost is
		// initialized; CacheAd has its own guard.
		if (!WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
		{
			return;
		}

		WelrinorLog.Info("Initializing chartboost");
		// Both settings are applied before CacheAd, so the first cache requests already run with
		// them.
		ChartboostSDK.CBSettings.enableLogging(false);
		ChartboostSDK.Chartboost.setAutoCacheAds(true);

		CacheAd();

	}

	/// <summary>
	/// Caches the ad.
	/// </summary>
	public void CacheAd() 
	{
		if (!WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
		{
			return;
		}
		
		// Premium users get nothing cached. ShowRewardedVideo does not repeat this check.
		if (WelrinorSingletonSafe<AdvManager>.Instance.IsPremiumUser())
		{
			return;
		}
		
		// All three ad types use CBLocation.Default, the same location that ShowRewardedVideo
		// shows from.
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
	}

	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	public void ShowRewardedVideo (Action toReward)
	{
		// The callback is stored before the init check. When Chartboost is not initialized it
		// stays pending until a later completion event or another ShowRewardedVideo call.
		this.toReward = toReward;

		if (!WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
		{
			return;
		}
		ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
	}


	/// <summary>
	/// Runs the stored callback at most once per ShowRewardedVideo call. Clearing the field
	/// afterwards means a repeated completion event grants nothing more. If the callback throws,
	/// the field is not cleared.
	/// </summary>
	private void RewardedVideoCompleted ()
	{
		if (toReward != null)
		{
			toReward();
			toReward = null;
		}
	}



	#region Events

	void OnEnable()
	{
		// OnDisable applies the same guard, so the subscriptions and removals stay paired as long
		// as CBInited does not change between enable and disable.
		if (!WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
		{
			return;
		}
		
		// Subscribe to interstitial events
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		// Subscribe to rewarded video events
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		// Subscribe to more apps events
		ChartboostSDK.Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps += didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps += didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps += didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps += didDisplayMoreApps;
	}
	
	void OnDisable()
	{
		if (!WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
		{
			return;
		}
		
		// Remove interstitial listeners
		ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		// Remove rewarded video listeners
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		// Remove more apps listeners
		ChartboostSDK.Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps -= didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps -= didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps -= didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps -= didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
	}


	/// <summary>
	/// Empty handlers ignore their events. The should-display handlers return true, so every ad is
	/// allowed to show.
	/// </summary>
	void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) { }

	void didDismissInterstitial(ChartboostSDK.CBLocation location) { }
	
	void didCloseInterstitial(ChartboostSDK.CBLocation location) { }
	
	void didClickInterstitial(ChartboostSDK.CBLocation location) { }
	
	void didCacheInterstitial(ChartboostSDK.CBLocation location) { }
	
	bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location) { return true; }
	
	void didDisplayInterstitial(ChartboostSDK.CBLocation location) 
	{
		// Sends one analytics hit per displayed interstitial. The more-apps and video handlers
		// send the same hit with a different action.
		GoogleAnalytics.Client.SendEventHit("Advertisement", "Interstitial", "Chartboost", -1);
	}
	



	void didFailToLoadMoreApps(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) { }
	
	void didDismissMoreApps(ChartboostSDK.CBLocation location) { }
	
	void didCloseMoreApps(ChartboostSDK.CBLocation location) { }
	
	void didClickMoreApps(ChartboostSDK.CBLocation location) { }
	
	void didCacheMoreApps(ChartboostSDK.CBLocation location) { }
	
	bool shouldDisplayMoreApps(ChartboostSDK.CBLocation location) { return true; }
	
	void didDisplayMoreApps(ChartboostSDK.CBLocation location) 
	{
		GoogleAnalytics.Client.SendEventHit("Advertisement", "MoreApps", "Chartboost", -1);
	}
	

	
	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) { }
	
	void didDismissRewardedVideo(ChartboostSDK.CBLocation location) { }
	
	void didCloseRewardedVideo(ChartboostSDK.CBLocation location) { }
	
	void didClickRewardedVideo(ChartboostSDK.CBLocation location) { }
	
	void didCacheRewardedVideo(ChartboostSDK.CBLocation location) { }
	
	bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location) { return true; }
	
	/// <summary>
	/// The reward amount passed in by the SDK is ignored, so what the player gets is decided by the
	/// caller's callback. The analytics hit is sent first, so it is logged even when no callback is
	/// pending.
	/// </summary>
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward) 
	{
		GoogleAnalytics.Client.SendEventHit("Advertisement", "Video", "Chartboost", -1);
		RewardedVideoCompleted();
	}

	void didDisplayRewardedVideo(ChartboostSDK.CBLocation location) { }

	#endregion
}
