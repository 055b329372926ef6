/*
 * Keeps an AspectRatioFitter at the ratio of a RawImage size given by the caller through
 * QueueRefresh rather than read from the texture. The change is applied in the next Update. Width
 * and Height expose the last size given, and SetTargetAspectRatio reads them.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(RawImage))]
[ExecuteInEditMode]
public class SetAspectRatioRaw : MonoBehaviour
{
	RawImage myRawImage;
	AspectRatioFitter myFitter;
	float existingRatio;
	
	bool triggerRefresh;
	Vector2 imgSize;

	public float Width {
		get { return imgSize.x;}
	}

	public float Height { get { return imgSize.y;}}

	public SetAspectRatioRaw()
	{
	
	}

	void Awake()
	{
		myRawImage = GetComponent<RawImage>();
		myFitter = GetComponent<AspectRatioFitter>();
		imgSize=Vector2.zero;
	}
	
	void OnEnable()
	{
		// Re-queues the stored size, so re-enabling reapplies the last size given, or a zero size
		// before any call.
		QueueRefresh (imgSize);
	}
	
	public void QueueRefresh(Vector2 imgSize)
	{
		triggerRefresh = true;
		this.imgSize = imgSize;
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
		// A zero size means no size is known yet, so the previous ratio is kept; a size of 400x200
		// gives 2.
		if (myRawImage != null && imgSize!=Vector2.zero)
		{
			ratio = imgSize.x/imgSize.y;
		}
		
		if (ratio != existingRatio)
		{
			myFitter.aspectRatio = ratio;
			existingRatio = ratio;
		}
	}
}
