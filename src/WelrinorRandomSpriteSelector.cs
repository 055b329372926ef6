/*
 * Each time it is enabled, sets the Image to a random sprite from the list, leaving it unchanged
 * when the list is empty or null.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Image))]
public class WelrinorRandomSpriteSelector : MonoBehaviour {

	public Sprite[] sprites;
	private Image image;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	void OnEnable () 
	{
		if (sprites != null && sprites.Length > 0) 
		{
			image.sprite = WelrinorRandom.pickRandom(sprites);
		}
	}
}
