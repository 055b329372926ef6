/*
 * Gives the object a random Z rotation between -180 and 180 degrees at Start and, when
 * resetEveryEnable is set, again on each enable.
 */
using UnityEngine;
namespace Welrinor
{
	public class RandomRotation : MonoBehaviour
	{
		public bool resetEveryEnable = true;
	
		// Use this for initialization
		void Start ()
		{
			transform.rotation =Quaternion.Euler(0,0,Random.Range(-180f,180f));
		}
	
		void OnEnable()
		{
			if(resetEveryEnable)
				transform.rotation =Quaternion.Euler(0,0,Random.Range(-180f,180f));
		}
	}
}
