using UnityEngine;
using Welrinor;

/// <summary>
/// Source container for background music.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BackgroundMusicSource : MonoBehaviour
{

	public float refreshSeconds;
	public AudioClip[] music;
	
	void Start()
	{
		// With oneShot true, the 0.5 delay is not used.
		PlayRandom(true, 0.5f);
	}
	
	// Public Methods
	
	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh()
	{
		// Applies the musicOn setting: stops audio when music is off, or replays audio.clip when
		// it is turned back on.
		if (audio.isPlaying && !WelrinorSingleton<Setting>.Instance.userSetting.musicOn)
		{
			audio.Stop();
		}
		
		else if (!audio.isPlaying && WelrinorSingleton<Setting>.Instance.userSetting.musicOn)
		{
			audio.Play();
		}
	}
	
	/// <summary>
	/// Plays the random music clip from this source.
	/// </summary>
	/// <param name="oneShot">If set to <c>true</c> one shot.</param>
	/// <param name="delay">Delay.</param>
	public void PlayRandom(bool oneShot = false, float delay = 0.5f)
	{
		Stop();
		// With music off, the source is stopped and left silent.
		if (WelrinorSingleton<Setting>.Instance.userSetting.musicOn)
		{
			// Stored on the source so Refresh can resume it with Play().
			audio.clip = WelrinorRandom.pickRandom(music);
			
			if (oneShot)
			{
				audio.PlayOneShot(audio.clip);	
			}
			else
			{
				audio.PlayDelayed(delay);	
			}
		}
	}
	
	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		audio.Stop();
		
		if (audio.isPlaying)
		{
			audio.Stop();
		}
	}
}
