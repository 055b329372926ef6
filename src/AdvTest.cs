/*
 * Test hooks that show an interstitial ad, either directly through Chartboost or through the ad
 * manager; Upsight does nothing.
 */
using UnityEngine;
using Welrinor;
using ChartboostSDK;

public class AdvTest : MonoBehaviour {
	public void Upsight() {
	}
	
	public void CBShow () {
		Chartboost.showInterstitial(CBLocation.Default);
	}

	public void Show () {
		Welrinor.WelrinorSingletonSafe<AdvManager>.Instance.ShowInterstitial ();
	}
}
