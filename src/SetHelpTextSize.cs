/*
 * Forces this image to 225 by 225 each time it is enabled, also in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SetHelpTextSize : MonoBehaviour {
	const float WIDTH = 225f;
	const float HEIGHT = 225f;
	RectTransform rectTransform;
	void Awake() {
		rectTransform = GetComponent<Image>().rectTransform;
	}
	// Use this for initialization
	void OnEnable() {
		rectTransform.sizeDelta = new Vector2(WIDTH, HEIGHT);
	}
}
