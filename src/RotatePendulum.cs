/*
 * Swings an object back and forth about its Y or Z axis around the angle it had at Start, in edit
 * mode too, and can disable itself after lifeTime seconds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatePendulum : MonoBehaviour
{
	public enum RotationAxis
	{
		Y,
		Z
	}
	public float rotationSpeed = 2;
	public float maxRotation = 10;
	public RotationAxis rotationAxis = RotationAxis.Z;
	/// <summary>
	/// isIncreasing gives the swing direction; angleTilt is the offset from initialAngle and stays
	/// within plus or minus maxRotation when maxRotation is above zero.
	/// </summary>
	bool isIncreasing = true;
	public float?lifeTime;
	float angleTilt;
	float initialAngle;
	float startTime;

	void Start ()
	{
		switch (rotationAxis) {
		case RotationAxis.Y:
			initialAngle = transform.rotation.eulerAngles.y;
			break;
		case RotationAxis.Z:
			initialAngle = transform.rotation.eulerAngles.z;
			break;
		}
		angleTilt = 0;
		isIncreasing = true;
	}

	void OnEnable ()
	{
		startTime = Time.time;
	}
	// Update is called once per frame
	void Update ()
	{
		if (lifeTime != null) {
			// The timer starts in OnEnable, so re-enabling the component restarts the lifetime
			// count.
			if (lifeTime != null && (Time.time - startTime) > lifeTime) {
				this.enabled=false;
			}
		}
		if (isIncreasing) {
			angleTilt += rotationSpeed * Time.deltaTime;
		} else {
			angleTilt -= rotationSpeed * Time.deltaTime;
		}
		// With maxRotation at zero or below there is no bound and the angle keeps growing. With
		// speed 2 and max 10, the tilt rises 2 degrees per second, reaches 10 after 5 seconds and
		// then turns back.
		if (maxRotation > 0) {

			if (angleTilt >= maxRotation) {
				isIncreasing = false;
				angleTilt = maxRotation;
			} else if (angleTilt <= -maxRotation) {
				isIncreasing = true;
				angleTilt = -maxRotation;
			}
		}
		

		switch (rotationAxis) {
		case RotationAxis.Y:
			// Only the chosen axis is overwritten; the other two Euler angles are kept.
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, (initialAngle + angleTilt), transform.rotation.eulerAngles.z);
			break;
		case RotationAxis.Z:
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, (initialAngle + angleTilt));
			break;
		}
		
	}
}
