/*
 * Singleton for short messages: Show hands text to the native Android toast, while ShowWelrinor
 * queues it for an in-app toast. Update starts one toast at a time when none is running. The
 * coroutine fades the toast in, holds it, fades it out and hides the panel before the next one
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Welrinor;

public class WelrinorToast : WelrinorSingletonSafe<WelrinorToast>
{
	public Text textUI;
	public CanvasGroup canvasGroup;

	private volatile bool isToasting = false;
	private Queue<string> pendingToast = new Queue<string>();

	private const float APPEAR_TIME = 0.5f;
	private const float DISAPPEAR_TIME = 0.2f;
	private const float SHOW_TIME = 3f;

    public void Show(string text)
    {
        SA_Singleton<AndroidNotificationManager>.instance.ShowToastNotification(text);
    }

    public void ShowWelrinor(string text)
    {
		// Skips empty text and text already waiting in the queue, though not the text currently on
		// screen.
		if (!string.IsNullOrEmpty(text) && !pendingToast.Contains(text)) 
		{
			pendingToast.Enqueue(text);
		}
	}
	
	void Start()
	{
		if (canvasGroup != null && canvasGroup.gameObject != null) 
		{
			canvasGroup.gameObject.SetActive(false);
		}
	}
	
	IEnumerator Toasting(string text)
	{
		if (canvasGroup != null && canvasGroup.gameObject != null) 
		{
			canvasGroup.gameObject.SetActive(true);
		}
		
		textUI.text = text;
		LeanTween.value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 0, 1, 0.5f);
		// The wait covers the 0.5 s fade-in plus SHOW_TIME, so each toast takes about 3.7 s
		// including the fade-out.
		yield return new WaitForSeconds(SHOW_TIME+0.5f);
		LeanTween.value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 1, 0, DISAPPEAR_TIME);
		yield return new WaitForSeconds(DISAPPEAR_TIME);
		textUI.text = string.Empty;
		isToasting = false;
		
		if (canvasGroup != null && canvasGroup.gameObject != null) 
		{
			canvasGroup.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if(!isToasting && pendingToast.Count != 0)
		{
			isToasting = true;
			StartCoroutine(Toasting(pendingToast.Dequeue()));
		}
	}
}
