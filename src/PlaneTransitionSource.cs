using UnityEngine;

/// <summary>
/// Source container for plane transition sound clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlaneTransitionSource : MonoBehaviour
{
	public AudioClip planeOpen;
	public AudioClip planeClose;

	/// <summary>
	/// No stop first, so open and close clips can overlap.
	/// </summary>
	public void Open()
	{
		audio.PlayOneShot(planeOpen);
	}

	public void Close()
	{
		audio.PlayOneShot(planeClose);
	}
}
