/*
 * Shows purchase prompts for in-app items and starts each purchase through OpenIABListener.
 * ShowEnableBilling stops every purchase while billing is unsupported. BuyItem looks up the item
 * by sku and builds an offer line for known skus. It then either buys at once or opens a dialog
 * whose randomly chosen confirm label must be pressed to buy. AddCoinsDialog and AddLotteryDialog
 * choose which sku to offer from the player's purchase count and session count.
 */
using UnityEngine;
using System;
using Welrinor;

public class BuyDialog : WelrinorSingleton<BuyDialog> {
    
	
	/// <summary>
	/// Returns true after showing the billing notice, which tells callers to stop. False means
	/// billing is available.
	/// </summary>
	public bool ShowEnableBilling(CanvasGroup parent = null){
        if(!AppData.Instance.IsBillingSupported) {
			WelrinorDialog.Instance.Show("Please enable In App Purchase", "Enable Billing", null, true, 
                null, true, parent, false);
            return true;
        }
        return false;
    }

	/*
	 * title	- 	[Optional] Text to show on dialog for "buying" item
	 **/

    public void BuyItem(string itemSku, string title = null, bool skipDialog = false, CanvasGroup parent = null) {
        if(ShowEnableBilling(parent)) {
			return;
		}

        // An unknown sku is logged and nothing is shown.
        ShoppingItem item = ShoppingPanelUI.Instance.GetItemFromSku(itemSku);
        if(item == null) {
            WelrinorLog.Error(gameObject.name + " : Invalid sku:" + itemSku);
            return;
        }
        // Skipping the dialog buys straight away, with no offer text and no analytics hit.
        if(skipDialog) {
            WelrinorSingletonSafe<OpenIABListener>.Instance.PurchaseItem(item.sku);
            return;
        }

        string price = item.GetPriceDisplayString();
        string text = "Get gifts";
        string percentString = string.Empty;

        // Bonus amount from SaleManager for the base quantity. Zero or less leaves the offer text
        // without a bonus.
        int percentFreeCoins = 0;

        // Skus not listed here keep the default text "Get gifts".
        switch(itemSku) {
            // Example: with price "$0.99" and a bonus of 100, the text reads "Get 500 + 100 free
            // coins for $0.99". The coins.250 and lottery.50 cases show the bonus as " +N" without
            // "free".
            case "coins.100":
			percentFreeCoins = SaleManager.Instance.GetIAPSaleValue(500);
			
			if(percentFreeCoins > 0){
				percentString =  " + " + percentFreeCoins + " free";
			}

			text = String.Format("Get {0}{1} coins for {2}",
			                    500, percentString, price);
				break;
			
			
			case "coins.250":
			
			percentFreeCoins = SaleManager.Instance.GetIAPSaleValue(2000);

			if(percentFreeCoins > 0){
				percentString =  " +" + percentFreeCoins;
			}

				text = String.Format("Get {0}{1} coins for {2}",
				                    2000, percentString, price);
				break;
			
			
			case "coins.500":

				text = "Get Unlimited coins forever for " + price;
				break;

			case "lottery.50":
			percentFreeCoins = SaleManager.Instance.GetIAPSaleValue(10);
			if(percentFreeCoins > 0){
				percentString =  " +" + percentFreeCoins;
			}

			text = String.Format("Get {0}{1} lottery for {2}",
			                    10, percentString, price);
			break;
			
			case "lottery.500":
			text = "Get Unlimited deewana lottery forever for " + price;
			break;
			case "remove.ads":
			text = "Remove Ads forever for " + price;
			break;
        }

        // A null title falls back to the store item's own title.
        if(title == null) {
            title = item.title;
        }
        // The confirm label is picked at random and may be the price itself. The Closed handler
        // compares against this exact string, so any other button, or closing without a button,
        // does not buy.
        string buyText = WelrinorRandom.pickRandom(new string[] {
            "BUY","YES", "Buy","Yes",price
        });
        var dialog = WelrinorDialog.Instance.Show(text, title,
		new string[]{ buyText },
		true, 
		item.icon.spriteFromTexture2d(),
		true, parent, false);

        dialog.Closed += delegate(string buttonText) {
			if (!String.IsNullOrEmpty(buttonText) && buttonText.Equals(buyText)) {
                // Analytics records which label was pressed before the purchase starts.
                GoogleAnalytics.Client.SendEventHit("Shopping", "Dialog:" + buyText, item.sku, 1);
                WelrinorSingletonSafe<OpenIABListener>.Instance.PurchaseItem(item.sku);
			}
		};
    }

    
	/// <summary>
	/// Chooses the coin offer from the number of items purchased so far. Up to 2 offers coins.100
	/// or coins.250 at random, and up to 6 offers coins.250. After that it offers unlimited coins,
	/// then unlimited lottery once coins are unlimited; if both are unlimited, nothing is shown.
	/// The dialog is skipped past 10 sessions (20 for the unlimited offers) when canSkipDialog
	/// allows it.
	/// </summary>
	public void AddCoinsDialog(bool canSkipDialog = true, string title = null, CanvasGroup parent = null) {
        if (WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.ITEMS_PURCHASED).value <= 2) {
            bool skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 10) && canSkipDialog;
            BuyItem(WelrinorRandom.getRandomBool() ? "coins.100" : "coins.250", title, skip, parent);
        }
        else if (WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.ITEMS_PURCHASED).value <= 6) {
            bool skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 10) && canSkipDialog;
            BuyItem("coins.250", title, skip, parent);
        }
        else if (!AppData.Instance.InfiniteCoins) {
            bool skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 20) && canSkipDialog;
            BuyItem("coins.500", title, skip, parent);
        }
        else if(!AppData.Instance.InfiniteLottery) {
            bool skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 20) && canSkipDialog;
            BuyItem("lottery.500", title, skip, parent);
        }
    }


	/// <summary>
	/// Same scheme for lottery. Up to 5 purchases offers lottery.50, then unlimited lottery, then
	/// unlimited coins; if both are unlimited, nothing is shown.
	/// </summary>
	public void AddLotteryDialog(bool canSkipDialog = true, string title = null, CanvasGroup parent = null)
	{
        if (WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.ITEMS_PURCHASED).value <= 5) {
			var skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 10) && canSkipDialog;
			BuyItem("lottery.50", title, skip, parent);
		}
        else if (!AppData.Instance.InfiniteLottery)
        {
			var skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 20) && canSkipDialog;
			BuyItem("lottery.500", title, skip, parent);
		} else if(!AppData.Instance.InfiniteCoins) {
			var skip = (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 20) && canSkipDialog;
			BuyItem("coins.500", title, skip, parent);
		}
		
	}
}
