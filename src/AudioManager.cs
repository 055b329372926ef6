/*
 * Turns UI and game events into sound effects. Each public method writes a debug log line and
 * then, if CanPlaySound allows it, passes one clip to one of two serialized sources. ClickSource
 * holds the interface sounds and ActionsSoundSource holds the game-action sounds. Some events
 * reuse another event's method, so they share its clip and its sound check. Nothing plays while
 * the Setting singleton is missing or the user has turned sound off.
 */
using UnityEngine;
using Welrinor;
using Parse;

public class AudioManager : WelrinorSingletonSafe<AudioManager> {
    /// <summary>
    /// Assigned in the inspector; every interface-sound method passes one of this source's own clip
    /// fields back into its CheckPlay.
    /// </summary>
    [SerializeField]
    private ClickSource clickSource;
    /// <summary>
    /// Source for game-action clips; every call on it in this class passes the same 0.7f second
    /// argument along with the clip.
    /// </summary>
    [SerializeField]
    private ActionsSoundSource actionsSoundSource;

    public void PlaneOpen()
    {
        WelrinorLog.Dbg("PlaneOpen");
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.planeOpen);
        }

    }
    public void PlaneClose()
    {
        WelrinorLog.Dbg("PlaneClose");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.planeClose);
        }
    }

    public void Clicked()
    {
        WelrinorLog.Dbg("Clicked");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.click);
        }
    }
    public void SocialShareClicked()
    {
        WelrinorLog.Dbg("SocialShareClicked");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.socialClick);
        }
    }
    public void HeaderTabChanged()
    {
        WelrinorLog.Dbg("HeaderTabChanged");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.iconHeaderTabClick);
        }
    }
    public void ErrorSound()
    {
        WelrinorLog.Dbg("ErrorSound");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.errorSound);
        }
    }
    /// <summary>
    /// Screenshots have no clip of their own and reuse the click sound, so the sound check happens
    /// inside Clicked.
    /// </summary>
    public void ScreenshotClicked() {
        WelrinorLog.Dbg("ScreenshotClicked");
        
        Clicked();
    }
    public void ToggleSelected()
    {
        WelrinorLog.Dbg("ToggleSelected");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.toggleSelected);
        }
    }
    public void ToggleDeSelected()
    {
        WelrinorLog.Dbg("ToggleDeSelected");
        
        if (CanPlaySound()) {
            clickSource.CheckPlay(clickSource.toggleDeSelected);
        }
    }

    /// <summary>
    /// Game-action methods follow one pattern: log, check the sound setting, then play one clip on
    /// actionsSoundSource.
    /// </summary>
    public void CoinAdded()
    {
        WelrinorLog.Dbg("CoinAdded");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.coinsAdded, 0.7f);
        }
    }
    public void CelebrityUnlocked() {
        WelrinorLog.Dbg("CelebrityUnlocked");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.photoUnlocked, 0.7f);
        }
    }
    public void CelebrityAdded() {
        WelrinorLog.Dbg("CelebrityAdded");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.photoAdded, 0.7f);
        }
    }
    public void CelebrityDeleted() {
        WelrinorLog.Dbg("CelebrityDeleted");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.photoDeleted, 0.7f);
        }
    }
    public void PlayBonusLotteryReady() {
        WelrinorLog.Dbg("PlayBonusLotteryReady");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.playBonusLotteryReady, 0.7f);
        }
    }
    public void LotteryCardHit() {
        WelrinorLog.Dbg("LotteryCardHit");
        if (CanPlaySound()) {
            // pickRandom chooses one clip from lotteryhitNew on every hit, so repeated hits can
            // sound different.
            actionsSoundSource.CheckPlay(WelrinorRandom.pickRandom(actionsSoundSource.lotteryhitNew), 0.7f);
        }
    }
    public void LotteryCardMiss() {
        WelrinorLog.Dbg("LotteryCardMiss");
        if (CanPlaySound()) {
            // Misses also pick one clip at random, from lotteryMissNew.
            actionsSoundSource.CheckPlay(WelrinorRandom.pickRandom(actionsSoundSource.lotteryMissNew), 0.7f);
        }
    }

    /// <summary>
    /// Lack of coins is signalled with the general error sound, which applies its own sound check.
    /// </summary>
    public void NotEnoughCoins() {
        WelrinorLog.Dbg("NotEnoughCoins");
        ErrorSound();
    }
    public void PopupOpen() {
        WelrinorLog.Dbg("PopupOpen");
        if (CanPlaySound()) {
            actionsSoundSource.CheckPlay(actionsSoundSource.popupOpen, 0.7f);
        }
    }
    public void PopupClose() {
    }
    #region helper functions
    /// <summary>
    /// Because &amp;&amp; short-circuits, Instance is only read after HasInstance reports a Setting
    /// singleton, so with no settings object the answer is simply false.
    /// </summary>
    private bool CanPlaySound(){
        return (WelrinorSingleton<Setting>.HasInstance && WelrinorSingleton<Setting>.Instance.userSetting.soundOn);
    }
    #endregion
}///audiomanager
