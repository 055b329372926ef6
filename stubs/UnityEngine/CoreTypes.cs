// Stand-in for the Unity engine (UnityEngine): attributes, enums, yield instructions, small structs. Not the real engine.
using System;
using System.Collections;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type t) { m_Type0 = t; }
    /// <summary>
    /// Only the one- and two-type constructors are given here, so m_Type2 is never set; Unity also
    /// has a constructor that takes three types.
    /// </summary>
    public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
}
[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

/// <summary>
/// Only a handful of key codes are defined here, unlike Unity's KeyCode, which has many more.
/// </summary>
public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }
public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum DeviceType { Unknown, Handheld, Console, Desktop }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public Vector2 position; public TouchPhase phase;
}
public struct Resolution
{
    public int width, height, refreshRate;
    public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
}

public class UnityException : Exception
{
    /// <summary>
    /// Only the parameterless constructor is given here; Unity's UnityException also takes a
    /// message, or a message and an inner exception.
    /// </summary>
    public UnityException() { }
}
public static class StackTraceUtility
{
    public static string ExtractStackTrace() => new System.Diagnostics.StackTrace(1, true).ToString();
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}
// Yielded by a coroutine: it resumes when keepWaiting turns false (checked once per frame).
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
}
public class AsyncOperation : YieldInstruction
{
    internal bool m_Done; internal float m_Progress;
    public bool isDone => m_Done;
    public float progress => m_Progress;
}
