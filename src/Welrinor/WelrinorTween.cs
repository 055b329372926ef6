/*
 * Singleton MonoBehaviour running small coroutine UI effects: calling back one frame later,
 * disabling a button for a while, and fading alpha. The crossFade field holds the one CanvasGroup
 * fade, so a new fade or Stop halts it; the GameObject overload uses each Graphic's own
 * cross-fade, which Stop does not touch.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

namespace Welrinor {
	public class WelrinorTween : WelrinorSingleton<WelrinorTween> {
	
		/// COROUTINES
		public void DelayFrame (System.Action onComplete)
		{
			StartCoroutine (DelayFrameCoroutine (onComplete));
		}

		IEnumerator DelayFrameCoroutine (System.Action onComplete=null)
		{
			yield return null;
			
			if (onComplete != null)
				onComplete ();
		}

		//utility func
		public void ButtonInteractable (Button button, float time = 1.0f)
		{
			if (button != null) {

				button.interactable = false;
				// The coroutine re-enables the button after time seconds, unless it was destroyed
				// meanwhile.
				StartCoroutine (ButtonInteractableCoroutine (button, time));
			}
		}

		IEnumerator ButtonInteractableCoroutine (Button button, float time)
		{
			yield return new WaitForSeconds (time);

			if (button != null)
				button.interactable = true;
		}

		//CROSSFADE
		IEnumerator crossFade;

		IEnumerator CrossFadeAlphaCoroutine (CanvasGroup cg, float targetAlpha, float time)
		{
			float start = Time.time;
			float startingAlpha = cg.alpha;
			
			do {
				// Progress runs from 0 to 1 over time seconds: fading from 1 to 0 over 2 seconds
				// gives 0.75 after 0.5 seconds. At 1, Lerp returns the target exactly, which ends
				// the loop.
				float normalisedTime = Mathf.Clamp((Time.time - start)/time, 0.0f, 1.0f);
				
				if (cg != null)
					cg.alpha = Mathf.Lerp (startingAlpha, targetAlpha, normalisedTime);
				
				yield return null;
			} while (cg != null && cg.alpha != targetAlpha);
		}

		public void CrossFadeAlpha (CanvasGroup cg, float target = 0.0f, float time = 1.0f)
		{
			if (cg != null) {
				Stop ();
				crossFade = CrossFadeAlphaCoroutine (cg, target, time);
				StartCoroutine (crossFade);
			}
		}

		public void SetAlpha (GameObject go, float target)
		{
			// A null target falls back to this singleton's own object.
			Graphic[] graphs = (go != null ? go : gameObject).GetComponentsInChildren <Graphic> ();
			
			foreach (Graphic i in graphs)
				i.color = new Color (i.color.r, i.color.g, i.color.b, target);
		}

		public void CrossFadeAlpha (GameObject gameObject, float target, float animationTime)
		{
			Graphic[] graphs = gameObject.GetComponentsInChildren <Graphic> ();
			
			foreach (Graphic i in graphs)
				i.CrossFadeAlpha (target, animationTime, false);
		}

		// STOP

		public void Stop ()
		{
			if (crossFade != null)
				StopCoroutine (crossFade);
		}
	}
}
