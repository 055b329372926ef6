/*
 * Lets the user pick a gallery image, shows it, and mails it once the terms box is checked. Check
 * enables the upload button only when the box is on and a sprite is present. It runs on enable, on
 * each checkbox change and after a successful pick.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class UploadPanelUI : MonoBehaviour {

    public Button uploadButton;

    public Image img;

    public Toggle termsCheckBox;

    void OnEnable() {        
        Check();
    }

    public void UploadButtonPressed() {
        if (img.sprite != null) {
            UM_ShareUtility.SendMail("Bollywood Selfie Sticker", "Hello, Please add this sticker to Bollywood Selfie database. I've the right to share this sticker.", "stickers@selfie.example", img.sprite.texture);
        }
    }

    public void ImportButtonPressed() {
        // The handler subscribes on each import and removes itself at the first result, so each
        // import gets one callback.
        SA_Singleton<UM_Camera>.instance.OnImagePicked += HandleOnImagePicked;
        WelrinorSingleton<WelrinorQuick>.Instance.DelayFrame(delegate() {
            SA_Singleton<UM_Camera>.instance.GetImageFromGallery();
        });
    }

    public void AcceptTermsCheckboxChange(bool value) {
        Check();
    }

    void Check() {
        uploadButton.interactable = termsCheckBox.isOn && img.sprite != null;
    }

    void HandleOnImagePicked(UM_ImagePickResult res){
        SA_Singleton<UM_Camera>.instance.OnImagePicked -= HandleOnImagePicked;
        if(res.IsSucceeded){
            img.sprite = WelrinorUILib.spriteFromTexture2d(res.image);
            Check();
        } else {            
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show("Image upload failed, please retry");
        }
    }
}
