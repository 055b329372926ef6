/*
 * Shows a promotional line picked at random from a fixed list.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent (typeof (Text))]
public class AdvertisementText : MonoBehaviour {
	Text myText;
	string[] textList = new string[]{
		 "Katrina Kaif loves this game",
		 "Salman Khan's favourite game, download now", 
		 "Bollywood Selfie recommends this game",
		 "Free today, Regular Price $1.99",
		 "Shahrukh is crazy about this game",
		 "Top game in bollywood",
		 "Download most famous game of bollywood",
		 "Get Sunny Leone favourite game now",
		 "Katrina Kaif 5 stars this",
		 "Katrina Kaif plays this (FREE today)"
	};

	void Awake()
	{
		myText = GetComponent<Text> ();
	}

	/// <summary>
	/// This runs on every enable rather than once, so reactivating the object can show a different
	/// line. Awake has already cached the Text before the first enable.
	/// </summary>
	void OnEnable()
	{
		myText.text = WelrinorRandom.pickRandom<string>(textList); 
	}
}
