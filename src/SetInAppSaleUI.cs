/*
 * Shows a countdown for the largest in-app bonus sale, or a prompt to enable in-app purchase when
 * billing is unsupported. The sale is looked up again on start, on enable and on sale-manager
 * updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Text))]
public class SetInAppSaleUI : MonoBehaviour
{
	const string format = "+{0}% SALE ending in {1}"; 
	Text text;
	DailySale.SaleInfo topSale;

	/// <summary>
	/// Returns an empty string unless the sale is non-null and active; BonusPanelUI relies on that
	/// empty result to skip its sale dialog.
	/// </summary>
	public static string GetInAppSaleMessage(DailySale.SaleInfo sale)
	{
		if (sale != null && sale.IsActive())
		{
			return string.Format(format, (int)sale.sale, WelrinorStringLib.GetTimeString(sale.TimeRemaining()));
		}

		return string.Empty;
	}

	void Awake()
	{
		text = GetComponent<Text>();
	}

	void Start()
	{
		HandleActiveSalesUpdated();
	}

	void OnEnable()
	{
		WelrinorSingletonScene<SaleManager>.Instance.ActiveSalesUpdated += HandleActiveSalesUpdated;
		HandleActiveSalesUpdated();
	}

	void OnDisable()
	{
		if (WelrinorSingletonScene<SaleManager>.HasInstance)
		{
			WelrinorSingletonScene<SaleManager>.Instance.ActiveSalesUpdated -= HandleActiveSalesUpdated;
		}
	}

	void HandleActiveSalesUpdated()
	{
		topSale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
	}

	void Update()
	{
		if (!WelrinorSingleton<AppData>.Instance.IsBillingSupported)
		{
			text.text = "Please enable In-App Purchase";
			return;
		}

		text.text = GetInAppSaleMessage(topSale);
	}
}
