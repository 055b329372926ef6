/*
 * While this component is enabled, the coins button is hidden, either by deactivating its
 * GameObject or by disabling only the Button component, as mode selects. It is restored when the
 * component is disabled. ExecuteInEditMode makes this happen in the editor as well.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

[ExecuteInEditMode]
public class HideShoppingButton : MonoBehaviour {

    public Button globalCoinsUIButton;
    public HideMode mode;

    void Awake()
    {
        // Falls back to the GlobalCoinsUI Button when no button was assigned in the inspector and
        // that instance exists.
        if ( globalCoinsUIButton == null && WelrinorSingletonScene<GlobalCoinsUI>.HasInstance )
            globalCoinsUIButton = WelrinorSingletonScene<GlobalCoinsUI>.Instance.gameObject.GetComponent<Button>();
    }

    void OnEnable()
    {
        SetValue(false);
    }

    void OnDisable()
    {
        SetValue(true);
    }

    void SetValue( bool value )
    {
        if ( globalCoinsUIButton == null )
        {
            WelrinorLog.Error( gameObject.name + " globalCoinsUIButton is null, not setting the value");
            return;
        }
        
        if ( mode == HideMode.GAMEOBJECT )
        {
            globalCoinsUIButton.gameObject.SetActive(value);
        }
        else if ( mode ==HideMode.BUTTON )
        {
            globalCoinsUIButton.enabled= value;
            
        }
    }

    public enum HideMode
    {
        GAMEOBJECT,
        BUTTON
    }
}
