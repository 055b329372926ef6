/*
 * Keeps a set of float counters that persist between runs, each bound to a prefs key and stored in
 * ObscuredPrefs when marked secure and in PlayerPrefs otherwise. The counters are loaded when
 * Awake creates them, changed in memory by callers through getEvent, and written back by
 * SavePrefabs when the app pauses, or when it quits while not paused. Each save also counts one
 * session and adds the minutes since the last start or resume. The other getters read these
 * counters or UniRate's usage figures.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

namespace Welrinor {
	public class LocalAnalytics : WelrinorSingletonSafe<LocalAnalytics> {
		public enum ProfilerEventType {
			NUM_TIMES,
			SESSION_COUNT,
			TOTAL_PLAY_TIME,
			ITEMS_PURCHASED,
			VIDEO_AD_VIEWED,
			BUY_ITEM_BUTTON_PRESSED,
			EVERYPLAY_VIDEO_SHARED
		}
		
		/// <summary>
		/// Changes to value stay in memory until Save is called; Reset deletes the stored key and
		/// reloads, which gives the prefs default of 0.
		/// </summary>
		public class ProfilerEventFloat
		{
			public ProfilerEventType type;
			public float value;
			private string key;
			private bool isSecure;
			
			public ProfilerEventFloat(ProfilerEventType type, string key, bool isSecure = false) {
				this.type = type;
				this.key = key;
				this.isSecure = isSecure;
				Read();
			}
			
			public void Increment() {
				Add(1);
			}
			
			public void Add(int toAdd) {
				Add((float)toAdd);
			}
			
			public void Add(float toAdd) {
				value += toAdd;
			}
			
			public void Set(float newValue) {
				value = newValue;
			}
			
			public void Reset() {
				if (isSecure)
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(key);
				else
					PlayerPrefs.DeleteKey(key);
				Read();
			}
			
			public void Read() {
				value = isSecure ? ObscuredPrefs.GetFloat(key) : PlayerPrefs.GetFloat(key);
			}
			
			public void Save() {
				if (isSecure ) 
					ObscuredPrefs.SetFloat(key, value);
				else
					PlayerPrefs.SetFloat(key, value);
			}
		}
		
		#region Keys 
		
		private const string kNumTimes = "LocalAnalytics.NumTimes";
		private const string kSessionCount = "LocalAnalytics.SessionCount";
		//in minutes
		private const string kAvgSessionTime = "LocalAnalytics.AvgSessionTime";
		//in minutes
		private const string kTotalPlayTime = "LocalAnalytics.TotalPlayTime";
		//in dollars
		private const string kItemsPurchased = "LocalAnalytics.ItemsPurchased";//secured
		
		private const string kVideoAdViewed = "LocalAnalytics.VideoAdViewed";
		private const string kBuyItemPressed = "LocalAnalytics.BuyItemPressed";//Count
		
		private const string kGameReplayShared = "LocalAnalytics.GameReplayShared";
		#endregion
		
		#region Public
		private List<ProfilerEventFloat> profilerEvents;
		
		public ProfilerEventFloat getEvent(ProfilerEventType type) {
			// Returns null for a type that Initialize did not register; all seven enum values are
			// registered there, so each of them resolves.
			return profilerEvents.Find((ProfilerEventFloat x) => { return x.type == type;});
		}
		
		
		#endregion
		
		/// <summary>
		/// startTime moves to each resume time, while origStartTime stays at the Awake time for
		/// whole-run durations.
		/// </summary>
		private float startTime;
		private float origStartTime;
		
		private bool pauseStatus;

		void Awake() {
			base.Awake();
			
			Initialize();
		}
		
		private void Initialize() {
			profilerEvents = new List<ProfilerEventFloat>() {
				new ProfilerEventFloat(ProfilerEventType.NUM_TIMES, kNumTimes), 
				new ProfilerEventFloat(ProfilerEventType.SESSION_COUNT, kSessionCount), 
				new ProfilerEventFloat(ProfilerEventType.TOTAL_PLAY_TIME, kTotalPlayTime), 
				new ProfilerEventFloat(ProfilerEventType.ITEMS_PURCHASED, kItemsPurchased, true), 
				new ProfilerEventFloat(ProfilerEventType.VIDEO_AD_VIEWED, kVideoAdViewed), 
				new ProfilerEventFloat(ProfilerEventType.BUY_ITEM_BUTTON_PRESSED, kBuyItemPressed), 
				new ProfilerEventFloat(ProfilerEventType.EVERYPLAY_VIDEO_SHARED, kGameReplayShared) 
			};
			
			startTime = Time.time;
			origStartTime = Time.time;
		}
		
		void OnApplicationQuit() {
			base.OnApplicationQuit();
			// Skipped while paused because the pause already saved, and saving again would count a
			// second session.
			if (pauseStatus == false)
				SavePrefabs();
		}
		
		void OnApplicationPause(bool pauseStatus) {
			this.pauseStatus = pauseStatus;
			
			// Resuming resets startTime so that the next save adds only the time played since the
			// resume.
			if (pauseStatus)
				SavePrefabs();
			else
				startTime = Time.time;
		}
		
		private void SavePrefabs() {
			WelrinorLog.Dbg(" Local Analytics is Saving all prefabs");
			
			// Converts the seconds since startTime to minutes, so a startTime of 30 and a
			// Time.time of 150 add 2.0 minutes.
			float currentTime = (Time.time - startTime) / 60;
			getEvent(ProfilerEventType.SESSION_COUNT).Increment();
			getEvent(ProfilerEventType.TOTAL_PLAY_TIME).Add(currentTime);
			
			profilerEvents.ForEach((x) => { x.Save(); });
			
			WelrinorLog.Dbg(" Local Analytics successfully save prefabs");
		}
		
		public float GetUsedDaysLatest() {
			// Each UniRate getter returns 0 when no UniRate instance exists.
			if (UniRate.Instance != null)
				return UniRate.Instance.usedDays;
			return 0;
		}
		
		public int GetAppSessionCountLatest() {
			if (UniRate.Instance != null)
				return UniRate.Instance.usesCount;
			return 0;
		}
		
		public float GetAppSessionsPerWeekLatest() {
			if (UniRate.Instance != null)
				return UniRate.Instance.usesPerWeek;
			return 0;
		}
		
		public int GetAppNumTimesLevelPlayed() {
			return (int)getEvent(ProfilerEventType.NUM_TIMES).value;
		}
		
		public int GetAppSessionCount() {
			return (int)getEvent(ProfilerEventType.SESSION_COUNT).value;
		}
		
		public float GetTotalTimePlayed() {
			return getEvent(ProfilerEventType.TOTAL_PLAY_TIME).value;
		}
		
		public float GetAverageSessionTime() {
			// Max prevents a division by zero before any session has been saved, so 30 minutes and
			// 0 sessions give 30.
			return getEvent(ProfilerEventType.TOTAL_PLAY_TIME).value / Mathf.Max(1f, getEvent(ProfilerEventType.SESSION_COUNT).value);
		}
		
		public int GetTotalTimeEveryplayVideoShared() {
			return (int)getEvent(ProfilerEventType.EVERYPLAY_VIDEO_SHARED).value;
		}
		
		public int GetDollarsInAppPurchase() {
			return (int)getEvent(ProfilerEventType.ITEMS_PURCHASED).value;
		}
		
		public float GetSessionPlayTimeFromLastResumeInSeconds() {
			return Time.time - startTime;
		}
		
		public float GetSessionPlayTimeInSeconds() {
			return Time.time - origStartTime;
		}
	}
}
