/*
 * Singleton of coroutine helpers: it runs callbacks after a delay or at the end of the frame,
 * waits for tasks by polling them once per frame, and formats exception messages.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Parse;
using UnityEngine;
namespace Welrinor
{
	public class WelrinorQuick : WelrinorSingleton<WelrinorQuick>
	{
		public static string GetExceptionDetails(AggregateException ex)
		{
			string text = string.Empty;
			if (ex != null)
			{
				// The result is each message in brackets, outer first, e.g. "[outer][inner one]";
				// a null exception gives an empty string.
				text = text + "[" + ((Exception)ex).Message + "]";
			}
			if (ex != null && ex.InnerExceptions != null)
			{
				foreach (Exception current in ex.InnerExceptions)
				{
					if (current != null)
					{
						text = text + "[" + current.Message + "]";
					}
				}
			}
			return text;
		}
		
		public void DelayAction(float delay, Action onComplete)
		{
			base.StartCoroutine(this.DelayActionCor(delay, onComplete));
		}
		
		public void DelayFrame(Action onComplete)
		{
			base.StartCoroutine(this.DelayFrameCor(onComplete));
		}
		
		private IEnumerator DelayActionCor(float delay, Action onComplete)
		{
			yield return new WaitForSeconds(delay);
			onComplete();
			yield break;
		}
		
		private IEnumerator DelayFrameCor(Action onComplete)
		{
			yield return new WaitForEndOfFrame();
			onComplete();
			yield break;
		}
		
		public void Execute(Task t, Action<Task> onComplete)
		{
			// The wait runs as a coroutine on this object, so deactivating or destroying its game
			// object stops the wait and the callback never runs.
			base.StartCoroutine(this.ExecuteCor(t, onComplete));
		}
		
		public void Execute(Task<ParseObject> t, Action<Task<ParseObject>> onComplete)
		{
			base.StartCoroutine(this.ExecuteCor(t, onComplete));
		}
		
		private IEnumerator ExecuteCor(Task t, Action<Task> onComplete)
		{
			// Checked once per frame, so onComplete runs inside the coroutine on Unity's main
			// thread after the task finishes, faults or is cancelled.
			while (!t.IsCompleted && !t.IsCanceled && !t.IsFaulted)
			{
				yield return null;
			}
			onComplete(t);
			yield break;
		}
		
		private IEnumerator ExecuteCor(Task<ParseObject> t, Action<Task<ParseObject>> onComplete)
		{
			while (!t.IsCompleted && !t.IsCanceled && !t.IsFaulted)
			{
				yield return null;
			}
			onComplete(t);
			yield break;
		}
	}
}
