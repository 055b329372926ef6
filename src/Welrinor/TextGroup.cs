/*
 * Enrols this Text in a named group in TextGroupGlobal while enabled. When its size changes it
 * turns best fit back on and asks the group to recalculate in LateUpdate. As a result, every Text
 * with the same group name ends up with one shared font size.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

namespace Welrinor
{
	[RequireComponent(typeof(Text))]
	public class TextGroup : MonoBehaviour
	{
		public string groupName = "Default";

		bool refreshPending;
		Text text;
	
		void Awake ()
		{
			text = GetComponent<Text> ();
		}
	
		void OnEnable ()
		{
			if (!string.IsNullOrEmpty (groupName)) {
				WelrinorSingletonSafe<TextGroupGlobal>.Instance.Register (groupName, text);
			}
		}
		
		void OnDisable ()
		{
			// Deregisters only when the global instance still exists.
			if (WelrinorSingletonSafe<TextGroupGlobal>.HasInstance) {

				if (!string.IsNullOrEmpty (groupName)) {
					WelrinorSingletonSafe<TextGroupGlobal>.Instance.DeRegister (groupName, text);
				}
			}
		}

		void OnRectTransformDimensionsChange ()
		{
		
			if (text != null) {
				// Best fit is turned back on so the text generator works out a fresh fitting size,
				// which the global refresh then reads.
				text.resizeTextForBestFit = true;
			}

			refreshPending = true;
		}
	
		void LateUpdate ()
		{
			if (refreshPending) {
				refreshPending = false;
				if (WelrinorSingletonSafe<TextGroupGlobal>.HasInstance) {

					if (!string.IsNullOrEmpty (groupName)) {
						WelrinorSingletonSafe<TextGroupGlobal>.Instance.QueueRefresh ();
					}
				}
			}
		}
	}
}
