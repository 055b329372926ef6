/*
 * Makes its button start the "remove.ads" purchase through BuyDialog, asking for the store only
 * after more than five app sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Button))]
public class RemoveAd : MonoBehaviour {

	Button button;

	public void RemoveAdButtonClick()
	{
		BuyDialog buyDialog = Welrinor.WelrinorSingleton<BuyDialog>.Instance;
		//Show store if user has launched app more than x times
        bool showStore = Welrinor.WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 5;
        buyDialog.BuyItem("remove.ads", null, showStore);
	}

	void Awake () {
		button = GetComponent<Button> ();
	}

	void OnEnable()
	{ 
		// Added on each enable and removed on disable, so re-enabling does not add a second
		// listener.
		button.onClick.AddListener(RemoveAdButtonClick); 
	}

	void OnDisable()
	{ 
		if (button != null && button.onClick != null)
		button.onClick.RemoveListener(RemoveAdButtonClick); 
	}
}
