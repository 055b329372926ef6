/*
 * Shows this grid only while its price tab is selected, listening to CelebrityManager's
 * HeaderTabChanged from Awake until destruction.
 */
using UnityEngine;
using Welrinor;

public class CelebrityGridParent : MonoBehaviour
{
	public CelebrityIconInfo.PriceCategory gridPrice;

	/// <summary>
	/// Deactivating does not unsubscribe, so a hidden grid reappears when its tab is chosen again.
	/// </summary>
	void HandleHeaderTabChanged (CelebrityIconInfo.PriceCategory selectedTab)
	{
		gameObject.SetActive(gridPrice == selectedTab);
	}
	// Use this for initialization
	void Awake ()
	{
		WelrinorSingletonSafe<CelebrityManager>.Instance.HeaderTabChanged += HandleHeaderTabChanged;
	}

	void OnDestroy() {
		if(WelrinorSingletonSafe<CelebrityManager>.HasInstance) {
			WelrinorSingletonSafe<CelebrityManager>.Instance.HeaderTabChanged -= HandleHeaderTabChanged;
		}
	}
}
