/*
 * Keeps static tables of coin-reward events. Play events count down against a play-time value
 * supplied by the caller, and bonus events count down to a wall-clock time stored in PlayerPrefs.
 * Each table is an array indexed by its enum's integer value, and slot 0 is an unused None entry.
 * The tables are built lazily on first access, and Initilize rebuilds the bonus table. Callers use
 * CheckVisibility to see whether an event is due and ResetTime after it fires to start the next
 * wait.
 */
using System;
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinEventsManager {
    /// <summary>
    /// Integer values double as indices into PlayEventStateInfo, so the enum order must match the
    /// array built in that property.
    /// </summary>
    public enum PlayEvents
    {
        None = 0,
        PlayTimeBonus,
        VideoAdBonus,
    }

    public enum BonusEvents
    {
        None = 0,
        StartBonus,
    }
    
    public enum IncBuyEvents
    {
        None = 0,
        Continue,
    }

    public enum ConnectState {
        DONT_CARE = 0, // don't bother checking
        YES = 1, // must be connected to FB
        NO = 2, // can't be connected to FB
    }

    public class Coins 
    {
        public static ObscuredInt DEFAULT_STARTING_COINS = 100;
        public static ObscuredInt VIDEO_AD_COINS() {
            return 10;
        }
        /// <summary>
        /// A new amount is drawn on every call, but ReInitializeBonusEvents calls it once per
        /// rebuild, so the StartBonus amount stays fixed until the table is rebuilt.
        /// </summary>
        public static ObscuredInt DAILY_BONUS_COINS(){
            return WelrinorRandom.pickRandom(new int [] { 80, 100, 120});
        }
    }

    public class PlayerPrefsKeys{
        public const string START_BONUS_TIME_KEY = "START_BONUS_TIME_KEY";
    }

    public class RefreshTime
    {
        public const float VIDEO_AD_REFRESH_SECONDS = 0;
        public const float START_BONUS_REFRESH_HOURS = 6f;

        /// <summary>
        /// A quarter of the refresh interval: 75/4 = 18.75 s in early sessions, 125/4 = 31.25 s
        /// later.
        /// </summary>
        public static float PLAY_BONUS_FIRST_TIME { 
            get {
                return PLAY_BONUS_REFRESH_SECONDS/4;
            }
        }

        /// <summary>
        /// Session counts 0 and 1 give 75 s and later sessions give 125 s. The value is read again
        /// on every get, but the play-event table keeps whatever value it saw when it was built.
        /// </summary>
        public static float PLAY_BONUS_REFRESH_SECONDS { 
            get {
                if(WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() < 2){
                    return 75;
                }else{
                    return 125;
                }
            }
        }
    }

    private static CoinEventsManager.PlayEventState[] playEventState = null;
    private static IncBuyEventState [] purchaseIncreasingEventInfo;
    private static BonusEventState[] bonusEventInfo = null;

    /// <summary>
    /// Rebuilding re-rolls the daily coin amount and reloads the saved next time. Reading both
    /// properties forces their lazy construction before the null check.
    /// </summary>
    public static void Initilize(){
        ReInitializeBonusEvents();
        if(PlayEventStateInfo == null || IncBuyEventInfo == null) {
            WelrinorLog.Error("Initilize error.");
        }
    }
    

    #region Events
    #region PLAY_EVENTS
    public static PlayEventState[] PlayEventStateInfo{
        get{
            if(playEventState == null){
                // The last argument is the start offset. With 75 s it is 18.75 - 75 = -56.25, so
                // at play time 0 RemainingSeconds gives 75 - 56.25 = 18.75, and the first bonus
                // arrives sooner than later ones.
                playEventState = new PlayEventState [] {
                    new PlayEventState( PlayEvents.None, 0, 0, 0),//not used
                    new PlayEventState( PlayEvents.PlayTimeBonus, 0, RefreshTime.PLAY_BONUS_REFRESH_SECONDS, RefreshTime.PLAY_BONUS_FIRST_TIME - RefreshTime.PLAY_BONUS_REFRESH_SECONDS),
                    new PlayEventState( PlayEvents.VideoAdBonus, (int)Coins.VIDEO_AD_COINS(), 0, 0),
                };
            }
            return playEventState;
        }
    }
    /// <summary>
    /// Changes only the interval; the last firing time stays as it is, so the remaining time shifts
    /// by the difference.
    /// </summary>
    public static void SetPlayBonusRefreshTime(float newTime){
        PlayEventStateInfo[(int)PlayEvents.PlayTimeBonus].totalPlayTimeSec = newTime;
    }
    #endregion

    #region INC_BUY_EVENTS
    public static IncBuyEventState[] IncBuyEventInfo{
        get{
            if(purchaseIncreasingEventInfo == null){
                purchaseIncreasingEventInfo = new IncBuyEventState [] {
                };
            }
            return purchaseIncreasingEventInfo;
        }
    }
    #endregion

    #region BONUS_EVENTS
    public static BonusEventState[] BonusEventInfo{
        get{
            if(bonusEventInfo == null){
                ReInitializeBonusEvents();
            }
            return bonusEventInfo;
        }
    }

    /// <summary>
    /// Replaces the whole array, so any nextTime that ResetTime has not yet saved is lost. The
    /// StartBonus entry reloads its next time through the constructor.
    /// </summary>
    public static void ReInitializeBonusEvents() {
        bonusEventInfo = new BonusEventState [] {
            new BonusEventState( BonusEvents.None, (ObscuredInt) 0, null, 0),//not used
            new BonusEventState(
                    BonusEvents.StartBonus, Coins.DAILY_BONUS_COINS(),
                    PlayerPrefsKeys.START_BONUS_TIME_KEY, RefreshTime.START_BONUS_REFRESH_HOURS),
        };
    }

    public static System.DateTime GetNextFireTime(BonusEvents bonusEventValue){
        BonusEventState currentEventState = BonusEventInfo[(int)bonusEventValue];
        return currentEventState.nextTime;
    }
    #endregion
#endregion

    public static bool CheckVisibility(PlayEvents playBonusEventValue, float sessionStartedTime)
    {
        PlayEventState currentEventState = PlayEventStateInfo[(int)playBonusEventValue];
        return (currentEventState.RemainingSeconds(sessionStartedTime) <= 0);
    }

    public static bool CheckVisibility(BonusEvents bonusEventValue)
    {
        BonusEventState currentEventState = BonusEventInfo[(int)bonusEventValue];

        // None is always visible; other events stay hidden until their stored UTC time has passed.
        if(bonusEventValue != BonusEvents.None && currentEventState.nextTime > DateTime.UtcNow)
        {
            return false;
        }

        return true;
    }

    
    public static void ResetTime(BonusEvents eventName) {
        ResetTime((int)eventName);
    }
    /// <summary>
    /// Schedules the next firing refreshDelayInHours from now (6 h for StartBonus) and saves it
    /// under the event's key, so a later rebuild reads it back. Entries with a null key are only
    /// updated in memory.
    /// </summary>
    public static void ResetTime(int index) {
        bonusEventInfo[index].nextTime = DateTime.UtcNow.AddHours(bonusEventInfo[index].refreshDelayInHours);
        if (bonusEventInfo[index].key != null) {
            UnityEngine.PlayerPrefs.SetString(bonusEventInfo[index].key, bonusEventInfo[index].nextTime.ToString());
        }
    }


    /// <summary>
    /// Tracks an interval event on the caller's play-time clock; lastEventTime is the play time at
    /// which the countdown last restarted.
    /// </summary>
    public class PlayEventState {
        public PlayEvents eventName;
        public int numCoins;
        public float totalPlayTimeSec;
        float lastEventTime;

        public PlayEventState( PlayEvents eventName, int numCoins, float totalPlayTimeSec, float initialNegativeTime = 0f) {
            this.eventName = eventName;
            this.numCoins = numCoins;
            this.totalPlayTimeSec = totalPlayTimeSec;
            ResetTime( initialNegativeTime);
        }

        /// <summary>
        /// Called with the current play time after the reward is granted, so the full interval
        /// starts again.
        /// </summary>
        public void ResetTime(float currentPlayTime) {
            this.lastEventTime = currentPlayTime;
        }

        /// <summary>
        /// Example: interval 125, last event at 100, current 150 gives 125 - 50 = 75 remaining. If
        /// the current time is earlier than the last event (the clock restarted), it warns,
        /// restarts from now and returns the full interval.
        /// </summary>
        public float RemainingSeconds(float currentPlayTime) {
            float eventElapsedTime = currentPlayTime - lastEventTime;
            if(eventElapsedTime < 0) {
                WelrinorLog.Warn(" currentBonusTotalTime < 0 in: "  + eventName.ToString());
                ResetTime(currentPlayTime);
                eventElapsedTime = 0;
            }
            return totalPlayTimeSec - eventElapsedTime;
        }
    }

    public class IncBuyEventState{
        public IncBuyEvents eventName;
        int[] numCoins;

        public IncBuyEventState(IncBuyEvents eventName, int[] numCoins) {
            this.eventName = eventName;
            this.numCoins = numCoins;
        }
        
        /// <summary>
        /// A null table gives 0. An out-of-range index logs an error and returns the last entry, so
        /// with {5, 10, 20} index 7 gives 20.
        /// </summary>
        public int getCoins(int index){
            if(numCoins == null) return 0;
            if(index < 0 || index >= numCoins.Length) {
                UnityEngine.Debug.LogError("Index = " + index + " for event: " + eventName);
                return numCoins[numCoins.Length-1];
            }
            return numCoins[index];
        }
    }

    public class BonusEventState {
        public BonusEvents eventName;
        public ObscuredInt numCoins;
        public DateTime nextTime;
        public string key;
        public float refreshDelayInHours; // only use when it's fired
        public ConnectState needFbLogin;
        public bool playEventOnly;


        public BonusEventState(BonusEvents eventName, ObscuredInt numCoins, string key, float refreshDelayInHours, ConnectState needFbLogin = ConnectState.DONT_CARE, bool playEventOnly = false) {
            this.eventName = eventName;
            this.numCoins = numCoins;
            this.key = key;
            // With no saved value the default is the current time, so on first run the bonus is
            // already due. A saved value is parsed from the same ToString format that ResetTime
            // writes.
            this.nextTime = DateTime.Parse(UnityEngine.PlayerPrefs.GetString(key, DateTime.UtcNow.ToString()));
            this.refreshDelayInHours = refreshDelayInHours;
            this.needFbLogin = needFbLogin;
            this.playEventOnly = playEventOnly;
        }
    }

}
