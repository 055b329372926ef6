/*
 * Removes its object life seconds after Start, by destroying or deactivating it as killType says.
 * After the first Start, each re-enable starts the countdown again.
 */
using UnityEngine;

namespace Welrinor
{
	public class SelfDestroy : MonoBehaviour
	{
		public enum KillType
		{
			DESTROY,
			DEACTIVATE
		}

		public float life;
		
		public KillType killType;
		bool isStarted;
		// Use this for initialization
		void Start ()
		{
			isStarted = true;
			Kickoff ();
		}

		void OnEnable ()
		{
			// isStarted keeps OnEnable, which runs before Start, from scheduling a second
			// countdown on the first activation.
			if (isStarted) {
				Kickoff ();
			}
		}

		void Kickoff ()
		{
			if (killType == KillType.DESTROY) {
				Destroy (gameObject, life);
			} else if (killType == KillType.DEACTIVATE) {
				Invoke ("DeActivateMe", life);
			}
		}

		void DeActivateMe ()
		{
			gameObject.SetActive (false);
		}
	}

}
