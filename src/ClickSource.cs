using UnityEngine;
using Welrinor;
using UnityEngine.UI;

/// <summary>
/// Source container for common click sound clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ClickSource : MonoBehaviour
{
	public AudioClip click;
	public AudioClip socialClick;
	public AudioClip iconHeaderTabClick;
	public AudioClip errorSound;
	public AudioClip toggleSelected;
	public AudioClip toggleDeSelected;
	public AudioClip planeOpen;
	public AudioClip planeClose;

	/// <summary>
	/// Checks to stop if playing, check the click sound clip, and play it.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void CheckPlay(AudioClip clip)
	{
		// Stops the current sound so rapid clicks restart it rather than stacking.
		if (audio.isPlaying)
		{
			audio.Stop();
		}
		
		if (clip != null)
		{
			audio.PlayOneShot(clip);
		}
		else
		{
			// A null clip logs an error instead of playing.
			WelrinorLog.Error("Audio clip is null");
		}
	}
}
