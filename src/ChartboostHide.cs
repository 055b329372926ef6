/*
 * Hides this canvas each frame while any Chartboost view is visible, and shows it again
 * afterwards.
 */
using UnityEngine;
using ChartboostSDK;

[RequireComponent(typeof(Canvas))]
public class ChartboostHide : MonoBehaviour {

	Canvas canvas;

	void Awake () {
		canvas = GetComponent<Canvas>();
	}

	void Update () {
		if(canvas != null) {
			canvas.enabled = !Chartboost.isAnyViewVisible();
		}
	}
}
