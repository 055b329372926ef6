/*
 * Makes its Button interactable again every time the object is enabled, whatever disabled it
 * earlier.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent( typeof(Button))]
public class InteractMe : MonoBehaviour {

    Button button;

    void Awake () {
        button = GetComponent<Button>();
    }

    void OnEnable()
    {
        WelrinorLog.Dbg(gameObject.name + " ensuring interactable.. ");
        button.interactable = true;
    }
	
}
