/*
 * A singleton that captures the screen in two ways. CaptureScreen and CaptureScreenPixels copy a
 * screen rectangle into a new RGB24 texture with a margin of border pixels on each side and an
 * optional downscale. The texture is handed to ScreenCaptured subscribers, or destroyed if there
 * are none. Capture stores a file name, has Unity write a screenshot to it, then reports the
 * resolved path through ScreenshotCompleted. Both paths wait for the end of the frame so the
 * rendered image is complete. OnDestroy detaches every subscriber.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Welrinor
{
    public class Screenshot : WelrinorSingleton<Screenshot>
    {    
        public delegate void ScreenCapturedDelegate(Texture2D screenCapture);
        public delegate void ScreenshotCompletedDelegate(string filePath);

        private string fileName;

        /// <summary>
        /// Listener to know when the screenShoot is taken & ready
        /// </summary>
        public event ScreenCapturedDelegate ScreenCaptured;

        /// <summary>
        /// Listener to know when the screenShoot is taken & ready
        /// </summary>
        public event ScreenshotCompletedDelegate ScreenshotCompleted;

        public void CaptureScreen(int border = 0, int? maxSize = null)
        {
            // Captures the whole screen, from the bottom-left origin to the full width and height.
            CaptureScreenPixels(new Rect(0, 0, Screen.width, Screen.height), border, maxSize);
        }

        public void CaptureScreenPixels(Rect screenRect, int border = 0, int? maxSize = null)
        {
            WelrinorLog.Dbg("Capturing Screen at: " + screenRect.ToString());
            StartCoroutine(CaptureScreenPixelsCoroutine(new CaptureScreenInfo { rect = screenRect, border = border }, maxSize));
        }

        private IEnumerator CaptureScreenPixelsCoroutine(CaptureScreenInfo captureScreenInfo, int? maxSize)
        {
            // ReadPixels reads the current render target, so it must wait until the frame has
            // finished rendering.
            yield return new WaitForEndOfFrame();

            // For example, a 100x50 rectangle with border 10 needs a 120x70 texture.
            var tex = new Texture2D((int)captureScreenInfo.rect.width + 2 * captureScreenInfo.border, (int)captureScreenInfo.rect.height + 2 * captureScreenInfo.border, TextureFormat.RGB24, false);
            // The pixels are written at offset (border, border), leaving the margin around them
            // unwritten.
            tex.ReadPixels(captureScreenInfo.rect, captureScreenInfo.border, captureScreenInfo.border);
            if(maxSize != null)
            {
                // Passed by ref, so tex may point to a different texture afterwards.
                WelrinorUILib.ResizeMax(ref tex, (int)maxSize);
            }
            // Apply uploads the pixel changes so the texture can be used for rendering.
            tex.Apply();
            if(ScreenCaptured != null)
            {
                // The texture isn't destroyed here, so subscribers must release it.
                ScreenCaptured(tex);
            }
            else
            {
                Destroy(tex);
            }
        }



        public void Capture(string fileName)
        {
            WelrinorLog.Dbg("Capture is called.");
            // Stored in a shared field that the coroutine and the path helper read later. A second
            // call before the coroutine runs replaces it.
            this.fileName = fileName;
            if(File.Exists(getScreenShotFilePath()))
            {
                WelrinorLog.Dbg("Deleting the file at: " + getScreenShotFilePath());
            }
            else
            {
                WelrinorLog.Dbg("[not deleting] File does not exists at:  " + getScreenShotFilePath());
            }

            StartCoroutine("CaptureCoroutine");
        }

        IEnumerator CaptureCoroutine()
        {
            WelrinorLog.Dbg("CaptureCoroutine is called.");
            yield return new WaitForEndOfFrame();
            WelrinorLog.Dbg("CaptureCoroutine screen is getting called.");
            Application.CaptureScreenshot(fileName);
            // Waits one more frame before reporting the path.
            yield return null;
            if(ScreenshotCompleted != null)
            {
                ScreenshotCompleted(getScreenShotFilePath());
            }
            WelrinorLog.Dbg("CaptureCoroutine is finished.");
        }

        private string getScreenShotFilePath()
        {
            // On devices the name is resolved under persistentDataPath. In the editor it is
            // returned unchanged.
            if(!Application.isEditor)
            {
                return Path.Combine(Application.persistentDataPath, fileName);
            }
            return fileName;
        }

        private void OnDestroy()
        {
            if(ScreenshotCompleted != null)
            {
                // Each subscriber is removed one by one, then the field is nulled, so neither
                // event keeps references to its subscribers.
                foreach(var d in ScreenshotCompleted.GetInvocationList())
                {
                    ScreenshotCompleted -= (ScreenshotCompletedDelegate)d;
                }
                ScreenshotCompleted = null;
            }
            if(ScreenCaptured != null)
            {
                foreach(var d in ScreenCaptured.GetInvocationList())
                {
                    ScreenCaptured -= (ScreenCapturedDelegate)d;
                }
                ScreenCaptured = null;
            }
        }

        private struct CaptureScreenInfo
        {
            public Rect rect;
            public int border;
        }
    }
}
