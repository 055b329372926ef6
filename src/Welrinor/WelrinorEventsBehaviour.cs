using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Subscribes to outside events in Start (AddEvents) and unsubscribes in OnDestroy
	/// (RemoveEvents) if it had subscribed.
	/// </summary>
	public class WelrinorEventsBehaviour : MonoBehaviour
	{
		bool eventsAdded;

		protected void Start()
		{
			AddEvents();
			eventsAdded = true;
		}

		protected void OnDestroy()
		{
			if (eventsAdded)
				RemoveEvents();
			eventsAdded = false;
		}

		protected virtual void AddEvents()
		{
		}

		protected virtual void RemoveEvents()
		{
		}
	}
}
