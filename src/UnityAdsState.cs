/*
 * Wraps the Unity Ads SDK in a singleton. Start initializes the SDK on supported platforms and
 * sets its log level from testMode. Two placement zones each get a readiness check and a show
 * method. Both show methods tell AdvManager an ad is showing before Show and that it was dismissed
 * in the result callback. The rewarded path calls the caller's reward only when the ad ran to the
 * end.
 */
using System;
using Welrinor;
using UnityEngine.Advertisements;
using UnityEngine;

public class UnityAdsState : WelrinorSingletonSafe<UnityAdsState> {

    /// <summary>
    /// Zone names used both by the readiness checks and by Show, so the check and the display
    /// always refer to the same placement.
    /// </summary>
    public const string INTERSTITIAL_ZONE = "defaultZone";
    public const string REWARDED_VIDEO_ZONE = "rewardedVideoZone";

    /// <summary>
    /// Also passed to Initialize, and selects DEBUG rather than ERROR SDK logging.
    /// </summary>
    public bool testMode = false;

    // Use this for initialization
    void Start () {
        // On unsupported platforms the SDK is never initialized; both readiness checks then return
        // false because they test isSupported first.
        if (Advertisement.isSupported) {
            if(testMode){
                Advertisement.debugLevel = Advertisement.DebugLevel.DEBUG;
            }else{
                Advertisement.debugLevel = Advertisement.DebugLevel.ERROR;
            }
            Advertisement.allowPrecache = true;
            Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", testMode);
        } else {
            WelrinorLog.Warn ("UnityAds: Platform not supported");
        }
    }

    public bool IsInterstitialReady(){
        return (Advertisement.isSupported && Advertisement.isReady( INTERSTITIAL_ZONE));
    }
    public bool IsRewardedVideoReady(){
        return (Advertisement.isSupported && Advertisement.isReady( REWARDED_VIDEO_ZONE));
    }

    public void ShowInterstitial(){
        if( IsInterstitialReady()){
            Debug.Log ("--showing unity advertisement");

            // ShowingAd must come before Show, because its matching DismissedAd is only called
            // from the result callback.
            AdvManager.Instance.ShowingAd();
            Advertisement.Show( INTERSTITIAL_ZONE, new ShowOptions { 
                pause = false, resultCallback = result =>
                {
                    WelrinorLog.Info("UnityAdsState.ShowAdvertisement: Result: " + result.ToString());
                    
                    // Runs for every result, whether finished, skipped or failed, so each
                    // ShowingAd call gets its DismissedAd.
                    AdvManager.Instance.DismissedAd();
                    
                }
            });

            WelrinorLog.Dbg("UnityAdsState.ShowAdvertisement: Hiding Game: ");
        }else{
            WelrinorLog.Info("["+ Advertisement.isSupported +"] Unity Interstitial is not ready : " + Advertisement.isReady( INTERSTITIAL_ZONE));
        
        }
    }

    /// <summary>
    /// The reward action is optional; when it is null a finished ad is still logged and reported to
    /// analytics.
    /// </summary>
    public void ShowRewardedVideo(Action reward = null){
        if( IsRewardedVideoReady()){
            AdvManager.Instance.ShowingAd();
            
            Advertisement.Show( REWARDED_VIDEO_ZONE, new ShowOptions { 
                pause = false, resultCallback = result =>
                {
                    WelrinorLog.Info("UnityAdsState.ShowAdvertisement: Result: " + result.ToString());
                    
                    AdvManager.Instance.DismissedAd();
                    
                    // Only a finished ad sends the analytics hit and pays out. A skipped ad just
                    // closes, and a failed one also logs a warning.
                    if (result == ShowResult.Finished)
                    {
                        GoogleAnalytics.Client.SendEventHit("Advertisement", "Video", "UnityAds", -1);
                        // Player not be fully rewarded unless the Ad was watched entirely.
                        // Let them have the gift now.
                        if(reward != null){
                            reward();
                        }
                    }
                    else if (result == ShowResult.Failed)
                    {
                        WelrinorLog.Warn(this.name + " Unity Ads failed to display: " + result.ToString());
                    }
                }
            });
            
            WelrinorLog.Dbg("UnityAdsState.ShowAdvertisement: Hiding Game: ");
        }else{
            // When not ready, nothing is shown and no AdvManager call is made; the log records
            // both platform support and zone readiness.
            WelrinorLog.Info("["+ Advertisement.isSupported +"] Unity Rewarded video is not ready: " + Advertisement.isReady( REWARDED_VIDEO_ZONE));

        }
    }

}//class UnityAdsState
