/*
 * Runs the first-run tutorial as a linear state machine driven by calls from other screens. Each
 * step method acts only while ShowHelp is true and state holds its expected value. It then shows a
 * hint image through helpPanel and a caption through headerHelpUI, and advances state. The order
 * is SelectPhoto 0, OpenCelebPlane 1, EditCeleb 2, ResizeFace 3, ClickSelfie 4, ShareSelfie 5,
 * SelfieFinished 6, BonusPlaneHelp 7, LotteryPlaneHelp 8 and FreeCoinsFinished 9. A call that
 * arrives out of order is ignored.
 */
using UnityEngine;
using Welrinor;

public class HelpPanelUI : WelrinorSingletonScene<HelpPanelUI> {

    public HelpPanelButton helpPanel;

    /// <summary>
    /// Null means the flag has not been computed yet; the ShowHelp getter fills it on first read.
    /// </summary>
    private bool? showHelp = null;
    public HeaderHelpUI headerHelpUI;
    /// <summary>
    /// Tutorial step counter. It only moves forward, except in AddCelebFaceFailed, and ends at 10,
    /// where no step matches.
    /// </summary>
    int state = 0;

    void Awake()
    {
        base.Awake();

        // For example, 6 levels and 4 sessions: Close calls OnClick, which deactivates the
        // overlay. The following SelectPhoto returns at once, because ShowHelp is false when both
        // counts are at least 2.
        if (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed() >= 6 &&
            WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() >= 4)
        {
            helpPanel.Close();
        }
    }

    public bool ShowHelp
    {
        get
        {
            // Computed once and cached for the life of this object. For example, 1 level played
            // and 5 sessions gives true, because either count below 2 enables help.
            if ( showHelp == null )
                showHelp = WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed () < 2 || WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() < 2;
            return (bool)showHelp;
        }
    }

    public void SelectPhoto()
    {
        if ( !ShowHelp || state != 0 )
            return;
        helpPanel.Hide( helpPanel.selectPhoto);
        headerHelpUI.ShowHelp("Select your photo");
        state++;
    }

    public void OpenCelebPlane()
    {
        if ( !ShowHelp || state != 1 )
            return;
        helpPanel.Hide( helpPanel.addCeleb );
        headerHelpUI.ShowHelp("Add bollywood celebrity");
        state++;
    }

    public void AddCelebFace()
    {
        if ( !ShowHelp || state != 2 )
            return;
        // Only updates the caption; state stays at 2, so EditCeleb or AddCelebFaceFailed can
        // follow.
        headerHelpUI.ShowHelp("Tap face to unlock and add");
    }

    public void AddCelebFaceFailed()
    {
        if ( !ShowHelp || state != 2 )
            return;
        // Steps back to 1 so that OpenCelebPlane passes its check, shows the celebrity hint again
        // and returns state to 2.
        state--;
        OpenCelebPlane();
    }

    public void EditCeleb()
    {
        if ( !ShowHelp || state != 2 )
            return;
        helpPanel.Hide(null);
        headerHelpUI.ShowHelp("Tap celebrity face to edit");
        state++;
    }

    public void ResizeFace()
    {
        if ( !ShowHelp || state != 3 )
            return;
        helpPanel.Hide(null);
        headerHelpUI.ShowHelp("Resize, rotate face for best fit");
        state++;
    }

    public void ClickSelfie()
    {
        if ( !ShowHelp || state != 4 )
            return;
        helpPanel.Hide( helpPanel.clickSelfie);
        headerHelpUI.ShowHelp("Click your selfie");
        state++;
    }

    public void ShareSelfie()
    {
        if ( !ShowHelp || state != 5 )
            return;
        helpPanel.Hide( helpPanel.clickSelfie);
        headerHelpUI.ShowHelp("Share your selfie with #BollywoodSelfie");
        state++;
    }

    public void SelfieFinished()
    {
        if ( !ShowHelp || state != 6)
            return;
        helpPanel.Hide( helpPanel.freeCoins);
        headerHelpUI.ShowHelp("Save heroine, tap Free Coins");
        state++;
    }

    public void BonusPlaneHelp()
    {
        if (!ShowHelp || state != 7)
            return;
        helpPanel.Hide(helpPanel.freeCoins);
        headerHelpUI.ShowHelp("Tap heart to save heroine");
        state++;
    }

    public void BonusPlaneHelpNotReady()
    {
        // Ends the tutorial display without checking ShowHelp or state, and without changing
        // state.
        End();
    }

    public void LotteryPlaneHelp()
    {
        if (!ShowHelp || state != 8)
            return;
        helpPanel.Hide(helpPanel.freeCoins);
        headerHelpUI.ShowHelp("Tap on card to show");
        state++;
    }

    public void FreeCoinsFinished()
    {
        if ( !ShowHelp || state != 9)
            return;
        End();
        // Raising state to 10 makes every later step call return early.
        state++;
    }

    void End()
    {
        helpPanel.Hide(null);
        headerHelpUI.Close();
    }
    
}
