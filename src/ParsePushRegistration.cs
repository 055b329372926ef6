/*
 * Registers the device for push notifications and records the result as a Parse installation.
 * Start subscribes to the notification controller's push-id event before asking for the id, so the
 * reply has a handler waiting. A successful reply builds an installation object with deviceType
 * "android" and the id as device token. The object is filled with app and device fields and saved
 * asynchronously, and the outcome or the error details are logged.
 */
using UnityEngine;
using Parse;
using Welrinor;

public class ParsePushRegistration : MonoBehaviour 
{
	
	public ParseObject currentInstallation;

	// Use this for initialization
	void Start () 
	{
		SA_Singleton<UM_NotificationController>.instance.OnPushIdLoaded += HandleOnPushIdLoaded;
		SA_Singleton<UM_NotificationController>.instance.RetrieveDevicePushId();
	}

	void OnDestroy ()
	{
		// Detaches only while a controller instance exists.
		if (SA_Singleton<UM_NotificationController>.HasInstance)
			SA_Singleton<UM_NotificationController>.instance.OnPushIdLoaded -= HandleOnPushIdLoaded;
	}
	
	void HandleOnPushIdLoaded (UM_PushRegistrationResult registrationResult)
	{
		if(!registrationResult.IsSucceeded)
		{
			WelrinorLog.Error("UM_PushRegistrationResult: Failed to register device for push notifications" + registrationResult.IsFailed, null);
		}
		else
		{
			WelrinorLog.Info("Received push token: " + registrationResult.deviceId, null);
			CreateAndroidInstalliation(registrationResult.deviceId, AndroidNativeSettings.Instance.GCM_SenderId);
		}
	}

	void CreateAndroidInstalliation(string registrationId, string gcmSenderId)
	{
		WelrinorLog.Info("Parse notification going to register: " + registrationId, null);
		
		ParseObject android = CreateInstallationObject(registrationId, "android");
		android["pushType"] = "gcm";
		android["GCMSenderId"] = gcmSenderId;
		SaveObject(android);
	}
	
	void SaveObject(ParseObject obj)
	{
		WelrinorLog.Info("Saving Parse Installation object to cloud: " + obj.ToString(), null);
		WelrinorQuick.Instance.Execute(obj.SaveAsync(), (t) =>
		                          {
			// Success needs the task to finish without fault or cancellation and the object to
			// have received an ObjectId from the save.
			if (t.IsCompleted && !t.IsFaulted && !t.IsCanceled && !string.IsNullOrEmpty(obj.ObjectId))
			{
				WelrinorLog.Info("[Success]Saved parse installation id: " + obj.ObjectId, null);
			}
			else
			{
				WelrinorLog.Error(string.Format("Faulted[{0}] Error saving installation {1} to parse {2}", t.IsFaulted, obj.ObjectId, WelrinorQuick.GetExceptionDetails(t.Exception)), null);
			}
		});
	}

	ParseObject CreateInstallationObject(string token, string deviceType)
	{
		ParseObject obj = new ParseObject("_Installation");
		obj["appIdentifier"] = "com.examplestudio.BollywoodSelfie";
		obj["deviceType"] = deviceType;
		obj["appName"] = "Bollywood Selfie";
		// App-wide fields are set above; UpdateObject adds the per-device fields, including the
		// token.
		UpdateObject(obj, token);
		return obj;
	}

	void UpdateObject(ParseObject obj, string token)
	{
		obj["language"] = Application.systemLanguage.ToString();
		// Uses the standard-time name of the local zone, which is the same value whether or not
		// daylight saving is in effect.
		obj["timeZone"] = System.TimeZone.CurrentTimeZone.StandardName;
		obj["appVersion"] = "1.0";        
		obj["parseVersion"] = "1.3.2";
		obj["deviceToken"] = token;
	}
}
