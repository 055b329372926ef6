/*
 * Tracks the one selected PhotoEditor and switches the scene between edit-mode and play-mode
 * objects. SelectMe is refused while the SavePhoto on the same object is capturing. DeSelect and
 * its wrappers restore the play-mode objects and the remembered header help state. Removal hides
 * the photo at once, destroys it at the end of the frame and then deselects. Static helpers map
 * price categories to base prices and labels.
 */
using UnityEngine;
using Welrinor;
using System.Collections;

public class SelfieController : WelrinorSingletonSafe<SelfieController>
{
	[HideInInspector]
	public PhotoEditor selectedPhoto;
	
	public GameObject[] editModeObjects;
	public GameObject playModeGameObject;
    public GameObject playModeCoinUI;
    public GameObject playModeHelpPanel;
    public GameObject headerHelpPanel;

    private SavePhoto savePhoto;
    private bool headerHelpPrevState;

	void Start()
	{
		// SavePhoto must be on the same GameObject, because SelectMe reads it.
		savePhoto = GetComponent<SavePhoto>();
	}

	/// <summary>
	/// Returns false and changes nothing while a capture runs. The chosen photo becomes the last
	/// sibling, so it draws on top.
	/// </summary>
	public bool SelectMe(PhotoEditor selectedPhoto)
	{
		if (!savePhoto.isScreenshotting)
		{
			WelrinorLog.Dbg("Selected photo:" + selectedPhoto.gameObject.name);
			bool firstSelection = this.selectedPhoto == null;
			this.selectedPhoto = selectedPhoto;
			this.selectedPhoto.transform.SetAsLastSibling();
			foreach (var gObj in editModeObjects)
			{
				gObj.SetActive(true);
			}
			playModeGameObject.SetActive(false);
            playModeCoinUI.SetActive(false);
            playModeHelpPanel.SetActive(false);
            // The header help state is remembered on the first selection and restored by DeSelect.
            if (firstSelection)
                headerHelpPrevState = headerHelpPanel.activeSelf;
            headerHelpPanel.SetActive(false);

            WelrinorSingletonScene<HelpPanelUI>.Instance.ResizeFace();
            return true;
		}
		return false;
	}

	public void DeSelect()
	{
        // Returns early when no SelfieController instance exists; every object below is
        // null-checked before use.
        if (!WelrinorSingletonSafe<SelfieController>.HasInstance)
            return;

        selectedPhoto = null;

        if (editModeObjects != null)
        {
            foreach (var gObj in editModeObjects)
            {
                if (gObj != null)
                {
                    gObj.SetActive(false);
                }
            }
        }

        if (playModeGameObject != null)
        {
            playModeGameObject.SetActive(true);
        }

        if (playModeCoinUI != null)
        {
            playModeCoinUI.SetActive(true);
        }

        if (playModeHelpPanel != null)
        {
            playModeHelpPanel.SetActive(true);
        }

        if (headerHelpPanel != null)
        {
            headerHelpPanel.SetActive(headerHelpPrevState);
        }

        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance)
        {
            WelrinorSingletonScene<HelpPanelUI>.Instance.ClickSelfie();
        }
	}

	public void DeSelectMe(PhotoEditor selectedPhoto)
	{
		// Deselects only when the given photo is the current one.
		if (this.selectedPhoto == selectedPhoto)
		{
			DeSelect();
		}
	}

	public void DeSelectForScreenshot()
	{
		if(selectedPhoto != null)
			DeSelectMe(selectedPhoto);
	}

	public void RemoveButtonPressed()
	{
		if (selectedPhoto != null)
		{
			selectedPhoto.gameObject.SetActive(false);
		}
        StartCoroutine(DestroySelectedPhoto());
	}

	public void FlipButtonPressed()
	{
		if (selectedPhoto != null)
		{
			selectedPhoto.Flip();
		}
	}

    IEnumerator DestroySelectedPhoto()
    {
        // Unity defers Destroy, so selectedPhoto still compares non-null afterwards and the
        // deselect below clears it.
        yield return new WaitForEndOfFrame();
        if (selectedPhoto != null)
        {
            Destroy(selectedPhoto.gameObject);
        }
        WelrinorSingletonSafe<AudioManager>.Instance.CelebrityDeleted();
        DeSelectForScreenshot();
    }

	public void DeleteMode(bool enter)
	{
		if (selectedPhoto != null)
		{
			// Assumes the selected photo carries a CelebrityImage component.
			var ci = selectedPhoto.gameObject.GetComponent<CelebrityImage>();
			ci.DeleteMode(enter);
		}
	}
	
	public void FlipMode(bool enter)
	{
		if (selectedPhoto != null)
		{
			selectedPhoto.gameObject.GetComponent<CelebrityImage>().FlipMode(enter);
		}
	}

	/// <summary>
	/// FREE costs 0, BRONZE 25, SILVER 50 and GOLD 100; any other value logs an error and costs 0.
	/// </summary>
	public static int GetBasePrice(CelebrityIconInfo.PriceCategory price)
	{
		int basePrice;
		switch (price)
		{
		case CelebrityIconInfo.PriceCategory.FREE:
			basePrice = 0;
			break;
		case CelebrityIconInfo.PriceCategory.BRONZE:
			basePrice = 25;
			break;
		case CelebrityIconInfo.PriceCategory.SILVER:
			basePrice = 50;
			break;
		case CelebrityIconInfo.PriceCategory.GOLD:
			basePrice = 100;
			break;
		default:
			WelrinorLog.Error("Invalid price category: " + price);
			basePrice = 0;
			break;
		}
		
		return basePrice;
	}
	
	/// <summary>
	/// Unknown categories log an error and get the label Enjoy.
	/// </summary>
	public static string GetPriceLabel(CelebrityIconInfo.PriceCategory priceCategory)
	{
		string priceStr;
		switch (priceCategory)
		{
		case CelebrityIconInfo.PriceCategory.FREE:
			priceStr = "Free";
			break;
		case CelebrityIconInfo.PriceCategory.BRONZE:
			priceStr = "Bronze";
			break;
		case CelebrityIconInfo.PriceCategory.SILVER:
			priceStr = "Silver";
			break;
		case CelebrityIconInfo.PriceCategory.GOLD:
			priceStr = "Gold";
			break;
		default:
			WelrinorLog.Error("Invalid price category: " + priceCategory);
			priceStr = "Enjoy";
			break;
		}

		return priceStr;
	}

	/// <summary>
	/// Instance overload that forwards the icon's price category.
	/// </summary>
	public int GetBasePrice(CelebrityIconInfo iconInfo)
	{
		return GetBasePrice(iconInfo.price);
	}
}
