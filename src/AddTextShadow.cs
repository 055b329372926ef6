/*
 * Styles a UI Text as black with a translucent white outline, offset two units right and two down,
 * and applies this in edit mode as well as in play.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text), typeof (Outline))]
[ExecuteInEditMode]
public class AddTextShadow : MonoBehaviour
{
	private const int MAX = 255;
	private Text text;
	private Outline outline;

	private Color headingOutlineColor = new Color (1, 1, 1, 0.65f);

	void Awake()
	{
		text = GetComponent<Text> ();
		outline = GetComponent<Outline> ();
	}

	void Start()
	{
		text.color = Color.black;

		outline.effectColor = headingOutlineColor;
		outline.effectDistance = new Vector2 (2, -2);
	}
}
