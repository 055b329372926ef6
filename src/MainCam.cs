/*
 * Sets the log level from the inspector in Awake. On Start it sends device details to Google
 * Analytics once, guarded by a stored flag. It switches to auto-rotation unless AppData fixes
 * rotation. Last, it schedules the LoginManager connection through DelayAction.
 */
using UnityEngine;
using Welrinor;

public class MainCam : MonoBehaviour {

    const string ppKey = "GaSubmitSystemInfo";
    public WelrinorLog.LoggingLevel logging;

    void Awake()
    {
        WelrinorLog.SetLoggingLevel(logging);
    }

    public void SubmitSystemInfo ()
    {
        // The flag is written only after all the hits are sent, so later launches skip this whole
        // block until the stored key is cleared.
        if ( !WelrinorPlayerPrefs.GetBool(ppKey))
        {
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "Device", string.Format ( "Model={0}, Name={1},Type={2}, OS={3}, Processor={4}",
                                       SystemInfo.deviceModel ,
                                       SystemInfo.deviceName ,
                                       SystemInfo.deviceType,
                                        SystemInfo.operatingSystem ,
                                        SystemInfo.processorCount ), -1 );

            // Memory sizes go both into the label, as text with MB, and into the numeric event
            // value.
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "graphicsMemorySize", SystemInfo.graphicsMemorySize + "MB", SystemInfo.graphicsMemorySize );
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "systemMemorySize", SystemInfo.systemMemorySize + "MB", SystemInfo.systemMemorySize );   
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "systemLanguage", Application.systemLanguage.ToString(), -1 );
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "screen", Screen.currentResolution.ToString(), 1);
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "advertisingId", UnityEngine.Advertisements.DeviceInfo.advertisingIdentifier(), -1);
            GoogleAnalytics.Client.SendEventHit("SystemInfo", "deviceId", UnityEngine.Advertisements.DeviceInfo.deviceID(), -1);

            WelrinorPlayerPrefs.SetBool(ppKey, true);
        }
    }

    void Start ()
    {
        SubmitSystemInfo();

        if (!WelrinorSingleton<AppData>.Instance.KeepRotationFixed())
        {
            // When rotation is fixed, the orientation set elsewhere is kept, for example by
            // ImportPhoto.SetOrientation.
            Screen.orientation = ScreenOrientation.AutoRotation;
        }

        // The connection is requested through WelrinorQuick's DelayAction instead of running
        // directly in Start.
        WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(1.2f, ()=>
                                                    {
            WelrinorSingleton<LoginManager>.Instance.Connect();
        } );
    }
    
}
