/*
 * Drives the bonus panel. On enable it shows help that matches whether a lottery is available. Its
 * two buttons either grant the start coin bonus or start a play-time lottery round, and open
 * purchase dialogs when that bonus is not yet available. While the win panel is active and the
 * bonus is available, either button only plays the click sound. On disable it can offer a one-time
 * in-app sale dialog whose button triggers the global coins button.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class BonusPanelUI : MonoBehaviour {
	/// <summary>
	/// Coin amounts passed to the win panel: 5 for a miss of the play-time lottery and 50 for a
	/// hit.
	/// </summary>
	const int missBonus = 5;
	const int winPlayBonus = 50;
	public WinPanelUI winPanelUI;
	public Transform welcomeBonusSpawner;

	CanvasGroup bonusPanelGroup;

	/// <summary>
	/// Set before the sale dialog is offered, so each instance of this component offers it at most
	/// once.
	/// </summary>
	bool iapSalePopupShown = false;

	void Awake()
	{
		bonusPanelGroup = GetComponent<CanvasGroup>();
	}

    void OnEnable()
    {
		if (WelrinorSingleton<DeewanaLotteryManager>.Instance.DeewanaLottery > 0)
		{
			WelrinorSingletonScene<HelpPanelUI>.Instance.BonusPlaneHelp();
		}
		else
		{
			WelrinorSingletonScene<HelpPanelUI>.Instance.BonusPlaneHelpNotReady();
		}
    }
	
	void OnDisable()
	{
		// Needs a live analytics instance, more than 30 seconds of session play and more than 6
		// levels played.
		if (!iapSalePopupShown && WelrinorSingletonSafe<LocalAnalytics>.HasInstance && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds() > 30 &&
		    WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed() > 6)
		{
			iapSalePopupShown = true;
			ShowIAPSalePopup();
		}
	}

	public void AddWelcomeBonus()
	{
		WelrinorSingletonSafe<AudioManager>.Instance.Clicked();

		if (!winPanelUI.gameObject.activeInHierarchy && CoinEventsManager.CheckVisibility(CoinEventsManager.BonusEvents.StartBonus))
		{
			// The amount is read from the event table, indexed by the enum's int value, before the
			// event is recorded, and is only used to size the coin animation.
			int welcomeBonus = (int)CoinEventsManager.BonusEventInfo[(int)CoinEventsManager.BonusEvents.StartBonus].numCoins;

			WelrinorSingleton<CoinManager>.Instance.AddBonusEvent(CoinEventsManager.BonusEvents.StartBonus, false);
			
			if (WelrinorSingletonScene<GlobalCoinsUI>.HasInstance)
			{
				WelrinorSingletonScene<GlobalCoinsUI>.Instance
					.AddCoins(welcomeBonusSpawner.position, welcomeBonus, WelrinorSingletonScene<SaleManager>.Instance.GetBonusSaleValue(welcomeBonus), 0f);		
			}
		}
		else if (!CoinEventsManager.CheckVisibility(CoinEventsManager.BonusEvents.StartBonus))
		{
			// The start bonus is not yet available, so the coin purchase dialog opens with this
			// panel's canvas group.
			WelrinorSingleton<BuyDialog>.Instance.AddCoinsDialog(true, null, bonusPanelGroup);
		}
	}
	
	public void AddPlayBonus()
	{
		WelrinorSingletonSafe<AudioManager>.Instance.Clicked();

		if (!winPanelUI.gameObject.activeInHierarchy 
            && CoinEventsManager.CheckVisibility(CoinEventsManager.PlayEvents.PlayTimeBonus, WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds()))
		{
	        // Order: the win panel is set up with 50 for a hit and 5 for a miss, this panel is
	        // hidden, one lottery is used, then the play bonus is recorded.
	        winPanelUI.Initialize(winPlayBonus, missBonus);
	        bonusPanelGroup.gameObject.SetActive(false);
			
			WelrinorSingleton<DeewanaLotteryManager>.Instance.UseDeewanaLottery();
			
			WelrinorSingleton<CoinManager>.Instance.AddPlayBonus(CoinEventsManager.PlayEvents.PlayTimeBonus, false);
		}
		
		else if (!CoinEventsManager.CheckVisibility(CoinEventsManager.PlayEvents.PlayTimeBonus, 
                                                    WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds()))
		{
			WelrinorSingleton<BuyDialog>.Instance.AddLotteryDialog(true, null, bonusPanelGroup);
		}
	}
	
	void ShowIAPSalePopup()
	{
		string message = SetInAppSaleUI.GetInAppSaleMessage(DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS));

		if (string.IsNullOrEmpty(message))
		{
			// Dont show popup if there is no active in-app sale running currently.
			return;
		}

		if (WelrinorSingleton<WelrinorDialog>.HasInstance)
		{
			var dialog = WelrinorSingleton<WelrinorDialog>.Instance.Show(message, "Sale", new []{"Show"});
			// When the dialog closes with "Show", the global coins object's own Button click is
			// invoked, if that button and its event exist.
			dialog.Closed += buttonText =>
			{
				if (buttonText == "Show" && WelrinorSingletonScene<GlobalCoinsUI>.HasInstance)
				{
					var btn = WelrinorSingletonScene<GlobalCoinsUI>.Instance.GetComponent<Button>();
					if (btn != null && btn.onClick != null)
					{
						btn.onClick.Invoke();
					}
				}
			};
		}
	}
}
