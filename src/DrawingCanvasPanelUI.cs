/*
 * Runs the drawing canvas panel. Three seconds after Start it may offer a coin purchase or an
 * interstitial ad, and it hides and restores interface pieces around a screenshot.
 * PrepareForScreenshot must come before ScreenshotCompleted, because the second restores the
 * header help state that the first saved.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class DrawingCanvasPanelUI : MonoBehaviour {

    private const int APP_PLAY_COUNT = 3;

    public GameObject watermark;

    public GameObject footerButtons;

    public GameObject coinsButtonWithPlus;

    public GameObject helpScreen;

    public GameObject headerHelp;

    public Image frameImage;

    public Sprite[] frameSprites;
    
    bool headerHelpPrevState;

    void Start() {
        WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(3f, delegate() {
            ShowAdPopup();
        });
    }

    void ShowAdPopup() {
        // The coins dialog needs billing support, at least APP_PLAY_COUNT (3) levels played and
        // sessions, and a 70 percent weighted roll. Otherwise an interstitial is tried against the
        // OPEN threshold.
        if (WelrinorSingleton<AppData>.Instance.IsBillingSupported && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed() >= APP_PLAY_COUNT &&
            WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() >= APP_PLAY_COUNT && WelrinorRandom.getRandomWeightageBool(70f)) {
            WelrinorSingleton<BuyDialog>.Instance.AddCoinsDialog(true, null, gameObject.GetComponent<CanvasGroup>());
        } else if (ConfigDownloader.Config.Advertisements.CanShowInterstitial(ConfigDownloader.Config.Advertisements.INTERSTITIAL_THRESHOLD.OPEN)) {
            WelrinorSingletonSafe<AdvManager>.Instance.ShowInterstitial();
        }
    }

    public Rect PrepareForScreenshot(bool hidden = false) {
        WelrinorLog.Dbg("PrepareForScreenshot:Watermark: hidden" + hidden, null);

        coinsButtonWithPlus.SetActive(false);

        footerButtons.SetActive(false);

        frameImage.enabled = true;

        // The watermark shows only for a hidden capture, and only then is a random frame sprite
        // picked, provided frameSprites is not empty.
        watermark.SetActive(hidden);

        helpScreen.SetActive(false);

        headerHelpPrevState = headerHelp.activeSelf;
        headerHelp.SetActive(false);
        
        if (hidden && frameSprites != null && frameSprites.Length > 0) {
            frameImage.sprite = WelrinorRandom.pickRandom(frameSprites);
        }
        // The frame image's screen rectangle is returned to the caller.
        return WelrinorUILib.GetScreenRect(frameImage.rectTransform, true, null);
    }

    public void ScreenshotCompleted() {
        WelrinorLog.Dbg("ScreenshotCompleted:Watermark", null);
        footerButtons.SetActive(true);

        coinsButtonWithPlus.SetActive(true);

        watermark.SetActive(false);

        frameImage.enabled = false;

        helpScreen.SetActive(true);

        headerHelp.SetActive(headerHelpPrevState);
    }
}
