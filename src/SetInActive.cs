using UnityEngine;

public class SetInActive : MonoBehaviour {
	public Mode mode = Mode.AWAKE;

	public enum Mode {
		START,
		AWAKE
	}
	
	// Use this for initialization
	void Awake () {
		if(mode == Mode.AWAKE)
			gameObject.SetActive(false);
		
	}

	// Use this for initialization
	void Start () {
		// START mode lets the object go through Awake active and hides it only at Start.
		if(mode == Mode.START)
			DeActivate();
		
	}
	
	void DeActivate () {
		gameObject.SetActive(false);
	}
}
