/*
 * Destroys its own game object when it wakes and logs the object's name as an error.
 */
using UnityEngine;

namespace Welrinor
{
	public class NonAndroidOnly : MonoBehaviour 
	{
		void Awake()
		{
			if (gameObject != null)
			{
				WelrinorLog.Error(gameObject.name + " is destroying", null);
				GameObject.Destroy(gameObject);
			}
		}
	}
}
