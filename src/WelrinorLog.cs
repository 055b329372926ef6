using UnityEngine;

/// <summary>
/// The game's logging: each message is one line through UnityEngine.Debug.Log, prefixed with its
/// level, and dropped when below the level set with SetLoggingLevel.
/// </summary>
public static class WelrinorLog
{
	public enum LoggingLevel
	{
		DEBUG = 0,
		INFO,
		WARN,
		ERROR,
		NONE
	}

	static LoggingLevel level = LoggingLevel.DEBUG;

	public static void SetLoggingLevel(LoggingLevel newLevel)
	{
		level = newLevel;
	}

	public static void Dbg(string message, UnityEngine.Object context = null)
	{
		Write(LoggingLevel.DEBUG, message, context);
	}

	public static void Info(string message, UnityEngine.Object context = null)
	{
		Write(LoggingLevel.INFO, message, context);
	}

	public static void Warn(string message, UnityEngine.Object context = null)
	{
		Write(LoggingLevel.WARN, message, context);
	}

	public static void Error(string message, UnityEngine.Object context = null)
	{
		Write(LoggingLevel.ERROR, message, context);
	}

	public static void Exception(System.Exception e, UnityEngine.Object context = null)
	{
		Write(LoggingLevel.ERROR, e == null ? "null exception" : e.GetType().Name + ": " + e.Message, context);
	}

	static void Write(LoggingLevel messageLevel, string message, UnityEngine.Object context)
	{
		if (messageLevel < level)
			return;
		string line = "[" + messageLevel + "] " + message;
		if (context != null)
			line += " (" + context.name + ")";
		// Multi-line text is folded so every message stays one line.
		Debug.Log(line.Replace("\r", string.Empty).Replace("\n", " | "));
	}
}
