/*
 * On enable, shows the footer if billing is unsupported or any in-app bonus sale exists.
 */
using UnityEngine;
using Welrinor;

public class SetInAppSaleVisibility : MonoBehaviour {
	public GameObject footer;

	void OnEnable() {
		if (footer != null) {
			footer.SetActive(!WelrinorSingleton<AppData>.Instance.IsBillingSupported || 
				DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS) != null);
		}
	}
}
