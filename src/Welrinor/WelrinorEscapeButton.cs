/*
 * While enabled, registers with the escape handler so that an escape acts like clicking the
 * attached Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	[RequireComponent(typeof(Button))]
	public class WelrinorEscapeButton : MonoBehaviour, IEscape 
	{
		private Button button;

		void IEscape.Escaped()
		{
			button.onClick.Invoke();
		}

		void Awake()
		{
			this.button = GetComponent<Button>();
		}

		void OnEnable()
		{
			WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
		}

		void OnDisable()
		{
			// Unregisters only while the handler instance exists.
			if (WelrinorSingleton<WelrinorEscape>.HasInstance)
			{
				WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
			}
		}
	}
}
