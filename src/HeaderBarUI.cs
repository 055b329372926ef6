/*
 * Sets up a panel header from inspector flags in Start and handles its close, treasure and coins
 * buttons. The treasure and coins buttons first close parentToClose and then open their own panel.
 * ExecuteInEditMode also runs Start in the editor.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class HeaderBarUI : MonoBehaviour {

    public string heading = "Heading";

    public GameObject parentToClose;

    public bool showCoinsButton = true;

    public bool showClose = true;

    public GameObject drawingCanvasPanel;

    public bool showTreasure;
    
    public bool dismissHeading;

    public GameObject coinsButton;

    public Text headingText;

    public Button closeButton;

    public Button treasureButton;

    public BonusPanelUI bonusPlaneUI;

    public ShoppingPanelUI shoppingPlaneUI;

    void Start() {
        // Close and treasure share the header slot. If both are set, close wins and showTreasure
        // is turned off.
        if (showClose && showTreasure) {
            WelrinorLog.Warn("Both showClose and showTreasure are true in: " + gameObject.name, null);
            showTreasure = false;
        }
        coinsButton.SetActive(showCoinsButton);
        headingText.text = heading;
        closeButton.gameObject.SetActive(showClose);
        treasureButton.gameObject.SetActive(showTreasure);
        // The heading's Animator needs a trigger named Dismiss.
        if (dismissHeading)
            headingText.GetComponent<Animator>().SetTrigger("Dismiss");
    }

    public void CloseButtonPressed() {
        if (parentToClose != null) {
            parentToClose.SetActive(false);
        }
    }

    public void TreasureButtonPressed() {
        CloseButtonPressed();
        bonusPlaneUI.gameObject.SetActive(true);
    }

    public void CoinsButtonPressed() {
        CloseButtonPressed();
        shoppingPlaneUI.gameObject.SetActive(true);
    }
}
