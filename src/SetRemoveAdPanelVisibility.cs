using UnityEngine;
using Welrinor;

public class SetRemoveAdPanelVisibility : MonoBehaviour 
{

	// Update is called once per frame
	void Update ()
	{
		// Update stops once the object is inactive, so after hiding, only other code can show the
		// panel again.
		gameObject.SetActive(!WelrinorSingletonSafe<AdvManager>.Instance.NoAdPurchased);
	}
}
