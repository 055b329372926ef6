/*
 * Sets the AntiCheat obscured-type keys in Awake, then starts speed-hack and obscured-value tamper
 * detection in Start. On either detection it logs an error and sends Google Analytics events with
 * device details, and also player details when logged in. It then shows a notification and quits
 * the application three seconds later. Setting the keys in Awake puts them in place ahead of any
 * Start.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat;
using System.CodeDom;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
	public class Security : WelrinorSingletonSafe<Security>
	{
		/// <summary>
		/// new hides the base Awake, so base.Awake is called explicitly to keep the singleton
		/// setup.
		/// </summary>
		protected new void Awake ()
		{
			base.Awake ();

			ObscuredPrefs.SetNewCryptoKey ("PREFS_CRYPTO_KEY_PLACEHOLDER");
			ObscuredInt.SetNewCryptoKey (485753);
			ObscuredFloat.SetNewCryptoKey (978673);
			ObscuredLong.SetNewCryptoKey (710923);
			ObscuredBool.SetNewCryptoKey (123);

		}

	
		// Use this for initialization
		void Start ()
		{
			SpeedHackDetector.StartDetection (OnSpeedHackDetected, 2f, 5, 30);
			ObscuredCheatingDetector.StartDetection (OnObscuredTypeCheatingDetected);
		}

		void SendInfo (string reason)
		{
			var reasonString = string.Format ("Model={0}, Name={1},Type={2}, OS={3}, Processor={4}, graphicsMemorySize={5}, systemMemorySize={6},systemLanguage={7}, currentResolution={8}, advertisingIdentifier={9},deviceID={10}", SystemInfo.deviceModel, SystemInfo.deviceName,
				SystemInfo.deviceType.ToString (), SystemInfo.operatingSystem, SystemInfo.processorCount, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize.ToString (), Application.systemLanguage.ToString (), Screen.currentResolution.ToString (), UnityEngine.Advertisements.DeviceInfo.advertisingIdentifier (), UnityEngine.Advertisements.DeviceInfo.deviceID ());

			GoogleAnalytics.Client.SendEventHit ("Security", reason, reasonString);

			// Player id, name and the device's Google account list are sent only while
			// LoginManager reports a connection, as a second event with the same reason.
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected) {			
				var playerInfo = string.Format ("id={0}, name={1}", SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId, SA_Singleton<UM_GameServiceManager>.instance.player.Name);
				playerInfo += "Others= " + string.Join (", ", SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList.ToArray ());
				GoogleAnalytics.Client.SendEventHit ("Security", reason, playerInfo);
			}
		}

		void OnSpeedHackDetected ()
		{
			GoogleAnalytics.Client.SendEventHit ("Security", "AntiCheat", "OnSpeedHackDetected");
			WelrinorLog.Error ("Quitting because of OnSpeedHackDetected");
			SendInfo ("OnSpeedHackDetected");
			SA_Singleton<UM_NotificationController>.instance.ShowNotificationPoup ("Quitting", "Please restart");
			// Quit is called by name through Invoke after 3 seconds, so renaming the method breaks
			// the exit.
			Invoke ("Quit", 3f);
		}

		void OnObscuredTypeCheatingDetected ()
		{
			GoogleAnalytics.Client.SendEventHit ("Security", "AntiCheat", "OnObscuredTypeCheatingDetected");
			WelrinorLog.Error ("Quitting because of OnObscuredTypeCheatingDetected");
			SendInfo ("OnObscuredTypeCheatingDetected");
			SA_Singleton<UM_NotificationController>.instance.ShowNotificationPoup ("Quitting", "Please restart");
			Invoke ("Quit", 3f);
		}
		
		void Quit ()
		{
			Application.Quit ();
		}
	}
}
