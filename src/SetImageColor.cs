/*
 * Colours the Image at Start from a small palette chosen by imageColor. The button background is
 * picked at random once and kept in static fields, so every instance in the run shows the same
 * button colour.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Image))]
public class SetImageColor : MonoBehaviour
{
	public enum ImageColor
	{
		PlaneBackground,
		HeaderBackground,
		ButtonBackground,
		ScreenshotButtonBackground,
		HelpText
	}

	/// <summary>
	/// Channels are written as 0–255 and divided by MAX into Unity's 0–1 colour range.
	/// </summary>
	const float MAX = 255.0f;
	public ImageColor imageColor = ImageColor.PlaneBackground;
	Color planeBackgroundColor = new Color (249 / MAX, 234 / MAX, 224 / MAX);
	
		Color[] buttonBackgroundColorArr = new Color[]{new Color (240 / MAX, 240 / MAX, 240 / MAX),
		new Color (230 / MAX, 230 / MAX, 230 / MAX),
		Color.white,
		new Color (255 / MAX, 235 / MAX, 10 / MAX),
		new Color (75 / MAX, 255 / MAX, 46 / MAX),
		new Color (18 / MAX, 123 / MAX, 255 / MAX)
	};
	
	static Color buttonBackgroundColor = Color.white;
	/// <summary>
	/// Set by the first instance to run Awake, so later instances keep the colour already picked.
	/// </summary>
	static volatile bool initialized = false;
	
	void Awake ()
	{
		if (!initialized) {
			initialized = true;
			buttonBackgroundColor = Welrinor.WelrinorRandom.pickRandom<Color> (buttonBackgroundColorArr);
		}
	}
	
	void Start ()
	{
		GetComponent<Image>().color = GetColor();
	}
	
	public Color GetColor()
	{
		// HeaderBackground has no case of its own and falls through to white through default.
		switch (imageColor) {
		case ImageColor.PlaneBackground:
			return planeBackgroundColor;
		case ImageColor.ButtonBackground:
			return buttonBackgroundColor;
		case ImageColor.ScreenshotButtonBackground:
			return Color.white;
		case ImageColor.HelpText:
			return Color.white;
		default:
			return Color.white;
		}
	}
}
