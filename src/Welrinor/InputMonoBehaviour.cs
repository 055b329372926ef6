/*
 * Smooths the accelerometer with a low-pass filter each frame and exposes the result raw,
 * normalized, or scaled as horizontal and vertical input.
 */
using UnityEngine;
namespace Welrinor
{
	public class InputMonoBehaviour : MonoBehaviour
	{
		public float LowPassKernelWidthInSeconds = 1f / 30f;
		private Vector3 lowPassValue = Vector3.zero;
		private float androidSpeedMultiplier = 2.2f;
		private float ySpeedMultiplier = 1.3f; 

		private void Start()
		{
			this.lowPassValue = Input.acceleration;
		}
		
		private void Update()
		{
			// The blend factor is deltaTime over the kernel width: at 60 fps it is about
			// 0.0167/0.0333 = 0.5, so the value moves halfway toward the new reading, and larger
			// factors are clamped to 1.
			this.lowPassValue = Vector3.Lerp(this.lowPassValue, Input.acceleration, Time.deltaTime / this.LowPassKernelWidthInSeconds);
		}
		
		public Vector3 getAcceleration()
		{
			return this.lowPassValue;
		}
		
		public Vector3 getNormAcceleration()
		{
			Vector3 value = this.lowPassValue;
			return value.normalized;
		}
		
		public void ResetX()
		{
			this.lowPassValue.x = 0f;
		}
		
		public void ResetY()
		{
			this.lowPassValue.y = 0f;
		}
		
		public void ResetZ()
		{
			this.lowPassValue.z = 0f;
		}
		
		public float GetHorizontal()
		{
			Vector3 normAcceleration = this.getNormAcceleration();
			return androidSpeedMultiplier * normAcceleration.x;
		}
		
		public float GetVertical()
		{
			Vector3 normAcceleration = this.getNormAcceleration();
			// Vertical input gets both factors, 1.3 x 2.2 = 2.86 times the normalized y.
			return ySpeedMultiplier * androidSpeedMultiplier * normAcceleration.y;
		}
	}
}
