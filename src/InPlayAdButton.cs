/*
 * Turns a Chartboost in-play ad into a button, putting the advertised app's icon in the Image and
 * its name in the child Text for the location named by myLocation. Start either uses an ad already
 * cached for that location or requests one and hides the button; the static didCacheInPlay event,
 * subscribed in Awake and removed in OnDestroy, fills and shows the button when that location's ad
 * arrives. A click forwards to the ad, records analytics and clears the reference so further
 * clicks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using ChartboostSDK;

[RequireComponent(typeof(Image), typeof(Button))]
public class InPlayAdButton : MonoBehaviour {
	
	CBInPlay		inPlayAd;
	Image			img;
	Text			text;
	
    /// <summary>
    /// Chartboost location name; events for other locations are ignored by comparing
    /// location.ToString() with it.
    /// </summary>
    public string myLocation;
		
	void Awake() {
		img = GetComponent<Image>();
		text = GetComponentInChildren<Text>();
        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
    }
	void OnDestroy() {
        Chartboost.didCacheInPlay -= didCacheInPlay;
        Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
    }

	void Start() {
        if (Chartboost.hasInPlay(CBLocation.locationFromName(myLocation)))
        {
            Debug.LogWarning(gameObject.name + " I've inplay");
            // Reuses the cache handler so a pre-cached ad takes the same display path.
            didCacheInPlay(CBLocation.locationFromName(myLocation));
        }
        else
        {
            Debug.LogWarning(gameObject.name + " Caching inplay");
            Chartboost.cacheInPlay(CBLocation.locationFromName(myLocation));
            // Hides the button until the requested ad is cached.
            OnDisable();
        }
	}

    /// <summary>
    /// Also called directly to hide the button; since img comes from this GameObject, deactivating
    /// it deactivates the whole button.
    /// </summary>
    void OnDisable()
    {
        if (img != null)
            img.gameObject.SetActive(false);
        if (text != null)
            text.text = string.Empty;
    }

	void didCacheInPlay(CBLocation location) {
        Debug.Log(gameObject.name + " CBINplay: " + location.ToString() + " ,  " + myLocation);
		if(location.ToString() == myLocation) {
            WelrinorLog.Info(string.Format("[{0} CB InPlay Cached at Location: {1}", gameObject.name, location.ToString()));
			inPlayAd = Chartboost.getInPlay(location);
            if (inPlayAd != null)
            {
                if (img != null)
                {
                    img.gameObject.SetActive(true);
                    img.sprite = WelrinorUILib.spriteFromTexture2d(inPlayAd.appIcon);
                }
                if (text != null)
                {
                    text.text = inPlayAd.appName;
                }
                WelrinorLog.Dbg("showing in play ad" + myLocation);
                // The impression is reported to Chartboost and analytics as soon as the button is
                // filled.
                InGameAdShow();
            }
            else
            {
                WelrinorLog.Dbg("No in play ad at: "+ myLocation);
                OnDisable();
            }
		}
	}
    void didFailToLoadInPlay(CBLocation location, CBImpressionError error) {
        if (location.ToString() == myLocation)
        {
            WelrinorLog.Error(string.Format("[{0} CB InPlay Failed to load at Location: {1},  Error: {2} ", gameObject.name, location.ToString(), error.ToString()));
        }
    }
	/// <summary>
	/// Expects inPlayAd to be non-null, as it is when didCacheInPlay calls it.
	/// </summary>
	public void InGameAdShow() {
        inPlayAd.show();
        GoogleAnalytics.Client.SendEventHit(AdvManager.AnalyticsStrings.InPlay, AdvManager.AnalyticsStrings.Show, "Chartboost-"+myLocation,-1);				
    }
    public void InGameAdClicked()
    {
        if (inPlayAd != null)
        {
            inPlayAd.click();
            WelrinorLog.Dbg("clicking in play ad");
            if (WelrinorSingletonSafe<AudioManager>.HasInstance)
            {
                WelrinorSingletonSafe<AudioManager>.Instance.Clicked();
            }
            GoogleAnalytics.Client.SendEventHit(AdvManager.AnalyticsStrings.InPlay, AdvManager.AnalyticsStrings.InPlayClick, "Chartboost-"+myLocation, -1);
            // Cleared so repeat clicks are ignored until another ad is cached.
            inPlayAd = null;
        }
    }
}
