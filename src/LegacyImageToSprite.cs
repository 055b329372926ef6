/*
 * Copies the sprite of a hidden SpriteRenderer into a UI Image every frame, also in edit mode, and
 * shows the Image only while a sprite is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image), typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class LegacyImageToSprite : MonoBehaviour 
{
	private Image img;
	private SpriteRenderer sr;

	// Use this for initialization
	void Start () 
	{
		this.img = this.GetComponent<Image>();
		this.sr = this.GetComponent<SpriteRenderer>();
		this.sr.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		img.sprite = sr.sprite;
		if (img.sprite == null)
		{
			img.enabled = false;
		}
		else
		{
			img.enabled = true;
		}
	}
}
