/*
 * Gives this object and each of its descendants a RectTransform, then moves it under the given
 * RectTransform while keeping its local position, rotation and scale.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
public class LegacyTransform : MonoBehaviour 
{
	public RectTransform parent;

	// Use this for initialization
	void Start () 
	{
		Transform[] lt = this.GetComponentsInChildren<Transform>();
		foreach(Transform t in lt)
		{
			if (t.gameObject != null) 
			{
				t.gameObject.AddComponent<RectTransform>();
			}
		}

		this.transform.SetParent(this.parent.transform, false);
	}

	void Update()
	{

	}
}
