/*
 * Keeps an AspectRatioFitter's ratio equal to the width over height of the Image's sprite. It
 * recomputes at most once per frame, in the Update after enabling or after QueueRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode, RequireComponent(typeof(AspectRatioFitter), typeof(Image))]
public class SetAspectRatio : MonoBehaviour
{
	Image myImage;
	AspectRatioFitter myFitter;
	float existingRatio;
	
	bool triggerRefresh;

	public SetAspectRatio()
	{
	
	}

	void Awake()
	{
		myImage = GetComponent<Image>();
		myFitter = GetComponent<AspectRatioFitter>();
	}

	void OnEnable()
	{
		QueueRefresh();
	}
	

	public void QueueRefresh()
	{
		triggerRefresh = true;
	}

	void Update()
	{
		if (triggerRefresh)
		{
			Refresh ();
			triggerRefresh = false;
		}
	}

	protected void Refresh()
	{
		// With no sprite the previous ratio stays; a 200x100 sprite gives 2.
		var ratio = existingRatio;
		if (myImage != null && myImage.sprite != null)
		{
			ratio = myImage.sprite.rect.width/myImage.sprite.rect.height;
		}
		
		// The fitter is written only when the ratio actually changed.
		if (ratio != existingRatio)
		{
			myFitter.aspectRatio = ratio;
			existingRatio = ratio;
		}
	}
}
