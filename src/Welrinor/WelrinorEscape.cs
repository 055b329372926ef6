using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Routes the back key: it calls Escaped on the last one added that is still there. Disable
	/// stops this (e.g. while an ad covers the game) until Enable.
	/// </summary>
	public class WelrinorEscape : WelrinorSingleton<WelrinorEscape>
	{
		readonly List<IEscape> escapes = new List<IEscape>();
		bool disabled;

		/// <summary>
		/// Adding one that is already listed moves it to the end.
		/// </summary>
		public void Add(IEscape escape)
		{
			escapes.Remove(escape);
			escapes.Add(escape);
		}

		public void Remove(IEscape escape)
		{
			escapes.Remove(escape);
		}

		public void Enable()
		{
			disabled = false;
		}

		public void Disable()
		{
			disabled = true;
		}

		void Update()
		{
			if (disabled || !Input.GetKeyDown(KeyCode.Escape))
				return;
			// Destroyed ones compare equal to null and are dropped.
			escapes.RemoveAll(e => (e as Object) == null);
			if (escapes.Count == 0)
				return;
			IEscape last = escapes[escapes.Count - 1];
			WelrinorLog.Dbg("Back key: " + ((Object)last).name);
			last.Escaped();
		}
	}
}
