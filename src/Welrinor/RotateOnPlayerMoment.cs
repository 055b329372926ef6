/*
 * Tilts the object on Z toward the larger of the vertical and horizontal inputs times tiltAngle.
 * Each frame it eases part of the way there, at a rate set by smooth.
 */
using UnityEngine;
namespace Welrinor
{
	public class RotateOnPlayerMoment : MonoBehaviour
	{
		public float smooth = 2.0f;
		public float tiltAngle = 90f;
	
		private InputMonoBehaviour input;
	
		void Awake ()
		{
			input = transform.GetComponent<InputMonoBehaviour> ();
		}
	
		void Update ()
		{
			// This takes the larger value, not the larger magnitude, so inputs of -1 and 0 give 0
			// and the tilt goes negative only when both inputs are negative.
			float tilt = Mathf.Max (input.GetVertical (), input.GetHorizontal ()) * tiltAngle;
			// Smoothly tilts a transform towards a target rotation.
			Quaternion target = Quaternion.Euler (0, 0, tilt);
			transform.rotation = Quaternion.Slerp (transform.rotation, target, Time.deltaTime * smooth);
	
		}
	}
}
