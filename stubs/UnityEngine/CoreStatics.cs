// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, PlayerPrefs, Screen, Input, SystemInfo. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

// Simulated time: advanced by EngineHost.Step, never by the wall clock.
public static class Time
{
    static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta;
    static int s_Frame;
    internal static void Reset() { s_Time = s_Unscaled = 0; s_Frame = 0; s_UnscaledDelta = EngineHost.TimeStep; s_Delta = s_UnscaledDelta; }
    internal static void BeginFrame(float step) { s_Frame++; s_UnscaledDelta = step; s_Delta = step; }
    internal static void EndFrame() { s_Time += s_Delta; s_Unscaled += s_UnscaledDelta; }
    public static float time => s_Time;
    public static float deltaTime => s_Delta;
    public static float unscaledTime => s_Unscaled;
    internal static int frameCount => s_Frame;
}

public static class Application
{
    public static string persistentDataPath => EngineHost.s_DataPath;
    /// <summary>
    /// Fixed at Android in this stub, as isEditor is fixed at false and isMobilePlatform at true,
    /// whereas Unity reports the platform the player really runs on.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static bool isEditor => false;
    public static bool isMobilePlatform => true;
    public static NetworkReachability internetReachability => EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    /// <summary>
    /// Always English here, whereas Unity returns the device's language.
    /// </summary>
    public static SystemLanguage systemLanguage => SystemLanguage.English;
    public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadAsync(name);
    /// <summary>
    /// Only writes a log line in this stub, whereas Unity hands the URL to the system browser or
    /// handler.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    /// <summary>
    /// Only sets EngineHost.QuitRequested and logs, whereas Unity shuts the player down.
    /// </summary>
    public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
    // No renderer: writes a blank PNG of the screen size (relative names under persistentDataPath).
    public static void CaptureScreenshot(string filename)
    {
        var path = Path.Combine(persistentDataPath, filename);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        Debug.Log("Application.CaptureScreenshot: " + path);
    }
}

public static class Debug
{
    static readonly object s_Lock = new object();
    static void Write(string line)
    {
        lock (s_Lock) { Console.WriteLine(line); EngineHost.RaiseLogged(line); }
    }
    static string Ctx(Object c) => (object)c == null ? "" : " [" + c.name + "]";
    public static void Log(object message) => Write("" + message);
    public static void LogWarning(object message) => Write("Warning: " + message);
    public static void LogError(object message) => Write("Error: " + message);
    public static void LogError(object message, Object context) => Write("Error: " + message + Ctx(context));
    public static void LogException(Exception exception) => LogException(exception, null);
    public static void LogException(Exception exception, Object context) =>
        Write("Exception: " + exception.ToString().Replace("\r", "").Replace("\n", " | ") + Ctx(context));
}

// Kept in one JSON file under persistentDataPath, written on every change. A null key acts as "" (no exception, as in Unity).
public static class PlayerPrefs
{
    static Dictionary<string, string[]> s_Values = new Dictionary<string, string[]>();
    static readonly object s_Lock = new object();
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    internal static void Load()
    {
        lock (s_Lock)
        {
            s_Values = new Dictionary<string, string[]>();
            try { if (File.Exists(FilePath)) s_Values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_Values; }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file, starting empty: " + e.Message); }
        }
    }
    static void Set(string key, string type, string value)
    {
        lock (s_Lock) { s_Values[key ?? ""] = new[] { type, value }; Save(); }
    }
    static string Get(string key, string type) { lock (s_Lock) return s_Values.TryGetValue(key ?? "", out var v) && v[0] == type ? v[1] : null; }
    public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, "string", value ?? "");
    public static int GetInt(string key, int defaultValue) { var v = Get(key, "int"); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
    public static float GetFloat(string key) => GetFloat(key, 0f);
    public static float GetFloat(string key, float defaultValue) { var v = Get(key, "float"); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue) => Get(key, "string") ?? defaultValue;
    public static bool HasKey(string key) { lock (s_Lock) return s_Values.ContainsKey(key ?? ""); }
    public static void DeleteKey(string key) { lock (s_Lock) { if (s_Values.Remove(key ?? "")) Save(); } }
    public static void Save()
    {
        lock (s_Lock)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}

public static class Screen
{
    public static int width => EngineHost.ScreenWidth;
    public static int height => EngineHost.ScreenHeight;
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    /// <summary>
    /// refreshRate is fixed at 60 here, whereas Unity reports the display's real rate.
    /// </summary>
    public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
}

public static class SystemInfo
{
    public static int systemMemorySize => EngineHost.SystemMemorySize;
    /// <summary>
    /// Fixed at 512 in this stub, as are the device model, name, type and OS strings below, whereas
    /// Unity reads them from the device.
    /// </summary>
    public static int graphicsMemorySize => 512;
    public static string deviceModel => "Stand-in Phone";
    public static string deviceName => "stand-in";
    public static DeviceType deviceType => DeviceType.Handheld;
    public static string operatingSystem => "Android OS 5.0 (stand-in)";
    public static int processorCount => Environment.ProcessorCount;
}

// No touches, no keys; Escape is down for one frame after EngineHost.PressBack().
public static class Input
{
    internal static bool s_BackPending;
    static bool s_BackDown;
    internal static void Reset() { s_BackPending = s_BackDown = false; }
    internal static void BeginFrame() { s_BackDown = s_BackPending; s_BackPending = false; }
    internal static void EndFrame() { s_BackDown = false; }
    public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && s_BackDown;
    public static Touch[] touches => new Touch[0];
    /// <summary>
    /// Always zero in this stub, as deviceOrientation is always Portrait, whereas Unity reads the
    /// device's sensors.
    /// </summary>
    public static Vector3 acceleration => Vector3.zero;
    public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;
}
