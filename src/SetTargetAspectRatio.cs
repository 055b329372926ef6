/*
 * Sets this object's AspectRatioFitter to the aspect ratio of a target Image or SetAspectRatioRaw,
 * widened by an optional SetBorder's border on every side. This frame then matches the target plus
 * its border. The ratio is recomputed in the Update after enabling, resizing or QueueRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(AspectRatioFitter))]
public class SetTargetAspectRatio : MonoBehaviour
{
	public SetBorder borderValueObj;
	public Image targetImage;
	public SetAspectRatioRaw targetRawImage;
	bool triggerRefresh;

	AspectRatioFitter myFitter;

	float existingRatio;

	public SetTargetAspectRatio()
	{
	
	}


	public void QueueRefresh()
	{
		triggerRefresh = true;
	}

	void Awake()
	{
		myFitter = GetComponent<AspectRatioFitter>();
	}

	void OnEnable()
	{
		QueueRefresh();
	}

	void OnRectTransformDimensionsChange()
	{
		QueueRefresh();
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
		var ratio = existingRatio;
		
		var border = 0f;

		if (borderValueObj != null) {
			border = borderValueObj.border;
		}

		// targetImage wins over targetRawImage; if both are null the ratio is unchanged. A 300x100
		// image with border 50 gives 400/200 = 2.
		if (targetImage != null) {
			var rect = targetImage.GetPixelAdjustedRect();
			ratio = (rect.width + 2 * border) / (rect.height + 2 * border);
	
		} else if (targetRawImage != null) {
			ratio = (targetRawImage.Width + 2 * border) / (targetRawImage.Height + 2 * border);
		}
		if (ratio != existingRatio)
		{
			myFitter.aspectRatio = ratio;
			existingRatio = ratio;
		}
	}
}
