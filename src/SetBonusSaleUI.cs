/*
 * Shows a countdown label for the largest active bonus-multiplier sale. The sale is looked up
 * again when the sale manager reports changes, and the text is rewritten every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Text))]
public class SetBonusSaleUI : MonoBehaviour
{
	Text _text;

	string _format = "{0}x SALE for {1}";

	Welrinor.DailySale.SaleInfo _topSale;

	void Awake()
	{
		_text = GetComponent<Text>();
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

	void HandleActiveSalesUpdated ()
	{
		_topSale = Welrinor.DailySale.GetLargestSale(Welrinor.DailySale.SaleInfo.Type.BONUS_MULTIPLIER);
	}

	// Update is called once per frame
	void Update ()
	{
		if (_topSale != null && _topSale.IsActive())
		{
			// The multiplier is truncated to int, so a 1.5 sale shows as "1x". The remaining time
			// is read again each frame, so the countdown moves.
			_text.text = string.Format(_format, (int)_topSale.sale, WelrinorStringLib.GetTimeString(_topSale.TimeRemaining()));
		}
		else
		{
			_text.text = string.Empty;
		}
		
	}
}
