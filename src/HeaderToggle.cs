/*
 * Turns a Toggle into a header tab. On enable it fills price labels for paid categories, joins
 * buggyGroup and listens for changes. Switching on enlarges the tab through its LayoutElement,
 * shows selectedGameObject, plays a tab sound and tells CelebrityManager which price category was
 * picked. Switching off shrinks the tab back.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement), typeof(Toggle))]
public class HeaderToggle : MonoBehaviour {

    private const float defaultWidth = 220f;

    private const float selectedWidth = 260f;

    private const float defaultHeight = 100f;

    private const float selectedHeight = 120f;

    public ToggleGroup buggyGroup;

    public CelebrityIconInfo.PriceCategory priceCategory;

    public Text labelOff;

    public Text labelOn;
    
    public Text numCoins;

    public GameObject selectedGameObject;

    LayoutElement layoutElement;

    Toggle toggle;

    /// <summary>
    /// Last value handled. Because it starts false, an initial off event is ignored.
    /// </summary>
    bool currentValue;

    void Awake() {
        layoutElement = GetComponent<LayoutElement>();
        toggle = GetComponent<Toggle>();
        currentValue = false;
    }

    void OnEnable() {
        if (priceCategory != CelebrityIconInfo.PriceCategory.FREE) {
            labelOn.text = SelfieController.GetPriceLabel(priceCategory);
            labelOff.text = SelfieController.GetPriceLabel(priceCategory);
            numCoins.text = SelfieController.GetBasePrice(priceCategory).ToString();
        }
        toggle.group = buggyGroup;
        // The listener is removed in OnDisable, so repeated enables do not add it twice.
        toggle.onValueChanged.AddListener(onValueChanged);
    }

    void OnDisable() {
        if (toggle != null && toggle.onValueChanged != null) {
            toggle.onValueChanged.RemoveListener(onValueChanged);
        }
    }

    public void onValueChanged(bool value) {
        if (value == currentValue) {
            WelrinorLog.Dbg(gameObject + " Ignoring value : " + value, null);
            return;
        }
        currentValue = value;
        WelrinorLog.Dbg(gameObject + " changed to: " + value, null);
        selectedGameObject.SetActive(value);
        // A selected tab is 260 by 120 and any other tab is 220 by 100.
        layoutElement.preferredWidth = value ? selectedWidth : defaultWidth;
        layoutElement.preferredHeight = value ? selectedHeight : defaultHeight;
        if (value) {
            WelrinorSingletonSafe<AudioManager>.Instance.HeaderTabChanged();
            WelrinorSingletonSafe<CelebrityManager>.Instance.TabSelected(priceCategory);
        }
    }
}
