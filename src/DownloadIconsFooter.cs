/*
 * Each frame, shows the footer's Image only while the shared BundleManager reports a download, and
 * fills the text with either a percentage, once one above zero is known, or a cycling row of one
 * to five dots that advances about every 0.35 seconds. With no BundleManager instance, nothing is
 * updated.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Image))]
public class DownloadIconsFooter : MonoBehaviour
{
	public Text progressText;
	private Image background;
	private string[] progressString = new string[] { ".", "..", "...", "....", "....." };
	private int i;
	
	// Use this for initialization
	void Start()
	{
		background = GetComponent<Image>();
		switchTime = Time.time;
		i = 0;
	}
	
	private float switchTime;
	// Update is called once per frame
	void Update()
	{
		if (Welrinor.WelrinorSingleton<BundleManager>.HasInstance)
		{
			if (Welrinor.WelrinorSingleton<BundleManager>.Instance.isDownloading)
			{
				background.enabled = true;
			}
			else
			{
				background.enabled = false;
			}

			if (Welrinor.WelrinorSingleton<BundleManager>.Instance.isDownloading)
			{
				if (Welrinor.WelrinorSingleton<BundleManager>.Instance.DownloadPercent > 0f) {
					// The "0.0%" format multiplies by 100, so a value of 0.425 shows as "42.5%".
					progressText.text = string.Format("Downloading:  {0:0.0%}", Welrinor.WelrinorSingleton<BundleManager>.Instance.DownloadPercent);
				} else {
					progressText.text = string.Format("Downloading {0}", progressString [i]);

					if (Time.time > switchTime) {
						i = (i + 1) % progressString.Length;
						switchTime = Time.time + 0.350f;
					}
				}
			}
			else
			{
				progressText.text = string.Empty;
			}
		}
	}
}
