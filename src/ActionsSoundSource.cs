using UnityEngine;
using Welrinor;

/// <summary>
/// Source container for common Actions sound clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ActionsSoundSource : MonoBehaviour
{	
	/// <summary>
	/// PlayOneShot volume scale, 0 to 1.
	/// </summary>
	const float DEFAULT_VOLUME = 0.7f;

	public AudioClip coinsAdded;
	public AudioClip photoUnlocked;
	public AudioClip photoAdded;
	public AudioClip photoDeleted;
	public AudioClip playBonusLotteryReady;

	public AudioClip[] lotteryhitNew;

	public AudioClip[] lotteryMissNew;

	public AudioClip popupOpen;

	/// <summary>
	/// Checks to stop if playing, check the clip, and play it.
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="vol">Vol.</param>
	public void CheckPlay(AudioClip clip, float vol = DEFAULT_VOLUME)
	{
		// Stopping first means a new clip cuts off whatever this source was playing.
		if (audio.isPlaying)
		{
			audio.Stop();
		}
		
		if (clip != null)
		{
			audio.PlayOneShot(clip, vol);
		}
		else
		{
			// A null clip logs an error and plays nothing.
			WelrinorLog.Error("Audio clip is null");
		}
	}
}
