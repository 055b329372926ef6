/*
 * Raises the onEnable and onDisable UnityEvents whenever this component is enabled or disabled,
 * including the first enable before Start.
 */
using UnityEngine;

public class CallActive : MonoBehaviour
{

	public UnityEngine.Events.UnityEvent onEnable;
	public UnityEngine.Events.UnityEvent onDisable;

	bool isStarted = true;
	// Use this for initialization
	void Start ()
	{
		isStarted = true;
	}
	
	void OnEnable () {
		if(isStarted) {
			onEnable.Invoke();
		}
	}

	void OnDisable () {
		if(isStarted) {
			onDisable.Invoke();
		}
	}
}
