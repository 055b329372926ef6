/*
 * Activates its game object only when the monitored orientation matches the chosen one or is still
 * unknown, and deactivates it otherwise.
 */
using System;
using UnityEngine;

namespace Welrinor
{
	public class OrientationVisibility : MonoBehaviour
	{
		public DeviceOrientationMonitor.Orientation visibleOrientation;
		
		private void Start()
		{
			WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= new System.Action(this.Refresh);
			WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged += new System.Action(this.Refresh);
			this.Refresh();
		}
		
		private void Awake()
		{
			// Removing before adding keeps a single subscription even though both Awake and Start
			// subscribe, since delegates for the same method on the same object compare equal.
			WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= new System.Action(this.Refresh);
			WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged += new System.Action(this.Refresh);
		}
		
		private void OnDestroy()
		{
			// The subscription lasts while the object is inactive, which lets a later change turn
			// it back on; it is dropped only here.
			if (WelrinorSingleton<DeviceOrientationMonitor>.HasInstance)
			{
				WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= new System.Action(this.Refresh);
			}
		}
		
		private void Refresh()
		{
			bool active = false;
			if (WelrinorSingleton<DeviceOrientationMonitor>.Instance.orientation == DeviceOrientationMonitor.Orientation.NONE)
			{
				active = true;
			}
			else if (WelrinorSingleton<DeviceOrientationMonitor>.Instance.orientation == this.visibleOrientation)
			{
				active = true;
			}
			base.gameObject.SetActive(active);
		}
	}
}
