/*
 * Destroys its GameObject when the config disallows uploads, checking at Start and after each
 * config download. OnDestroy unsubscribes the handler.
 */
using UnityEngine;
using Welrinor;

public class UploadOnly : MonoBehaviour {

    void Start() {
        WelrinorSingleton<ConfigDownloader>.Instance.ConfigDownloaded += Refresh;
        Refresh();
    }

    void Refresh() {
        if (!ConfigDownloader.Config.Setting.ALLOW_UPLOAD) {
            Destroy(gameObject);
        }
    }

    void OnDestroy() {
        if (WelrinorSingleton<ConfigDownloader>.HasInstance) {
            WelrinorSingleton<ConfigDownloader>.Instance.ConfigDownloaded -= Refresh;
        }
    }
}
