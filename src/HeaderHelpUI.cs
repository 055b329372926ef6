/*
 * Shows a help caption above the screen by fading its CanvasGroup in, and fades it out again when
 * closed. Awake stores the alpha set in the scene as the full-visibility target. ShowHelp does
 * nothing while HelpPanelUI says help is off.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(CanvasGroup))]
public class HeaderHelpUI : MonoBehaviour {

    #region Private Variables
    private const float APPEAR_TIME = 0.5f;
    public Text text;
    CanvasGroup canvasGroup;
    float currentAlpha;
    #endregion

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // This starting alpha is both the fade-in end value and the fade-out start value. A
        // CanvasGroup authored at 0.8 therefore never fades past 0.8.
        currentAlpha = canvasGroup.alpha;
        gameObject.SetActive(false);
    }

    public void ShowHelp(string value)
    {
        if (!WelrinorSingletonScene<HelpPanelUI>.Instance.ShowHelp)
            return;

        gameObject.SetActive(true);
        text.text = value;

        LeanTween.value(gameObject, v => canvasGroup.alpha = v, 0, currentAlpha, APPEAR_TIME);
    }

    public void Close()
    {
        LeanTween.value(gameObject, v => canvasGroup.alpha = v, currentAlpha, 0, APPEAR_TIME / 2).setOnComplete(() => 
             {
                // The fade-out finishes later, so the object may already be destroyed by then.
                if (this != null && gameObject != null)
                    gameObject.SetActive(false);
             });
    }
}
