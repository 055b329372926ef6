/*
 * Handles icon presses from the celebrity grid. Buying spends coins and records the purchase;
 * adding places a new cut-out on the photo and closes the icon panel. It also passes header tab
 * choices on to listeners such as the grid parents through HeaderTabChanged.
 */
using UnityEngine;
using Welrinor;

public class CelebrityManager : WelrinorSingletonSafe<CelebrityManager> {

	public delegate void HeaderTabChangedDelegate(CelebrityIconInfo.PriceCategory selectedTab);
	public event HeaderTabChangedDelegate HeaderTabChanged;

	public GameObject celebrityImagePrefab;
	public GameObject celebrityImageParent;
	public GameObject celebrityIconPanel;
	public PostingMessenger postingMessenger;
    public CanvasGroup drawingCanvasPanelUI;
	
	/// <summary>
	/// Coins for the effective, possibly discounted, price are subtracted first. If Subtract fails,
	/// the coin offer is shown over the icon panel and nothing is recorded. Buying does not place
	/// the celebrity; a later press on the now-owned icon does.
	/// </summary>
	public void BuyCelebrity (CelebrityIcon celebrityIcon)
	{
		var info = celebrityIcon.celebrityIconInfo;
		WelrinorLog.Dbg("Buying Celebrity: " + info);
		if(!WelrinorSingleton<CoinManager>.Instance.Subtract(SelfieController.GetBasePrice(celebrityIcon.ActualPrice))) {
            BuyDialog.Instance.AddCoinsDialog(true, "Not enough coins", celebrityIconPanel.gameObject.GetComponent<CanvasGroup>());
			GoogleAnalytics.Client.SendEventHit("CelebIcon", "Added", info.id, 0);
			return;
		}
		
		WelrinorSingleton<PurchasedCelebrityList>.Instance.Add(info.id);
		if(WelrinorSingletonSafe<AudioManager>.HasInstance) {
			WelrinorSingletonSafe<AudioManager>.Instance.CelebrityUnlocked();
		}

        // The gold achievement uses the price actually paid, so a gold icon discounted to a lower
        // category does not count.
        if(celebrityIcon.ActualPrice == CelebrityIconInfo.PriceCategory.GOLD) {
            WelrinorSingleton<AchievementManager>.Instance.GoldSelfie();
        }
	}

	public void AddCelebrity (CelebrityIcon celebrityIcon)
	{	
		var info = celebrityIcon.celebrityIconInfo;
		WelrinorLog.Dbg("Adding Celebrity: " + info);
		GoogleAnalytics.Client.SendEventHit("CelebIcon", "Added", info.id, -1);

        RemoteAnalytics.Instance.TrackCelebrity(RemoteAnalytics.CelebrityAction.ADDED, celebrityIcon);
		// The new cut-out becomes the last sibling, so it is drawn above the existing ones.
		var celeb			= Instantiate(celebrityImagePrefab) as GameObject;
		celeb.name			= info.id + " [CelebrityImage]";
		celeb.transform.SetParent(celebrityImageParent.transform, false);
		celeb.transform.SetAsLastSibling();
		// Initialize may destroy the cut-out if GetFullImage returns null.
		celeb.GetComponent<CelebrityImage>().Initialize(info, celebrityIcon.GetFullImage());
		
		if(WelrinorSingletonSafe<AudioManager>.HasInstance) {
			WelrinorSingletonSafe<AudioManager>.Instance.CelebrityAdded();
		}

		// Passes false so the panel's close sound does not play after the add sound.
		CloseIconPlane(false);

		if(WelrinorSingletonScene<HelpPanelUI>.HasInstance)
		{	
			WelrinorSingletonScene<HelpPanelUI>.Instance.EditCeleb();
		}

        // An interstitial is shown only when a config exists and its celebrity threshold allows
        // it.
        if(ConfigDownloader.HasInstance) {
            if(ConfigDownloader.Config.Advertisements.CanShowInterstitial(ConfigDownloader.Config.Advertisements.INTERSTITIAL_THRESHOLD.CELEBRITY)) {
                WelrinorSingletonSafe<AdvManager>.Instance.ShowInterstitial(.2f);
            }
        }
	}

	public void CloseIconPlane ( bool playSound=true )
	{
		if(celebrityIconPanel != null ){
			celebrityIconPanel.SetActive(false);
		}

        if(drawingCanvasPanelUI != null) {
            drawingCanvasPanelUI.gameObject.SetActive(true);
        }

		if(playSound && WelrinorSingletonSafe<AudioManager>.HasInstance)
			WelrinorSingletonSafe<AudioManager>.Instance.PlaneClose();
	}

	public void TabSelected(CelebrityIconInfo.PriceCategory price)
	{
		WelrinorLog.Dbg("TabSelected:" + price);
		if(HeaderTabChanged != null){
			HeaderTabChanged(price);
		}
	}

}
