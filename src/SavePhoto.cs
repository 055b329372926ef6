/*
 * Captures the drawing canvas and offers the result for display, gallery saving and sharing.
 * ClickPhotoPressed first takes a hidden capture, which is kept for saving and sharing. With
 * animations on and low play counts, it then takes a second, visible capture that is shown with an
 * animation; otherwise the hidden capture is shown. Each capture arrives through a one-shot
 * handler on Screenshot.ScreenCaptured, and isScreenshotting blocks new captures until a result
 * comes back. Captured textures are destroyed when replaced, when the panel closes and when this
 * component is destroyed.
 */
using GoogleAnalytics;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SavePhoto : MonoBehaviour
{
	public DrawingCanvasPanelUI canvasToCapture;

	public Image targetScreenshotImage;

	public Animator targetScreenshotAnimator;

	/// <summary>
	/// Hidden capture used by SaveToGallery and every share method; cleared at the start of each
	/// click.
	/// </summary>
	Texture2D hiddenScreenshot;

	/// <summary>
	/// Set by TakeScreenshot and cleared by ScreenshotFinished; SelfieController also reads it to
	/// refuse a selection during a capture.
	/// </summary>
	public bool isScreenshotting;

	public CanvasGroup buttonsPanel;

	/// <summary>
	/// The latest visible and hidden textures, held so they can be destroyed when replaced or on
	/// close.
	/// </summary>
	Texture2D toDestroy;
	Texture2D toDestroyHidden;

	void OnDestroy()
	{
		ScreenshotPanelClosed();
	}

	public void ScreenshotPanelClosed()
	{
		if(toDestroy != null)
			Destroy(toDestroy);

		if(toDestroyHidden != null)
			Destroy(toDestroyHidden);
	}

	void TakeScreenshot(bool hidden)
	{
		WelrinorLog.Info("TakeScreenshot:" + hidden);

		if (isScreenshotting)
		{
			WelrinorLog.Warn("Ignoring click photo as waiting for previous screenshot..");
			return;
		}
		WelrinorLog.Dbg("Taking screenshot.");
		isScreenshotting = true;

		// The canvas returns the crop area for this mode, and ScreenshotFinished calls
		// ScreenshotCompleted once the capture arrives.
		var cropArea = canvasToCapture.PrepareForScreenshot(hidden);
		WelrinorSingleton<Screenshot>.Instance.CaptureScreenPixels(cropArea);
	}

	void ScreenshotFinished(bool hidden, Texture2D photo)
	{
		// Clearing the flag first lets the hidden handler start the second capture right after
		// this call returns.
		isScreenshotting = false;
		canvasToCapture.ScreenshotCompleted();
		if (hidden)
		{
			hiddenScreenshot = photo;
		}
		else
		{
			DisplayScreenshot(photo);
		}
	}

	void DisplayScreenshot(Texture2D photo)
	{
		if (targetScreenshotImage != null)
		{
			targetScreenshotImage.sprite = WelrinorUILib.spriteFromTexture2d(photo);
		}
		if (targetScreenshotAnimator != null)
		{
			WelrinorLog.Dbg("Kicking animations");
			targetScreenshotAnimator.gameObject.SetActive(true);
			targetScreenshotAnimator.SetTrigger("ScreenshotCaptured");
			// The buttons stay disabled until ScreenshotAnimationCompleted runs 1.6 seconds later.
			buttonsPanel.interactable = false;
			WelrinorSingletonScene<PostingMessenger>.Instance.RefreshActiveCelebInfoList();
			canvasToCapture.gameObject.SetActive(false);
		}
		Invoke("ScreenshotAnimationCompleted", 1.6f);
	}

	public void ClickPhotoPressed()
	{
		// A click during a capture adds no handler, so the running capture stays the only one.
		if (isScreenshotting)
		{
			WelrinorLog.Warn("Ignoring click photo as waiting for previous screenshot..");
			return;
		}
		// Declared before assignment so the lambda can remove itself from the event after one
		// call.
		Screenshot.ScreenCapturedDelegate origScreenCaptured = null;
		origScreenCaptured = (Texture2D screenCapture) =>
		{
			WelrinorSingleton<Screenshot>.Instance.ScreenCaptured -= origScreenCaptured;
			if (toDestroy != null)
			{
				Destroy(toDestroy);
			}
			toDestroy = screenCapture;

			ScreenshotFinished(false, screenCapture);

		};
		
		//Take a hidden screenshot first to avoid the panel and crop it
		Screenshot.ScreenCapturedDelegate hiddenScreenCaptured = null;
		hiddenScreenCaptured = (Texture2D screenCapture) =>
		{
			WelrinorLog.Dbg("hidden screenshot captured..");
			WelrinorSingleton<Screenshot>.Instance.ScreenCaptured -= hiddenScreenCaptured;
			if (toDestroyHidden != null)
			{
				Destroy(toDestroyHidden);
			}
			toDestroyHidden = screenCapture;

			ScreenshotFinished(hidden: true, photo: screenCapture);
			
			// A second, visible capture is taken only with animations on and with fewer than 25
			// levels played and fewer than 25 sessions. Otherwise the hidden capture is displayed.
			if(WelrinorSingleton<Setting>.Instance.userSetting.animationOn && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed() < 25 && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() < 25)
			{
				WelrinorSingleton<Screenshot>.Instance.ScreenCaptured += origScreenCaptured;
				TakeScreenshot(false);
			}
			else
			{
				WelrinorLog.Dbg("Not Taking second screenshot");
				DisplayScreenshot(screenCapture);
			}
		};

		// Clearing it first makes CheckScreenshot fail until the new hidden capture arrives.
		hiddenScreenshot = null;
		if (targetScreenshotImage != null)
		{
			targetScreenshotImage.sprite = null;
		}
		WelrinorSingleton<Screenshot>.Instance.ScreenCaptured += hiddenScreenCaptured;
		TakeScreenshot(true);
	}
	
	void ScreenshotAnimationCompleted()
	{
		// The counter, the button re-enable and the auto-save are skipped when the image is not
		// active in the hierarchy.
		if (targetScreenshotImage != null && targetScreenshotImage.gameObject != null && targetScreenshotImage.gameObject.activeInHierarchy)
		{
			WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.NUM_TIMES).Increment();
			buttonsPanel.interactable = true;
			
			if (WelrinorSingleton<Setting>.Instance.userSetting.saveToGallery)
			{
				SaveToGallery();
			}
		}
	}
	
	private void HandleOnImageSaved(UM_ImageSaveResult result)
	{
		if (result.IsSucceeded)
		{
			WelrinorLog.Info("Saved to: " + result.imagePath);
		}
		else
		{
			WelrinorSingletonSafe<AudioManager>.Instance.ErrorSound();
			WelrinorLog.Warn("Failed to save the image to gallery");
		}
		
		// Unsubscribing after each result gives every SaveToGallery call exactly one callback.
		UM_Camera.instance.OnImageSaved -= HandleOnImageSaved;
	}
	
	public void SaveToGallery()
	{
		if (CheckScreenshot())
		{
			WelrinorLog.Info("Saving photo to gallery");
			UM_Camera.instance.OnImageSaved += HandleOnImageSaved;
			UM_Camera.instance.SaveImageToGalalry(hiddenScreenshot);
		}
		else
		{
			WelrinorLog.Error("SaveToGallery: No screenshot-Error-Report");
		}
	}

	public void Share()
	{
		if (CheckScreenshot())
		{
			var shareMessage = WelrinorSingletonScene<PostingMessenger>.Instance.GetMessage(PostingMessenger.MessageMode.GENERAL);

			WelrinorLog.Info("Sharing the photo: " + shareMessage);
			SendShareEvent("General");

			UniPasteBoard.SetClipBoardString(shareMessage);
			UM_ShareUtility.ShareMedia("Bollywood Selfie", shareMessage, hiddenScreenshot);
		}
		else
		{
			WelrinorLog.Error("Share: No screenshot-Error-Report");
		}
	}
	
	public void FbShare()
	{
		if (CheckScreenshot())
		{
			var shareMessage = WelrinorSingletonScene<PostingMessenger>.Instance.GetMessage(PostingMessenger.MessageMode.FACEBOOK);
			WelrinorLog.Info("FbShare the photo: " + shareMessage);

			float FbDelay = 1.0f;
			// A paste hint is shown to users with fewer than 10 levels played or fewer than 3
			// sessions.
			if(WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppNumTimesLevelPlayed() < 10
			   || WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() < 3)
			{
				WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor("Message copied. Paste into facebook textbox");
			}

			SendShareEvent("Facebook");
			UniPasteBoard.SetClipBoardString(shareMessage);
			
			// The share opens one second after the message is copied.
			WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(FbDelay, () => 
			{
				UM_ShareUtility.FacebookShare(shareMessage, hiddenScreenshot);
			});
		}
		else
		{
			WelrinorLog.Error("FbShare: No screenshot-Error-Report");
		}
	}
	
	public void TwitterShare()
	{
		if (CheckScreenshot())
		{
			var shareMessage = WelrinorSingletonScene<PostingMessenger>.Instance.GetMessage(PostingMessenger.MessageMode.TWITTER);
			
			WelrinorLog.Info("TwitterShare the photo: " + shareMessage);
			SendShareEvent("Twitter");
			UniPasteBoard.SetClipBoardString(shareMessage);
			UM_ShareUtility.TwitterShare(shareMessage, hiddenScreenshot);
		}
		else
		{
			WelrinorLog.Error("TwitterShare: No screenshot-Error-Report");
		}
	}

	bool CheckScreenshot()
	{
		if (hiddenScreenshot == null)
		{
			WelrinorLog.Warn(gameObject.name + " : Screenshot is null");
			return false;
		}
		return true;
	}

	private void SendShareEvent(string sharingNetwork, bool? completed = null)
	{
		string actionStr = "Sharing";
		// null logs Sharing, true Shared and false Cancelled; the same pair is sent to both
		// analytics clients.
		if (completed.HasValue)
		{
			actionStr = completed.Value ? "Shared" : "Cancelled";
		}
		Client.SendEventHit("Social", actionStr, sharingNetwork, -1);
        WelrinorSingleton<RemoteAnalytics>.Instance.TrackShare(sharingNetwork, actionStr);
	}
}
