/*
 * While the screenshot view is shown, it hides the save button when saving to gallery is on, runs
 * the spawner and notifies the help panel. On hide it stops the spawner, ends the help step and
 * may show an interstitial.
 */
using UnityEngine;
using Welrinor;

public class ScreenshotUI : MonoBehaviour {

    public GameObject saveButtonObj;

    public PrefabSpawner spawner;

    void OnEnable() {
        if (saveButtonObj != null) {
            saveButtonObj.SetActive(!WelrinorSingleton<Setting>.Instance.userSetting.saveToGallery);
        }
        if (spawner != null) {
            spawner.Spawn();
        }
        WelrinorSingletonScene<HelpPanelUI>.Instance.ShareSelfie();
    }

    void OnDisable() {
        if (spawner != null) {
            spawner.Stop();
        }
        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance) {
            WelrinorSingletonScene<HelpPanelUI>.Instance.SelfieFinished();
        }
        
        if (WelrinorSingleton<ConfigDownloader>.HasInstance) {
            if (ConfigDownloader.Config.Advertisements.CanShowInterstitial(ConfigDownloader.Config.Advertisements.INTERSTITIAL_THRESHOLD.SCREENSHOT)) {
                WelrinorSingletonSafe<AdvManager>.Instance.ShowInterstitial(0.7f);
            }
        }
    }
}
