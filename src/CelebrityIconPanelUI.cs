/*
 * Registers with the help panel while visible. If fewer than MIN_CELEB_FACES CelebrityIcon
 * children exist and no bundle download is running, it shows a no-internet dialog. Its Retry
 * forces a config refresh and runs the check again 15 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class CelebrityIconPanelUI : MonoBehaviour {

    private const int MIN_CELEB_FACES = 10;

    void OnEnable() {
        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance) {
            WelrinorSingletonScene<HelpPanelUI>.Instance.AddCelebFace();
        }
        Check();
    }

    void OnDisable() {
        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance) {
            WelrinorSingletonScene<HelpPanelUI>.Instance.AddCelebFaceFailed();
        }
        // Cancels a pending 15 second recheck, since that delayed call is tied to this gameObject.
        LeanTween.cancel(gameObject);
    }

    void Check() {
        if (GetComponentsInChildren<CelebrityIcon>(true).Length < MIN_CELEB_FACES && !WelrinorSingleton<BundleManager>.Instance.isDownloading) {
            WelrinorSingleton<WelrinorDialog>.Instance.Show("Cannot connect to internet. Need to download faces first time.", "No Internet", new string[] { "Retry" }, true, null, true, null, false).Closed += delegate (string buttonText) {
                WelrinorSingleton<ConfigDownloader>.Instance.ForceRefresh();
                LeanTween.delayedCall(gameObject, 15f, delegate () {
                    Check();
                });
            };
        }
    }
}
