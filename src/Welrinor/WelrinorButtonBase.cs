using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// A script for the Button on its object: OnClick runs on each click while enabled.
	/// </summary>
	public class WelrinorButtonBase : MonoBehaviour
	{
		protected Button button;
		UnityAction clicked;

		protected void Awake()
		{
			button = GetComponent<Button>();
			clicked = OnClick;
		}

		protected void OnEnable()
		{
			if (button != null)
				button.onClick.AddListener(clicked);
		}

		protected void OnDisable()
		{
			if (button != null)
				button.onClick.RemoveListener(clicked);
		}

		protected virtual void OnClick()
		{
			WelrinorLog.Dbg(gameObject.name + " clicked");
		}
	}
}
