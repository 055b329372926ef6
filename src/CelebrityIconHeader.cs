/*
 * Turns on the default header toggle once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CelebrityIconHeader : MonoBehaviour {

    public Toggle defaultToggle;

    void Start() {
        defaultToggle.isOn = true;
    }
}
