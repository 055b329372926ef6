/*
 * Every frame, including in edit mode, enables the Image only while it has a sprite, and fetches
 * the Image again if the reference is missing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[ExecuteInEditMode]
public class ImageNoneCheck : MonoBehaviour
{
	private Image img;

	void Start()
	{
		img = GetComponent<Image> ();
	}

	void Update()
	{
		if (img != null) {
			if (img.sprite != null) {
				img.enabled = true;
			} else {
				img.enabled = false;
			}
		} else {
			Start ();
		}
	}
}
