/*
 * Singleton that compares the screen's width with its height every frame and raises
 * OrientationChanged whenever the orientation switches between landscape and portrait.
 */
using System;
using UnityEngine;
namespace Welrinor
{
	public class DeviceOrientationMonitor : WelrinorSingleton<DeviceOrientationMonitor>
	{
		public enum Orientation
		{
			NONE = 0,
			LANDSCAPE = 1,
			PORTRAIT = 2
		}
		
		public DeviceOrientationMonitor.Orientation orientation;
		/// <summary>
		/// Starts with an empty handler so it can be invoked without a null check.
		/// </summary>
		public System.Action OrientationChanged = delegate
		{
		};
		
		private void Awake()
		{
			base.Awake();
			// Starts as NONE, so the first Update always reports a change.
			this.orientation = Orientation.NONE;
			this.OrientationChanged();
		}
		
		private void SetOrientation(DeviceOrientationMonitor.Orientation currentOrientation)
		{
			if (this.orientation != currentOrientation)
			{
				this.orientation = currentOrientation;
				this.OrientationChanged();
			}
		}
		
		private void Update()
		{
			// A square screen counts as portrait.
			if (Screen.width > Screen.height)
			{
				this.SetOrientation(Orientation.LANDSCAPE);
			}
			else
			{
				this.SetOrientation(Orientation.PORTRAIT);
			}
		}
	}
}
