/*
 * Fetches a URL's text in a coroutine and reports the outcome through TextDownloaded as an error
 * flag plus either the error message or the body. An empty URL is logged and raises no event, and
 * the result is lost if nothing is subscribed.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Welrinor {
	public class DownloadText : WelrinorSingleton <DownloadText>
	{
		public delegate void TextDownloadedDelegate(bool error, string text);
		public event TextDownloadedDelegate TextDownloaded;
			
		public void Download(string url)
		{
			if (string.IsNullOrEmpty(url)) {
				WelrinorLog.Error("DownloadText. Download: url is empty");
				return;
			}

			StartCoroutine(DownloadTextInternal(url));
		}
		
		private IEnumerator DownloadTextInternal(string url) {
			WelrinorLog.Dbg("Downloading text file  at: " + url);
			WWW www = new WWW(url);
			yield return www;
			
			WelrinorLog.Dbg("Text downloaded at: " + url);
			// check for errors
			var error = !String.IsNullOrEmpty (www.error);
			if (TextDownloaded != null)
				TextDownloaded(error, error ? www.error : www.text);
			www.Dispose();
		}
	}
}
