/*
 * Button that opens the Chartboost more-apps page through AdvManager.ShowMoreApps and destroys
 * itself once the player is premium, checked each time it is enabled.
 */
using UnityEngine;
using ChartboostSDK;
using Welrinor;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MoreAppsAdButton : WelrinorButtonInteractable {

	void HandlePurchaseUpdated ()
	{
		if (WelrinorSingletonSafe<AdvManager>.Instance.IsPremiumUser())
		{
			Destroy(gameObject);
		}
	}
    public Text badgeCountText;
   
    void OnEnable()
    {
        base.OnEnable();
        HandlePurchaseUpdated();

        if (badgeCountText != null)
        {
            // Refreshes the badge with a value from WelrinorRandom.pickRandom on every enable.
            badgeCountText.text = WelrinorRandom.pickRandom(3, 5, 2, 6).ToString();
        }
    }

	/// <summary>
	/// True only when Chartboost is enabled and a more-apps page is cached.
	/// </summary>
	public bool HasAd()
	{
		return WelrinorSingletonSafe<AdvManager>.Instance.CBInited && Chartboost.hasMoreApps(CBLocation.Default);
	}

	protected override void OnClick ()
	{
        if (WelrinorSingletonSafe<AudioManager>.HasInstance)
        {
            WelrinorSingletonSafe<AudioManager>.Instance.Clicked();
        }
		WelrinorSingletonSafe<AdvManager>.Instance.ShowMoreApps();
	}
}
