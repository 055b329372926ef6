/*
 * Insets a RectTransform by border units on all four sides. The inset is reapplied in the next
 * Update after enabling, a size change or SetNewBorder.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class SetBorder : MonoBehaviour
{

	public float border=100;
	RectTransform rt;
	bool triggerRefresh;

	void Awake()
	{
		rt=GetComponent<RectTransform>();
	}

	void OnRectTransformDimensionsChange()
	{
		QueueRefresh ();
	}

	void OnEnable()
	{
		QueueRefresh ();
	}

	public void SetNewBorder(float val)
	{
		border = val;
		QueueRefresh ();
	}

	public void QueueRefresh()
	{
		triggerRefresh=true;
	}

	void Update ()
{
		if (triggerRefresh) {
			// A negative offsetMax pulls the top-right corner in and a positive offsetMin pushes
			// the bottom-left corner in, so border 100 sits 100 units inside the anchor rectangle
			// on each side.
			rt.offsetMax = new Vector2 (-border, -border);
			rt.offsetMin = new Vector2 (border, border);
			triggerRefresh=false;

						}
	}
}
