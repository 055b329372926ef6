using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Welrinor;

public class Loader : MonoBehaviour {

    const string LEVEL_NAME = "Bollywood";
    const float DELAY = 3;

    public Image progressImg;
    public bool fresh = false;
    public bool forceAddDelay = true;
    public bool alwaysAnimateProgress = true;

    void SetScreenOrientation()
    {
        if(Input.deviceOrientation ==DeviceOrientation.LandscapeLeft || Input.deviceOrientation ==DeviceOrientation.LandscapeRight )
        {
            Screen.orientation =  ScreenOrientation.LandscapeLeft;
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    void Start ()
    {
        WelrinorLog.SetLoggingLevel(WelrinorLog.LoggingLevel.INFO);
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        ConfigureSetting();
        
        SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

        StartCoroutine( StartCoroutine() );
	}

    IEnumerator StartCoroutine()
    {
        progressImg.fillAmount = 0;
        if ( forceAddDelay || !PlayerPrefs.HasKey( "Config") )
            yield return new WaitForSeconds( DELAY);
        progressImg.fillAmount = 0.1f;
        AsyncOperation levelLoading = Application.LoadLevelAsync(LEVEL_NAME);

        if ( alwaysAnimateProgress || WelrinorSingleton<AppData>.Instance.CanAnimate   )
        {
            while (!levelLoading.isDone)
            {
                yield return null;
                progressImg.fillAmount = levelLoading.progress + 0.1f;
            }
        }
        else
        {
            progressImg.fillAmount = 1;
            yield return levelLoading;
        }
    }

    void ConfigureSetting()
    {
        #if UNITY_ANDROID
        WelrinorLog.Info("Max image size = " + WelrinorSingleton<AppData>.Instance.MaxImageSize );
        AndroidNativeSettings.Instance.MaxImageLoadSize = WelrinorSingleton<AppData>.Instance.MaxImageSize;
        #endif
    }
    
}
