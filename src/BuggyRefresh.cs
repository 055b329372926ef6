/*
 * Hides its object on Start, then shows it again 0.2 seconds later through Invoke by method name.
 */
using UnityEngine;

public class BuggyRefresh : MonoBehaviour {
	void Start () {
		DisableMe ();
		Invoke ("EnableMe", 0.2f);
	}

	void DisableMe() {
		gameObject.SetActive (false);
	}

	void EnableMe() {
		gameObject.SetActive (true);
	}

	void Update () {
	
	}
}
