/*
 * Flickers a UI Image through random sprites for a limited time. Start gathers the sprite pool,
 * and Update swaps the image's override sprite at random intervals until MAX_TIME seconds have
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Welrinor;

public class ImagesToSet : MonoBehaviour {
	public int index;
	public Sprite[] sprites;
	public string[] randomResources;

	Image img;
	float nextFlipTime;
	public float swapTime = 0.5f;

    public float decrement = 0.05f;
    public float MAX_TIME = 1.8f;
    float start;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();
		nextFlipTime = Time.time;
        start = Time.time;

		// Listed resource paths replace the inspector sprites entirely.
		if (randomResources.Length > 0) {
			List<Sprite> lsSprites = new List<Sprite> ();
			foreach (string s in randomResources) {
				lsSprites.AddRange (Resources.LoadAll<Sprite>(s));
			}
			sprites = lsSprites.ToArray ();
		}
	}

	void UpdateFlip() {
		nextFlipTime = Time.time + swapTime;
        nextFlipTime = Time.time + Random.Range(0.1f, 0.8f);
    }
	
	// Update is called once per frame
	void Update () {
        // With the default 1.8, the component disables itself, leaving the last sprite showing.
        if(Time.time - start > MAX_TIME) {
            Debug.Log("---  " + (Time.time - start).ToString());
            this.enabled = false;
            return;
        }

		if (Time.time > nextFlipTime) {
			UpdateFlip ();
			img.overrideSprite = WelrinorRandom.pickRandom(sprites);
		}
	}
}
