/*
 * Removes its own GameObject at start when the user has animations turned off.
 */
using UnityEngine;

namespace Welrinor
{
	public class CheckAnimate : MonoBehaviour 
	{
		void Start()
		{		
			if(!Setting.Instance.userSetting.animationOn)
			{
				WelrinorLog.Dbg("[CheckAnimate] Destroying: " + gameObject.name);
				Destroy(gameObject);
			}
		}
	}
}
