// Stand-in for Stan's Ultimate Mobile: UM_Camera (picker reads the file the host chose, gallery saves PNGs) and UM_ShareUtility (logs each share with the image it saves). A plain stand-in, no device.
using System;
using System.IO;
using UnityEngine;

public class UM_BaseResult
{
	public bool IsSucceeded { get; protected set; }
	public bool IsFailed { get { return !IsSucceeded; } }
}

public class UM_ImagePickResult : UM_BaseResult
{
	public Texture2D image { get; private set; }
	public UM_ImagePickResult(Texture2D image) { this.image = image; IsSucceeded = image != null; }
}

public class UM_ImageSaveResult : UM_BaseResult
{
	public string imagePath { get; private set; }
	public UM_ImageSaveResult(string imagePath) { this.imagePath = imagePath; IsSucceeded = imagePath != null; }
}

public class UM_Camera : SA_Singleton<UM_Camera>
{
	/// Host hook: the image file the device's picker returns next (used once; none means the user cancelled).
	public static string NextPickedFile;

	public event Action<UM_ImagePickResult> OnImagePicked = delegate { };
	public event Action<UM_ImageSaveResult> OnImageSaved = delegate { };

	public void GetImageFromGallery() { Pick("gallery"); }
	public void GetImageFromCamera() { Pick("camera"); }

	void Pick(string source)
	{
		string file = NextPickedFile;
		NextPickedFile = null;
		Texture2D tex = null;
		if (string.IsNullOrEmpty(file)) Debug.Log("[UM_Camera] " + source + ": nothing picked");
		else if (!File.Exists(file)) Debug.Log("[UM_Camera] " + source + ": no such file " + file);
		else
		{
			tex = new Texture2D(2, 2);
			if (!tex.LoadImage(File.ReadAllBytes(file))) { Debug.Log("[UM_Camera] " + source + ": not an image " + file); tex = null; }
			else
			{
				int max = AndroidNativeSettings.Instance.MaxImageLoadSize, w = tex.width, h = tex.height;
				if (max > 0 && (w > max || h > max))
				{
					if (w >= h) TextureScale.Bilinear(tex, max, Math.Max(1, h * max / w));
					else TextureScale.Bilinear(tex, Math.Max(1, w * max / h), max);
				}
				tex.name = Path.GetFileNameWithoutExtension(file);
				Debug.Log("[UM_Camera] " + source + ": picked " + file + " (" + w + "x" + h + " loaded as " + tex.width + "x" + tex.height + ")");
			}
		}
		Later(0, () => OnImagePicked(new UM_ImagePickResult(tex)));
	}

	public void SaveImageToGalalry(Texture2D image)
	{
		string path = null;
		// The plug-in writes to the device's photo gallery, but here the PNG goes to a Gallery
		// folder under persistentDataPath. A null image or a failed write leaves path null, which
		// reports a failed result instead of throwing.
		try { if (image != null) path = UM_Files.SavePng("Gallery", "Selfie", image); }
		catch (Exception e) { Debug.LogWarning("[UM_Camera] save failed: " + e.Message); }
		Debug.Log("[UM_Camera] saved to gallery: " + (path ?? "failed"));
		Later(0, () => OnImageSaved(new UM_ImageSaveResult(path)));
	}
}

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D texture) { Keep("Share", caption, message, null, texture); }
	public static void FacebookShare(string message, Texture2D texture) { Keep("Facebook", null, message, null, texture); }
	public static void TwitterShare(string message, Texture2D texture) { Keep("Twitter", null, message, null, texture); }
	public static void SendMail(string subject, string body, string recipients, Texture2D texture) { Keep("Mail", subject, body, recipients, texture); }

	static void Keep(string kind, string caption, string message, string recipients, Texture2D texture)
	{
		string imagePath = texture == null ? null : UM_Files.SavePng("Shared", kind, texture);
		Debug.Log("[UM_ShareUtility] " + kind + (recipients != null ? " to " + recipients : "") + (caption != null ? " \"" + caption + "\"" : "") + ": " + message + " | image: " + (imagePath ?? "none"));
	}
}
