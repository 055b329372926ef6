/*
 * On enable, shows the save button only when saving to gallery is off.
 */
using UnityEngine;
using Welrinor;

public class SaveButtonUIVisibility : MonoBehaviour {

    public GameObject saveButtonObj;

    void OnEnable() {
        if (saveButtonObj != null) {
            saveButtonObj.SetActive(!WelrinorSingleton<Setting>.Instance.userSetting.saveToGallery);
        }
    }
}
