// Stand-in for Unity Ads (UnityEngine.Advertisements): zones get ready on game time after Initialize, a shown ad ends Finished after a while, all logged; there is no ad server. Not the real SDK.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		[Flags] public enum DebugLevel { NONE = 0, ERROR = 1, WARNING = 2, INFO = 4, DEBUG = 8 }

		// Game seconds from Initialize until zones are ready, and how long a shown ad plays.
		const float ReadyDelay = 1f, ShowDuration = 3f;
		// Host/test setting: false means no fill, so no zone is ever ready; zones are not ready while offline either.
		public static bool AdsAvailable = true;

		public static DebugLevel debugLevel = DebugLevel.ERROR;
		public static bool allowPrecache = true;
		public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }

		static Runner runner;
		static float readyAt;
		static bool showing;

		public static void Initialize(string appId, bool testMode = false)
		{
			if (runner == null)
			{
				var go = new GameObject("UnityAds");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			showing = false;
			readyAt = Time.time + ReadyDelay;
			Debug.Log("[UnityAds stand-in] Initialize " + appId + (testMode ? " (test mode)" : ""));
		}

		public static bool isReady(string zoneId = null)
		{
			return runner != null && !showing && AdsAvailable && Time.time >= readyAt
				&& Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Debug.Log("[UnityAds stand-in] Show " + zoneId);
			if (!isReady(zoneId))
			{
				Finish(zoneId, options, ShowResult.Failed);
				return;
			}
			showing = true;
			runner.StartCoroutine(Play(zoneId, options));
		}

		static IEnumerator Play(string zoneId, ShowOptions options)
		{
			yield return new WaitForSeconds(ShowDuration);
			showing = false;
			Finish(zoneId, options, ShowResult.Finished);
		}

		static void Finish(string zoneId, ShowOptions options, ShowResult result)
		{
			Debug.Log("[UnityAds stand-in] " + zoneId + " result " + result);
			options?.resultCallback?.Invoke(result);
		}

		// Runs the SDK's timers on game time; made by Initialize.
		internal class Runner : MonoBehaviour { }
	}

	// Ids of this device: made once and kept in a file under persistentDataPath.
	public static class DeviceInfo
	{
		public static string advertisingIdentifier() { return Id("advertising-id.txt"); }
		public static string deviceID() { return Id("device-id.txt"); }

		static string Id(string file)
		{
			string dir = Application.persistentDataPath, path = string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, file);
			if (path != null && File.Exists(path))
				return File.ReadAllText(path).Trim();
			string id = Guid.NewGuid().ToString();
			if (path != null)
			{
				Directory.CreateDirectory(dir);
				File.WriteAllText(path, id);
			}
			return id;
		}
	}
}
