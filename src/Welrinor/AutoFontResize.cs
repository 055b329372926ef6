/*
 * Scales the GUIText font size to the screen and can optionally rewrap the text to a maximum line
 * length.
 */
using UnityEngine;

namespace Welrinor
{
	public class AutoFontResize : MonoBehaviour 
	{
		private int widthRatio;
		public int heightRatio = 25;
		public bool portrait = true;
		public int MaxCharPerLine = 20;
		public bool changeOnGui = false;
		public bool BreakLine = false;

		void Start () 
		{
			float ratio = 0.666667f;

			if (Screen.height > 0)
			{
				ratio = (float) Screen.width/Screen.height;
			}

			// Example: 1080x1920 gives ratio 0.5625 and widthRatio (int)14.06 = 14; a zero height
			// uses the fixed 0.666667 ratio instead.
			widthRatio = (int)(heightRatio * ratio); 
		}

		void OnEnable ()
		{
			float ratio = 0.666667f;
			
			if (Screen.height > 0)
			{
				ratio = (float) Screen.width/Screen.height;
			}
			
			widthRatio = (int)(heightRatio * ratio); 
			
			if(this.BreakLine)
				guiText.text = WelrinorStringLib.Break(guiText.text, MaxCharPerLine);
		}
		
		void OnGUI ()
		{
			if(this.BreakLine)
				guiText.text = WelrinorStringLib.Break(guiText.text, MaxCharPerLine);
			
			// Takes the smaller of the width and height fits, at least 1: 1080/14 = 77 and 1920/25
			// = 76 give 76.
			guiText.fontSize = Mathf.Min(Mathf.Max(1, Screen.width/ widthRatio), Mathf.Max(1, Screen.height/ heightRatio));
		}
	}
}
