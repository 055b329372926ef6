// Stand-in for the UniPasteBoard clipboard plug-in: no device clipboard here; each copy is logged. A plain stand-in.
using UnityEngine;

public static class UniPasteBoard
{
	public static void SetClipBoardString(string value)
	{
		Debug.Log("[UniPasteBoard] copied: " + (value ?? ""));
	}
}
