/*
 * Keeps Text components by group name. In the Update after QueueRefresh it gives every Text in
 * each non-empty group the smallest best-fit size any member got, and turns best fit off so the
 * sizes stay fixed. TextGroup registers on enable, deregisters on disable and queues refreshes on
 * resize.
 */
using UnityEngine;
using Welrinor;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Welrinor
{
	public class TextGroupGlobal : WelrinorSingletonSafe<TextGroupGlobal>
	{

		/// <summary>
		/// Serves as the starting minimum, and a group is changed only if a size below it is found;
		/// if no member reports a size between 1 and 99, the group is left as it is.
		/// </summary>
		const int MAX_FONT_SIZE = 100;

		Dictionary<string, List<Text>> dict = new Dictionary<string, List<Text>> ();
		bool refreshPending = false;
	
		public void DeRegister (string groupName, Text obj)
		{
			if (obj == null || string.IsNullOrEmpty (groupName)) {
				WelrinorLog.Error ("DeRegister: Invalid groupname or obj: " + groupName + obj);
				return;
			}
			
			if (dict.ContainsKey (groupName)) {
				// A removed Text gets best fit back because it no longer shares a size; its group
				// is then refreshed.
				obj.resizeTextForBestFit = true;
				dict [groupName].Remove (obj);
				Debug.LogWarning ("DeRegister");
				QueueRefresh ();
			}
		}
	
		public void Register (string groupName, Text obj)
		{
		
		
			if (obj == null || string.IsNullOrEmpty (groupName)) {
				WelrinorLog.Error ("Register: Invalid groupname or obj: " + groupName + obj);
				return;
			}
			
			if (dict.ContainsKey (groupName)) {
				// A repeated registration of the same Text is ignored.
				if (!dict [groupName].Contains (obj)) {
					dict [groupName].Add (obj);
				}
			} else {

				dict.Add (groupName, new List<Text>{ obj });
			}
		
		}
	
		public void QueueRefresh ()
		{
			refreshPending = true;
		}
	
		void Refresh ()
		{
			foreach (KeyValuePair<string, List<Text>> kvp in dict) {
				var list = kvp.Value;
			
				if (list == null || list.Count == 0) {
					continue;
				} else {

					Debug.LogWarning ("Refreshing: " + kvp.Key);
	
					var shortestFont = MAX_FONT_SIZE;

					Debug.LogWarning ("shortestFont-start:" + shortestFont);

					foreach (var text in list) {
						Debug.Log ("size= " + text.cachedTextGenerator.fontSizeUsedForBestFit);
						// A fontSizeUsedForBestFit of zero means no best-fit size is known, so it
						// is skipped; members at 24, 18 and 0 give 18.
						if (text != null && text.cachedTextGenerator != null && text.cachedTextGenerator.fontSizeUsedForBestFit > 0 && text.cachedTextGenerator.fontSizeUsedForBestFit < shortestFont) {
							shortestFont = text.cachedTextGenerator.fontSizeUsedForBestFit;
						}
					}
					Debug.LogWarning ("shortestFont-end:" + shortestFont);
					if (shortestFont > 0 && shortestFont < Welrinor.TextGroupGlobal.MAX_FONT_SIZE) {//set fonts
						foreach (var text in list) {
							if (text != null) {
								// Turning best fit off pins the shared size until a resize in
								// TextGroup turns it back on.
								text.resizeTextForBestFit = false;
								text.fontSize = shortestFont;
							}
						}
					}
				}
			}
		}
	
		void Update ()
		{
			if (refreshPending) {
				Refresh ();
				refreshPending = false;
			}
		}
	}

}
