using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Shows message dialogs made from the scene's dialog prefab (a WelrinorDialogUI).
	/// </summary>
	public class WelrinorDialog : WelrinorSingleton<WelrinorDialog>
	{
		/// <summary>
		/// Active itself (it hides itself in Awake until shown), with a WelrinorDialogUI.
		/// </summary>
		public GameObject dialogPrefab;

		/// <summary>
		/// The dialog goes under parent, else under this object. With blockParent the parent group
		/// takes no input until the dialog closes. The close button closes it with empty text.
		/// </summary>
		public WelrinorDialogUI Show(string text, string title, string[] buttons = null, bool showCloseButton = true, Sprite icon = null, bool animate = true, CanvasGroup parent = null, bool blockParent = false)
		{
			if (dialogPrefab == null)
			{
				WelrinorLog.Error("WelrinorDialog: no dialog prefab to show: " + title);
				return null;
			}
			WelrinorLog.Dbg("Dialog: " + title + ": " + text);
			var go = (GameObject)Instantiate(dialogPrefab);
			go.name = "Dialog " + title;
			go.transform.SetParent(parent != null ? parent.transform : transform, false);
			var dialog = go.GetComponent<WelrinorDialogUI>();
			dialog.Initialize(title, text, showCloseButton, animate, buttons, icon);
			if (dialog.closeButton != null)
			{
				dialog.closeButton.onClick.AddListener(() => dialog.SendMessage("ButtonClicked", string.Empty));
			}
			if (blockParent && parent != null)
			{
				parent.interactable = false;
				dialog.Closed += buttonText => {
					if (parent != null)
						parent.interactable = true;
				};
			}
			return dialog;
		}
	}
}
