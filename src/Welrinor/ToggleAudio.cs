/*
 * Enables or disables the AudioSource on this object and starts playback when it is switched on.
 * Awake applies initialValue.
 */
using UnityEngine;

namespace Welrinor
{
		public class ToggleAudio : MonoBehaviour
		{
				AudioSource audio;

				public bool initialValue = true;

				void Awake ()
				{
						audio = GetComponent<AudioSource> ();
						Toggle (initialValue);
				}
	
				public void Toggle (bool value)
				{
						if (audio != null) {
								// XOR is true only when the current state differs from the
								// requested one.
								if (audio.enabled ^ value) {
										audio.enabled = value;
								}
								// Plays only if not already playing, so switching on during
								// playback does not restart the sound.
								if (value && !audio.isPlaying) {
										audio.Play ();
								}
						}
				}
	
		}

}
