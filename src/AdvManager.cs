/*
 * Routes requests for interstitial, more-apps and rewarded-video ads either to Chartboost or to
 * the UnityAdsState and IAdState singletons, and hides the game UI while an ad is on screen. A
 * stored flag under the WhiteCh key decides whether the Chartboost path is used; on first run it
 * is drawn from a weighted random value in the downloaded config, and until Start reads it the
 * Chartboost object is active. Other scripts register CanvasGroups through AddCanvasGroup;
 * ShowingAd turns off their interaction and shows a backdrop, and DismissedAd restores them when
 * called, when the app resumes, or after a 30-second timeout. A no-ads purchase suppresses
 * interstitials but not rewarded videos.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Welrinor;
using System.Linq;
using ChartboostSDK;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdvManager : WelrinorSingletonSafe<AdvManager>
{
    /// <summary>
    /// ObscuredPrefs key holding the per-install choice of whether Chartboost is used; its presence
    /// means the choice has already been made.
    /// </summary>
    const string WHITE_CH="WhiteCh";
    /// <summary>
    /// Awake forces this true, then ReadCB replaces it with the stored choice, or false when none
    /// is stored yet.
    /// </summary>
    public bool CBInited = true;
    public GameObject adBackground;
    public RectTransform mainCanvas;
    /// <summary>
    /// Canvas groups made non-interactive while an ad shows; AddCanvasGroup keeps nulls and
    /// duplicates out, and the loops skip entries destroyed since.
    /// </summary>
    List<CanvasGroup> runtimeGameCanvasList = new List<CanvasGroup>();
    /// <summary>
    /// Chartboost host object, kept active only while CBInited is true.
    /// </summary>
    public GameObject	chartboost;
    /// <summary>
    /// Read through IsPremiumUser to skip interstitials.
    /// </summary>
    public ObscuredBool NoAdPurchased {get;set;}
    public bool test;
    /// <summary>
    /// True between ShowingAd and DismissedAd; lets OnApplicationPause restore the UI when the app
    /// resumes with an ad still marked visible.
    /// </summary>
    bool isAdVisible;
    iAdBanner testBanner;

    /// <summary>
    /// Loads any stored choice first; if none exists, subscribes to config downloads and also tries
    /// once at once, so an already loaded config decides immediately.
    /// </summary>
    void InitCB()
    {
        ReadCB();
        if (!ObscuredPrefs.HasKey(WHITE_CH))
        {
            ConfigDownloader.Instance.ConfigDownloaded += HandleConfigDownloaded;
            HandleConfigDownloaded();

        }
    }

    void ReadCB(){
        CBInited = ObscuredPrefs.GetBool(WHITE_CH,false);
        chartboost.SetActive(CBInited);
    }

    /// <summary>
    /// The HasKey guard makes this run its body only once per install; later config events do
    /// nothing. The weight comes from the WHITE_CH_IOS config setting.
    /// </summary>
    void HandleConfigDownloaded()
    {
        if (!ObscuredPrefs.HasKey(WHITE_CH))
        {
            ObscuredPrefs.SetBool(WHITE_CH, WelrinorRandom.getRandomWeightageBool(ConfigDownloader.Config.Setting.WHITE_CH_IOS));
            ReadCB();
        }
    }
    void Awake()
    {
        base.Awake();
        // Chartboost starts enabled until Start reads the stored choice.
        CBInited = true;
        chartboost.SetActive(CBInited);
    }
    void Start()
    {
        InitCB();
    }
    /// <summary>
    /// Ignores null and already registered groups, so registering twice has no effect.
    /// </summary>
    public void AddCanvasGroup(CanvasGroup cg)
    {
        if (cg != null && !runtimeGameCanvasList.Contains(cg))
        {
            runtimeGameCanvasList.Add(cg);
        }
    }

    /// <summary>
    /// Re-enables the group before dropping it, so a group removed while an ad is up does not stay
    /// locked.
    /// </summary>
    public void RemoveCanvasGroup(CanvasGroup cg)
    {
        if (cg != null && runtimeGameCanvasList.Contains(cg))
        {
            cg.interactable = true;
            cg.blocksRaycasts = true;
            runtimeGameCanvasList.Remove(cg);
        }
    }

    /// <summary>
    /// value is false on resume; an ad still marked visible then has its UI restored straight away
    /// instead of waiting for the 30-second timeout.
    /// </summary>
    void OnApplicationPause(bool value)
    {
        if (value == false && isAdVisible == true)
        {
            DismissedAd();
        }
    }

    public void ShowingAd()
    {
        WelrinorLog.Info("Hiding the game");
        isAdVisible = true;
        WelrinorEscape.Instance.Disable();
        foreach (CanvasGroup cg in runtimeGameCanvasList)
        {
            if (cg != null)
            {
                cg.interactable = false;
                cg.blocksRaycasts = false;
            }
        }

        if (adBackground != null)
            adBackground.SetActive(true);
        // Fallback that restores the UI after 30 seconds if DismissedAd is not called sooner.
        Invoke("DismissedAd", 30f);
    }
    
    public void DismissedAd()
    {
        WelrinorLog.Info("Showing the game");
        // Clears the pending timeout from ShowingAd so a stale timer cannot end a later ad early.
        CancelInvoke("DismissedAd");
        isAdVisible = false;
        WelrinorEscape.Instance.Enable();
        foreach (CanvasGroup cg in runtimeGameCanvasList)
        {
            if (cg != null)
            {
                cg.interactable = true;
                cg.blocksRaycasts = true;
            }
        }

        if (adBackground != null)
            adBackground.SetActive(false);
    }

    public bool IsPremiumUser()
    {
        return NoAdPurchased;
    }

    /// <summary>
    /// Delays through LeanTween tied to this gameObject so OnDestroy can cancel it; the this!=null
    /// check skips the call if the object was destroyed first.
    /// </summary>
    public void ShowInterstitial(float delay)
    {
        LeanTween.delayedCall(
            gameObject, delay,
            () =>
            {
                if (this!=null)
                ShowInterstitial();
            }
        );
    }
    /// <summary>
    /// Stops pending Invoke timers, coroutines and LeanTween delayed calls on this object so none
    /// fires after destruction.
    /// </summary>
    void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke();
        StopAllCoroutines();
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// With Chartboost enabled the order is a cached Chartboost interstitial, then a ready Unity
    /// Ads one, then a ready IAdState one; when a fallback is shown, a Chartboost interstitial is
    /// cached for next time. With no ad and a network connection only a NoAd analytics event is
    /// sent, valued 1 on a local-area connection and 0 otherwise. Returns early for premium users
    /// or a destroyed manager.
    /// </summary>
    public void ShowInterstitial()
    {
        WelrinorLog.Info("ShowInterstitial");
        if (IsPremiumUser() || this==null)
            return;
        if (CBInited)
        {
            if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (WelrinorSingletonSafe<UnityAdsState>.HasInstance && WelrinorSingletonSafe<UnityAdsState>.Instance.IsInterstitialReady())
            {
                Chartboost.cacheInterstitial(CBLocation.Default);
                WelrinorSingletonSafe<UnityAdsState>.Instance.ShowInterstitial();
            }
            else if (WelrinorSingletonSafe<IAdState>.HasInstance && WelrinorSingletonSafe<IAdState>.Instance.IsInterstitialReady())
            {
                Chartboost.cacheInterstitial(CBLocation.Default);
                WelrinorSingletonSafe<IAdState>.Instance.ShowInterstitial();
            }
            else if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Chartboost.cacheInterstitial(CBLocation.Default);
                        GoogleAnalytics.Client.SendEventHit(
                                AnalyticsStrings.CATEGORY,
                                AnalyticsStrings.Interstitial,
                                AnalyticsStrings.AdNotAvailable,
                                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? 1 : 0);
            }
        }
        else
        {
            // Without Chartboost, Unity Ads is used when ready; otherwise IAdState is asked to
            // show without a readiness check.
            if (WelrinorSingletonSafe<UnityAdsState>.HasInstance && WelrinorSingletonSafe<UnityAdsState>.Instance.IsInterstitialReady())
            {
                WelrinorSingletonSafe<UnityAdsState>.Instance.ShowInterstitial();
            }
            else if (WelrinorSingletonSafe<IAdState>.HasInstance)
            {
                WelrinorSingletonSafe<IAdState>.Instance.ShowInterstitial();
            }
        }
    }

    /// <summary>
    /// Shows Chartboost's more-apps page when cached; every other case, including Chartboost
    /// disabled, falls back to ShowInterstitial, which does nothing for premium users.
    /// </summary>
    public void ShowMoreApps()
    {
        bool success = false;
        if (CBInited)
        {
            if (Chartboost.hasMoreApps(CBLocation.Default))
            {
                success = true;
                Chartboost.showMoreApps(CBLocation.Default);
            }
            else if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GoogleAnalytics.Client.SendEventHit(
                            AnalyticsStrings.CATEGORY,
                            AnalyticsStrings.MoreApps,
                            AnalyticsStrings.AdNotAvailable,
                            Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? 1 : 0);
            }
        }
        if (!success)
        {
            ShowInterstitial();
        }
    }

    /// <summary>
    /// rewardPlayer is handed to whichever provider plays the video, so that provider decides when
    /// it runs. With Chartboost enabled the order is Chartboost, then Unity Ads (caching a
    /// Chartboost video for next time), then a NoAd analytics event if online; without Chartboost,
    /// Unity Ads is asked directly.
    /// </summary>
    public void ShowRewardedVideo(Action rewardPlayer=null)
    {
        WelrinorLog.Info("--ShowRewardedVideo--:");
        if (CBInited)
        {
            if (Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                WelrinorSingletonSafe<ChartboostState>.Instance.ShowRewardedVideo(rewardPlayer);
            }
            else if (WelrinorSingletonSafe<UnityAdsState>.Instance.IsRewardedVideoReady())
            {
                Chartboost.cacheRewardedVideo(CBLocation.Default);
                WelrinorSingletonSafe<UnityAdsState>.Instance.ShowRewardedVideo(rewardPlayer);
            }
            else if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Chartboost.cacheRewardedVideo(CBLocation.Default);
                GoogleAnalytics.Client.SendEventHit(
                                AnalyticsStrings.CATEGORY,
                                AnalyticsStrings.Video,
                                AnalyticsStrings.AdNotAvailable,
                                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? 1 : 0);
            }
        }
        else
        {
            WelrinorSingletonSafe<UnityAdsState>.Instance.ShowRewardedVideo(rewardPlayer);
        }
    }

    /// <summary>
    /// Test overlay shown only while test is set: prints CBInited and offers buttons that force
    /// each provider's interstitial.
    /// </summary>
    void OnGUI()
    {
        if (test)
        {
            GUI.Label(new Rect(10, 10, 300, 100), CBInited.ToString());
            int w = 150, h = 80, baseX = 100, baseY = 20, padY = 100;
            if (GUI.Button(new Rect(baseX, baseY, w, h), "chartboost inter") && CBInited)
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }
            else if (GUI.Button(new Rect(baseX, baseY + padY, w, h), "Iad interst"))
            {
                Debug.Log("Iad has: " + WelrinorSingletonSafe<IAdState>.Instance.IsInterstitialReady());
                WelrinorSingletonSafe<IAdState>.Instance.ShowInterstitial();
            }
            else if (GUI.Button(new Rect(baseX, baseY + 2 * padY, w, h), "unity inter"))
            {
                WelrinorSingletonSafe<UnityAdsState>.Instance.ShowInterstitial();
            }
        }
    }

    /// <summary>
    /// Category, action and label strings shared by the ad scripts' analytics events.
    /// </summary>
    public class AnalyticsStrings
    {
        public const string CATEGORY = "Advertisement";
        public const string Interstitial = "Interstitial";
        public const string Video = "Video";
        public const string MoreApps = "MoreApps";
        public const string InPlay = "InPlay";
        public const string Chartboost = "Chartboost";
        public const string Upsight = "Upsight";
        public const string UnityAds = "UnityAds";
        public const string AdNotAvailable = "NoAd";
        public const string InstallReceive = "InstallReceive";
        public const string InPlayClick = "InPlayClick";
        public const string MoreAppsOpen = "MoreAppsOpen";
        public const string MoreAppsClick = "MoreAppsClick";
        public const string Click = "Click";
        public const string Show = "Show";
        public const string Completed = "Complete";
        public const string Skipped = "Skipped";
    }
}
