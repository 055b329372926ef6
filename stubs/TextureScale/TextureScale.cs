// Stand-in for the TextureScale utility script: a real bilinear resize of a Texture2D's pixels. A plain stand-in.
using System;
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int w = tex.width, h = tex.height;
		if (w == 0 || h == 0) { tex.Resize(newWidth, newHeight); return; }
		Color[] src = tex.GetPixels(), dst = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			// Pixel centres map onto pixel centres; edges clamp.
			float sy = Math.Clamp((y + 0.5f) * h / newHeight - 0.5f, 0, h - 1);
			int y0 = (int)sy, y1 = Math.Min(y0 + 1, h - 1);
			float fy = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Math.Clamp((x + 0.5f) * w / newWidth - 0.5f, 0, w - 1);
				int x0 = (int)sx, x1 = Math.Min(x0 + 1, w - 1);
				float fx = sx - x0;
				dst[y * newWidth + x] = Mix(Mix(src[y0 * w + x0], src[y0 * w + x1], fx), Mix(src[y1 * w + x0], src[y1 * w + x1], fx), fy);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
