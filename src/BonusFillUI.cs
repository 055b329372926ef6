/*
 * Shows countdown progress toward one bonus event or play-time event and switches the UI to a
 * ready state when the time runs out. Every frame, Update calls Refresh to re-read the event's
 * next fire time or play state, then works out the seconds left. While time remains, it fills the
 * image with the elapsed fraction, hides the listed objects and shows the time left as text. At
 * zero it plays a sound once, fills the image, and either shows the listed objects or writes
 * "Ready". A coroutine removes destroyed objects from the list, and bonusReady makes the ready
 * branch run only once.
 */
using System;
using System.Collections;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class BonusFillUI : MonoBehaviour
{
    public CoinEventsManager.PlayEvents         playBonusEvent;
    public CoinEventsManager.BonusEvents        bonusEvent;
    public Image                                image; // will be filling 
    public Text                                 text;
    public Button                               interactiveButton;
    public bool CheckForDestroyedObjects = true;
    public System.Collections.Generic.List<GameObject> animatedObjToActivate;

    /// <summary>
    /// Only set for bonus events; play events keep playEventState instead.
    /// </summary>
    DateTime                                    fireTime;
    CoinEventsManager.PlayEventState            playEventState;
    bool                                        bonusReady;
    float                                       totalSeconds;

    void OnEnable ()
    {
        // Re-reads the event data whenever the component is turned on, including after Refresh has
        // disabled it.
        Refresh();
    }

    void Start()
    {

        if (CheckForDestroyedObjects)
            StartCoroutine(CheckNullListCoroutine());
    }

    IEnumerator CheckNullListCoroutine()
    {
        // Waiting until the end of the frame lets objects destroyed this frame compare equal to
        // null, so RemoveAll can drop them.
        yield return new WaitForEndOfFrame();
        if (animatedObjToActivate != null)
        {
            animatedObjToActivate.RemoveAll(item => item == null);
            // With the list gone, Update skips the objects and the ready state writes "Ready" to
            // the text.
            if (animatedObjToActivate.Count == 0)
                animatedObjToActivate = null;
        }
    }

    public void Refresh()
    {
        // The XOR is true only when exactly one field is None. Both unset or both set take the
        // error branch.
        if ((playBonusEvent == CoinEventsManager.PlayEvents.None) ^
            (bonusEvent == CoinEventsManager.BonusEvents.None))    // Only one event should be set.
        {
            if (bonusEvent != CoinEventsManager.BonusEvents.None)
            {
                fireTime = CoinEventsManager.BonusEventInfo[(int)bonusEvent].nextTime;
                // For example, refreshDelayInHours of 24 gives 86400 seconds, the full span that
                // the fill ratio is measured against.
                totalSeconds = CoinEventsManager.BonusEventInfo[(int)bonusEvent].refreshDelayInHours * 60f * 60f; // [hours]*[sec/hour]
            }
            else if (playBonusEvent != CoinEventsManager.PlayEvents.None)
            {
                // For PlayEvents
                playEventState = CoinEventsManager.PlayEventStateInfo[(int)playBonusEvent];
                totalSeconds = playEventState.totalPlayTimeSec;
            }

            // A negative total turns the component off, which stops Update from running.
            if (totalSeconds < 0)
            {
                WelrinorLog.Error(gameObject.name + " totalSeconds <= 0.");
                enabled = false;
            }
        }
        else
        {
            WelrinorLog.Error(gameObject.name + " Only one event should be set.");
            enabled = false;
        }
    }

    void Update()
    {
        float remainSeconds = 0;

        // Refreshing every frame picks up a new next time or play state once the event has fired
        // and been re-armed.
        Refresh();

        if (bonusEvent != CoinEventsManager.BonusEvents.None)
        {
            // Measured against UTC now, so the result becomes zero or negative once the fire time
            // has passed.
            remainSeconds = (float)(fireTime - DateTime.UtcNow).TotalSeconds;
        }
        else if(playBonusEvent != CoinEventsManager.PlayEvents.None)
        {
            // For play event playtimeSec is read from LocalAnalytics which is saved to disk.
            // So we read here every frame.
            remainSeconds = playEventState.RemainingSeconds(WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds());
        }

        if (remainSeconds > 0)
        {
            bonusReady = false;
            if (image != null)
            {
                // For example, totalSeconds 86400 with 21600 left gives 1 - 0.25 = 0.75.
                image.fillAmount = 1 - remainSeconds / totalSeconds;   // Should be some ratio between 0.0 and 1.0
            }
            if (animatedObjToActivate != null)
            {
                foreach (var item in animatedObjToActivate)
                {
                    if (item != null)
                    {
                        item.SetActive(false);
                    }
                    else
                    {
                        // A null entry is a destroyed object. This schedules the list to be pruned
                        // at the end of the frame.
                        StartCoroutine(CheckNullListCoroutine());
                        bonusReady = true;
                    }
                }
            }
            if (text != null)
                text.text = WelrinorStringLib.GetTimeString(new TimeSpan(0,0,(int)remainSeconds));
        }
        else
        {
            // bonusReady is cleared whenever time remains, so the sound and activation run on the
            // first frame at or past zero.
            if (!bonusReady)
            {
                // Play sound once.
                WelrinorSingletonSafe<AudioManager>.Instance.PlayBonusLotteryReady();
                bonusReady = true;
                if(image != null)
                    image.fillAmount = 1;
                if (animatedObjToActivate != null)
                {
                    // With objects to show, the text is cleared so it doesn't compete with them.
                    if (text != null)
                        text.text = string.Empty;
                    foreach (var item in animatedObjToActivate)
                    {
                        if (item != null)
                        {
                            item.SetActive(true);
                        }
                        else
                        {
                            StartCoroutine(CheckNullListCoroutine());
                            // Clearing the flag makes the ready branch, sound included, run again
                            // on the next frame after pruning.
                            bonusReady = false;
                        }
                    }
                }
                else
                if (text != null)
                    text.text = "Ready";
            }
        }
    }
}
