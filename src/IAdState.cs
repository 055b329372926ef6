/*
 * Tracks whether an iAd interstitial is loaded and keeps one preloaded. Start subscribes to the
 * load and finish events and requests the first load. A finished ad clears the flag and starts
 * another load. ShowInterstitial either shows a ready ad or requests a load.
 */
using UnityEngine;
using Welrinor;

public class IAdState : WelrinorSingletonSafe<IAdState> {
    
    bool isInterstitialLoaded = false;

    void Start()
    {
        iAdBannerController.instance.InterstitialAdDidLoadAction += ()=>
        {
            // The flag is set only here, when the controller reports a loaded interstitial.
            isInterstitialLoaded = true;
        };

        iAdBannerController.instance.InterstitialAdDidFinishAction += InterstitialFinished;

        iAdBannerController.instance.LoadInterstitialAd();
        
        
    }

    void InterstitialFinished()
    {
        // The flag is cleared on finish rather than on show, so IsInterstitialReady stays true
        // while an ad is on screen.
        isInterstitialLoaded = false;
        //preloads for next
        iAdBannerController.instance.LoadInterstitialAd();
    }

    public bool IsInterstitialReady()
    {
        return isInterstitialLoaded;
    }

    public void ShowInterstitial()
    {
        if ( !IsInterstitialReady())
        {
            WelrinorLog.Info(" IAd interstitial is not ready yet" );
            if ( iAdBannerController.HasInstance )
                iAdBannerController.instance.LoadInterstitialAd();
            return;
        }
        //available ,just show then
        WelrinorLog.Info(" Showing IAd interstitial" );
        if ( iAdBannerController.HasInstance)
            iAdBannerController.instance.ShowInterstitialAd();

        //preloads for next
        LeanTween.delayedCall( gameObject, 5f, ()=>
        {
            // The delayed call can fire after this component is destroyed; in that case it stops
            // here.
            if ( this == null )
                return;

            if ( iAdBannerController.HasInstance )
                iAdBannerController.instance.LoadInterstitialAd();
        });
        
    }
    
}
