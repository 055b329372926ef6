using UnityEngine.Events;

namespace Welrinor
{
	/// <summary>
	/// A button that cannot be clicked twice in a row: after a click it stays off for lockTime
	/// seconds, and it is clickable again whenever it is shown.
	/// </summary>
	public class WelrinorButtonInteractable : WelrinorButtonBase
	{
		public float lockTime = 1f;
		UnityAction locker;

		protected new void OnEnable()
		{
			base.OnEnable();
			if (button == null)
				return;
			button.interactable = true;
			if (locker == null)
				locker = () => WelrinorSingleton<WelrinorTween>.Instance.ButtonInteractable(button, lockTime);
			button.onClick.AddListener(locker);
		}

		protected new void OnDisable()
		{
			base.OnDisable();
			if (button != null)
				button.onClick.RemoveListener(locker);
		}
	}
}
