// Stand-in for the UniPasteBoard clipboard plug-in: the clipboard is a static string here, and each copy is logged. A plain stand-in.
using UnityEngine;

public static class UniPasteBoard
{
	static string text = "";

	public static void SetClipBoardString(string value)
	{
		text = value ?? "";
		Debug.Log("[UniPasteBoard] copied: " + text);
	}

	public static string GetClipBoardString() { return text; }
}
