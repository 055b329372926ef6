// Stand-in for Android Native's +1 button (AN_PlusButton): a native overlay here kept as an object the host can click. A plain stand-in, no device.
using System;
using UnityEngine;

public enum AN_PlusBtnSize { SIZE_SMALL, SIZE_MEDIUM, SIZE_TALL, SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_NONE, ANNOTATION_INLINE, ANNOTATION_BUBBLE }

public class AN_PlusButton
{
	/// Host hook: the button made last (null: none).
	public static AN_PlusButton Last;

	public readonly string Url;
	public bool IsShown { get; private set; }
	public TextAnchor Gravity { get; private set; }
	public event Action ButtonClicked = delegate { };

	public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
	{
		Url = url;
		Last = this;
		Debug.Log("[AN_PlusButton] created for " + url);
	}

	public void SetGravity(TextAnchor gravity) { Gravity = gravity; }
	public void Show() { IsShown = true; Debug.Log("[AN_PlusButton] shown"); }
	public void Hide() { IsShown = false; Debug.Log("[AN_PlusButton] hidden"); }
	public void Refresh() { }

	/// Host hook: a tap on the button; only a shown button takes it.
	public bool Click()
	{
		Debug.Log("[AN_PlusButton] click" + (IsShown ? "" : " ignored: hidden"));
		if (IsShown) ButtonClicked();
		return IsShown;
	}
}
