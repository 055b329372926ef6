/*
 * Imports a player photo from the camera or the gallery through UM_Camera and applies it to
 * imageToSet. The import button stays disabled until HandleOnImagePicked receives a result. On
 * success the picked texture becomes a sprite, and the two aspect-ratio components refresh on
 * later frames. Screen orientation is then fitted to the image, and the help tutorial moves to its
 * celebrity step. toDestroy owns the current texture, which is released on the next pick or in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Welrinor;

public class ImportPhoto : WelrinorEventsBehaviour {

    public Image imageToSet;
    public RawImage rawImageToSet;
    public enum ImportMode
    {
        CAMERA,
        GALLERY
    }
    public Button importButtonToDisable;
    public SetTargetAspectRatio framePhotoRatio;
    SetAspectRatio playerPhotoRatio;
    Texture2D toDestroy ;

    void Start()
    {
        base.Start();
        // playerPhotoRatio stays null when no image is assigned; RefreshAspectRatio checks for
        // that.
        if ( imageToSet != null)
            playerPhotoRatio = imageToSet.GetComponent<SetAspectRatio>();
    }

    public void ImportFromGallery()
    {
        WelrinorLog.Dbg("Importing image from Gallery.");
        ImportPhotoInternal(ImportMode.GALLERY);
    }

    public void ImportFromCamera()
    {
        ImportPhotoInternal(ImportMode.CAMERA);
    }

    public void ImportPhotoInternal( ImportMode mode )
    {
        WelrinorLog.Dbg("Importing image from " + mode.ToString());
        // Disabling the button stops a second tap from starting another pick. HandleOnImagePicked
        // enables it again for both success and failure.
        importButtonToDisable.interactable = false;

        GoogleAnalytics.Client.SendEventHit("ImportPhoto", mode.ToString(), string.Empty, -1);

        // The picker call is handed to DelayFrame as a callback instead of running inside this
        // call.
        WelrinorSingleton<WelrinorQuick>.Instance.DelayFrame ( ()=>
                                                     {
            if ( mode == ImportMode.CAMERA )
            {
                UM_Camera.instance.GetImageFromCamera();
            }
            else if ( mode == ImportMode.GALLERY )
            {
                UM_Camera.instance.GetImageFromGallery();
            }
        });

        
    }

    protected override void AddEvents()
    {
        base.AddEvents();
        // Both subscribing and unsubscribing use this same handler, so RemoveEvents can detach it.
        UM_Camera.instance.OnImagePicked += HandleOnImagePicked;
    }

    protected override void RemoveEvents()
    {
        base.RemoveEvents();
        //remove event if not removed already
        if ( UM_Camera.HasInstance )
            UM_Camera.instance.OnImagePicked -= HandleOnImagePicked;
    }

    void HandleOnImagePicked(UM_ImagePickResult result)
    {
        importButtonToDisable.interactable = true;
        // A null result, a missing image or a failed pick all take the else branch: an error sound
        // and a retry toast, with the previous photo left in place.
        if ( result != null && result.image != null && result.IsSucceeded )
        {
            WelrinorLog.Info (  "Success-Image is picked" );
            // Only the last picked texture is kept; the previous one and its sprite are destroyed
            // before replacing them.
            if ( toDestroy != null)
                Destroy( imageToSet.sprite);
            CleanTexture();
            // From here on, toDestroy refers to the new texture, so the next pick or OnDestroy
            // destroys it.
            toDestroy = result.image;
            imageToSet.sprite = WelrinorUILib.spriteFromTexture2d( result.image);
            // Both refreshes run after a frame has passed, so they see the new sprite rather than
            // the old one.
            StartCoroutine( RefreshAspectRatio());
            SetOrientation(result.image);
            WelrinorSingletonScene<HelpPanelUI>.Instance.OpenCelebPlane();
        }
        else
        {
            WelrinorLog.Warn("Fail - Failed to load image" );
            WelrinorSingletonSafe<AudioManager>.Instance.ErrorSound();
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show("Error - Please retry");
        }

    }

    void OnDestroy()
    {
        base.OnDestroy();
        CleanTexture();
    }

    void CleanTexture()
    {
        if ( toDestroy != null)
            Destroy( toDestroy);
    }

    void SetOrientation( Texture2D image )
    {
        WelrinorLog.Warn("SetOrientation: " + image.width + " , " + image.height + " Max: " + WelrinorSingleton<AppData>.Instance.MaxImageSize );
        // With fixed rotation, a wide image forces LandscapeLeft and a tall one forces Portrait. A
        // square image leaves the orientation unchanged. For example, 1920x1080 gives
        // LandscapeLeft.
        if(WelrinorSingleton<AppData>.Instance.KeepRotationFixed()) 
        {
            if(image.width>image.height)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;

            }
            else if(image.width<image.height)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                
            }
        }
        else
        {
            WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(1, () => 
                                                        {
                // By the time the delayed action runs, the texture may have been destroyed by
                // another pick; the Unity null check then skips the toast.
                if ( image != null )
                    ShowRotateToast(image);
            });
            
        }
    }

    void ShowRotateToast ( Texture2D image )
    {
        // The toast appears when image shape and screen shape disagree. For example, a 1080x1920
        // image on a 1920x1080 screen gives false ^ true, which is true. A square image on a wide
        // screen also shows it.
        if ((image.width > image.height) ^ (Screen.width > Screen.height))
        {
            WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor( "Rotate device");
        }
    }

    /// <summary>
    /// Refreshes the player photo one frame later and the frame ratio one frame after that, so the
    /// two refreshes always run in this order.
    /// </summary>
    IEnumerator RefreshAspectRatio()
    {
        yield return null;
        if ( playerPhotoRatio != null )
            playerPhotoRatio.QueueRefresh();
        yield return null;
        if ( framePhotoRatio != null )
            framePhotoRatio.QueueRefresh();
    }

}
