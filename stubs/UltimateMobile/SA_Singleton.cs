// Stand-in for Stan's Ultimate Mobile / Android Native: SA_Singleton, AndroidNativeSettings, ImmersiveMode, GooglePlayManager. A plain stand-in, no device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// A lazily created, DontDestroyOnLoad component; after EngineHost.Reset destroyed it the next access makes a new one.
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	public static bool HasInstance { get { return !IsDestroyed; } }
	public static bool IsDestroyed { get { return _instance == null; } }

	/// Native answers arrive on a later frame (or after the given game seconds).
	protected void Later(float seconds, Action answer) { StartCoroutine(LaterCo(seconds, answer)); }

	IEnumerator LaterCo(float seconds, Action answer)
	{
		if (seconds > 0) yield return new WaitForSeconds(seconds); else yield return null;
		answer();
	}
}

internal static class UM_Files
{
	static int n;

	/// Writes the texture as PNG into persistentDataPath/folder and returns the path.
	public static string SavePng(string folder, string prefix, Texture2D tex)
	{
		string dir = Path.Combine(Application.persistentDataPath, folder);
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd_HHmmss}_{2}.png", prefix, DateTime.Now, ++n));
		File.WriteAllBytes(path, tex.EncodeToPNG());
		return path;
	}
}

public class AndroidNativeSettings
{
	static AndroidNativeSettings _instance;
	public static AndroidNativeSettings Instance { get { return _instance ?? (_instance = new AndroidNativeSettings()); } }

	/// Picked images larger than this on a side are scaled down, as the native loader does.
	public int MaxImageLoadSize = 1024;
	public string GCM_SenderId = "local-sender";
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public bool IsEnabled { get; private set; }

	public void EnableImmersiveMode()
	{
		IsEnabled = true;
		Debug.Log("[ImmersiveMode] enabled");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	/// Accounts of the device: none are loaded here.
	public List<string> deviceGoogleAccountList = new List<string>();
}
