/*
 * Destroys the game object it is attached to as soon as it wakes, logging the object's name first.
 */
using UnityEngine;
namespace Welrinor
{
	public class IosOnly : MonoBehaviour
	{
		private void Awake()
		{
			if (base.gameObject != null)
			{
				WelrinorLog.Dbg("Destroying: " + base.gameObject.name, null);
				MonoBehaviour.Destroy(base.gameObject);
			}
		}
	}
}
