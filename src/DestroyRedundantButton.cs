/*
 * Destroys its whole object at Start when the Button has no listeners set up in the Inspector.
 * Listeners added from code are not counted.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class DestroyRedundantButton : MonoBehaviour {
	Button button;

	void Awake() {
		button = this.GetComponent<Button> ();
	}

	void Start() {
		if (button != null && button.onClick != null && button.onClick.GetPersistentEventCount () == 0) {
			GameObject.Destroy(this.gameObject);
		}
	}
}
