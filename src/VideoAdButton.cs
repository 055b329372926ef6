/*
 * Offers coins for watching a rewarded video: on enable it picks the offered amount from the coins
 * array and shows it, and on click it asks AdvManager to play a rewarded video with RewardPlayer
 * as the callback. RewardPlayer credits the offered coins through GlobalCoinsUI and then fires the
 * reward event. A test overlay can force a specific provider's video.
 */
using UnityEngine;
using ChartboostSDK;
using Welrinor;

using UnityEngine.UI;

using UnityEngine.Events;
[RequireComponent(typeof(Button))]
public class VideoAdButton : WelrinorButtonInteractable {
    public Text coinsText;
    public int[] coins = null;
    public UnityEvent reward;

    /// <summary>
    /// Set on each OnEnable; keeps its previous value, 0 at first, when coins is null or empty.
    /// </summary>
    int offeredCoins;
    void RewardPlayer() {
        // Credits the amount offered when the button was last enabled, not one drawn at reward
        // time.
        WelrinorSingletonScene<GlobalCoinsUI>.Instance.AddCoinsDefault(offeredCoins, 0, 0.5f);
        if (reward != null)
            reward.Invoke();
    }
    void OnEnable()
    {
        base.OnEnable();
        if ((coins != null) && (coins.Length > 0))
        {
            offeredCoins = WelrinorRandom.pickRandom(coins);
        }
        if (coinsText != null)
        {
            coinsText.text = offeredCoins.ToString();
        }
    }
	protected override void OnClick ()
    {
        WelrinorLog.Dbg("ShowRewardedVideo clicked");
        if (WelrinorSingletonSafe<AudioManager>.HasInstance)
        {
            WelrinorSingletonSafe<AudioManager>.Instance.Clicked();
        }
        if (WelrinorSingletonSafe<AdvManager>.HasInstance)
        {
            WelrinorSingletonSafe<AdvManager>.Instance.ShowRewardedVideo(RewardPlayer);
        }
        if (WelrinorSingletonSafe<LocalAnalytics>.HasInstance)
        {
            // Counted on every click, whether or not a video ends up shown.
            WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.VIDEO_AD_VIEWED).Increment();
        }
	}
	//GUI FOR TESTING ADS
    void OnGUI()
    {
        // Drawn only on mobile builds while AdvManager's test flag is set.
        if (WelrinorSingletonSafe<AdvManager>.HasInstance && WelrinorSingletonSafe<AdvManager>.Instance.test && Application.isMobilePlatform)
        {
            int w = 200, h = 100, baseX = 500, baseY = 20, padY = 150;
            if (GUI.Button(new Rect(baseX, baseY, w, h), "chartboost video") && WelrinorSingletonSafe<AdvManager>.Instance.CBInited)
            {
                Chartboost.showRewardedVideo(CBLocation.Default);
            }
            else if (GUI.Button(new Rect(baseX, baseY + padY, w, h), "unity video"))
            {
                WelrinorSingletonSafe<UnityAdsState>.Instance.ShowRewardedVideo(null);
            }
        }
    }
}
