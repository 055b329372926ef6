// Stand-in for CodeStage AntiCheat (CodeStage.AntiCheat.Detectors): detectors only keep their callback; nothing is detected here. Not the real toolkit.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		static Action callback;

		public static void StartDetection(Action detectionCallback, float interval, byte maxFalsePositives, int coolDown)
		{
			callback = detectionCallback;
			Debug.Log("[AntiCheat stand-in] SpeedHackDetector started");
		}

		// Host/test hook: reports a detection, as the toolkit would, to the kept callback (once, then detection stops).
		// Returns false when no detection was started.
		public static bool Detected() { return Report("SpeedHackDetector", ref callback); }

		internal static bool Report(string name, ref Action kept)
		{
			Action cb = kept;
			kept = null;
			Debug.Log("[AntiCheat stand-in] " + name + " reports a detection" + (cb == null ? " (no callback kept)" : ""));
			cb?.Invoke();
			return cb != null;
		}
	}

	public static class ObscuredCheatingDetector
	{
		static Action callback;

		public static void StartDetection(Action detectionCallback)
		{
			callback = detectionCallback;
			Debug.Log("[AntiCheat stand-in] ObscuredCheatingDetector started");
		}

		// Host/test hook: reports a detection to the kept callback (once, then detection stops). False when none was started.
		public static bool Detected() { return SpeedHackDetector.Report("ObscuredCheatingDetector", ref callback); }
	}
}
