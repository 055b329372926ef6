// Stand-in for the iAd plug-in (iAdBannerController, iAdBanner): interstitials load and finish on game time with its callbacks, logged; there is no ad server. Not the real plug-in.
using System;
using System.Collections;
using UnityEngine;

public class iAdBanner
{
}

public class iAdBannerController : MonoBehaviour
{
	// Game seconds until a load is answered and how long a shown interstitial stays; AdsAvailable (host setting) false = no fill.
	const float LoadDelay = 1f, ShowDuration = 3f;
	public static bool AdsAvailable = true;

	public event Action InterstitialAdDidLoadAction, InterstitialAdDidFinishAction;

	static iAdBannerController _instance;
	bool loading, loaded, showing;

	public static bool HasInstance { get { return _instance != null; } }

	public static iAdBannerController instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("iAdBannerController");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<iAdBannerController>();
			}
			return _instance;
		}
	}

	public void LoadInterstitialAd()
	{
		if (loading || loaded || showing)
			return;
		loading = true;
		Debug.Log("[iAd stand-in] LoadInterstitialAd");
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		yield return new WaitForSeconds(LoadDelay);
		loading = false;
		if (!AdsAvailable || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("[iAd stand-in] interstitial failed to load");
			yield break;
		}
		loaded = true;
		Debug.Log("[iAd stand-in] InterstitialAdDidLoadAction");
		InterstitialAdDidLoadAction?.Invoke();
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("[iAd stand-in] ShowInterstitialAd" + (loaded ? "" : ": none loaded"));
		if (!loaded || showing)
			return;
		loaded = false;
		showing = true;
		StartCoroutine(Finish());
	}

	IEnumerator Finish()
	{
		yield return new WaitForSeconds(ShowDuration);
		showing = false;
		Debug.Log("[iAd stand-in] InterstitialAdDidFinishAction");
		InterstitialAdDidFinishAction?.Invoke();
	}
}
