/*
 * Types a string into the GUIText character by character, then repeats the animation after a
 * pause.
 */
using UnityEngine;
using System;

namespace Welrinor
{
	public class AnimateGuiText : MonoBehaviour 
	{
		public int charPerSecond = 16;
		public int resetSeconds = 10;

		public string text;
		
		private float startTime;
		private string value;
		private int totalTime;

		public void SetValue(string _value)
		{
			if(!string.IsNullOrEmpty(_value))
			{
				this.value = _value;
				this.startTime = Time.time;
				// Seconds for the full text, rounded up: 40 characters at 16 per second gives 3.
				this.totalTime = (int)Math.Ceiling((double)this.value.Length/ (double)charPerSecond);
			}
		}

		void Start()
		{
			SetValue(this.text);
		}
		
		void Update()
		{
			if(string.IsNullOrEmpty(this.value))
				return;
			
			// Mathf.Lerp clamps, so the length stops at the full string; 1.5 s into 3 s shows 20
			// of 40 characters.
			int length = (int) Mathf.Lerp(0, this.value.Length, (Time.time - this.startTime)/ this.totalTime);
			guiText.text = this.value.Substring(0, length);
		}

		void FixedUpdate()
		{
			// Restarts once resetSeconds have passed since typing finished.
			if (Time.time - this.startTime - this.totalTime > resetSeconds)
			{
				SetValue(this.value); 
			}
		}
	}
}
