/*
 * Every frame, pins the RectTransform to its parent's top edge at the given inset and size,
 * overriding other changes to that edge.
 */
using UnityEngine;


public class SetInsetAndSizeFromParentEdger : MonoBehaviour {

	RectTransform rt;
	public float inset = 0;
	public float size = 0;

	void Start () {
		rt = gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, inset, size);
	}
}
