/*
 * Drives the hint overlay for the help tutorial. A click, or Close, hides the overlay and asks
 * HelpPanelUI to run its first step. Hide turns off all five hint images and can then show one of
 * them with its animation running.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class HelpPanelButton : WelrinorButtonBase {

    public Image selectPhoto;
    public Image addCeleb;
    public Image clickSelfie;
    public Image freeCoins;
    public Image buyCoins;


    public void Close()
    {
        OnClick();
    }

    /// <summary>
    /// Close goes through this same path, so both routes deactivate the overlay before
    /// HelpPanelUI.SelectPhoto runs.
    /// </summary>
    protected override void OnClick()
    {
        gameObject.SetActive(false);
        WelrinorSingletonScene<HelpPanelUI>.Instance.SelectPhoto();
    }

    public void Hide(Image toShow = null)
    {
        selectPhoto.enabled = false;
        addCeleb.enabled = false;
        clickSelfie.enabled = false;
        freeCoins.enabled = false; 
        buyCoins.enabled = false;
        if (toShow != null)
        {
            ActiveImage();
            toShow.enabled = true;
            toShow.GetComponent<Animator>().enabled = true;
        }

    }

    /// <summary>
    /// Shows the overlay without letting it take input. Turning off interactable, raycast blocking
    /// and the object's own Image leaves only the hint visible, and touches pass through to the UI
    /// below.
    /// </summary>
    void ActiveImage()
    {
        gameObject.SetActive(true);
        CanvasGroup group = gameObject.GetComponent<CanvasGroup>();
        group.interactable = false;
        group.blocksRaycasts = false;
        gameObject.GetComponent<Image>().enabled = false;
    }

}
