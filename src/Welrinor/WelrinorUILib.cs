/*
 * Static UI helpers that turn textures into sprites, measure a RectTransform's rectangle in world
 * or screen coordinates, shrink textures to a maximum side and round sizes to powers of two.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Welrinor
{
	public static class WelrinorUILib {

		public static Sprite spriteFromTexture2d (this Texture2D image) 
		{
			// Pivot Vector2.zero puts the sprite's origin at its bottom-left corner, at 100 pixels
			// per unit.
			Sprite sprite = Sprite.Create (image, new Rect (0, 0, image.width, image.height), Vector2.zero, 100.0f);
			return sprite;
		}

		public static Sprite spriteFromTexture2dBinary (Texture2D image) 
		{
			// The rect size is the nearest power of two per axis, kept within the texture. For
			// example, a width of 300 becomes 256, and 200 stays 200 as 256 would pass its edge.
			Sprite sprite = Sprite.Create (image, new Rect (0, 0, Mathf.Min(image.width, GetNearestBinaryInt(image.width)), Mathf.Min(image.height, GetNearestBinaryInt(image.height))), Vector2.zero, 100.0f);
			return sprite;
		}

		static Sprite spriteFromTexture2d (Texture2D image, Rect rect) 
		{
			Debug.Log ("image.size="+image.width+" , "+ image.height);
			Debug.Log ("Rect.size="+rect.ToString());
			Sprite sprite = Sprite.Create (image, rect, new Vector2 (0.5f, 0.5f), 100.0f);
			return sprite;
		}

		public static Rect GetLocalRect (RectTransform rt, bool invertY=true, Camera camera = null) 
		{
			if (camera == null)
				camera = Camera.main;
			
			Vector3[] corners = new Vector3[4];
			// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order,
			// so width comes from the bottom edge and height from the left edge.
			rt.GetWorldCorners (corners);
			float width = corners[3].x - corners[0].x;
			float height = corners[1].y - corners[0].y;
			if (width < 0 || height < 0) {
				WelrinorLog.Error ("Width "+width+" , height "+height+" is invalid in WelrinorUILib.getScreenRect");
				width = Mathf.Abs (width);
				height = Mathf.Abs (height);
			}
			
			float x = corners[0].x;
			// The top edge is taken so that, with invertY, y becomes the distance from the screen
			// top: a top edge at 900 on a 1080 screen gives 180.
			float y = corners[1].y;
			if (invertY)
				y = Screen.height - y;
			
			return new Rect (x, y, width, height);
		}
		
		public static Rect GetScreenRect (RectTransform rt, bool invertY=true, Camera camera = null) 
		{
			if (camera == null)
				camera = Camera.main;
			
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners (corners);
			for (int i=0; i < corners.Length; i++) {
				// Corners are projected through the camera, Camera.main by default, into pixels
				// before measuring.
				corners[i] = camera.WorldToScreenPoint (corners[i]);
			}
			float width = corners[3].x - corners[0].x;
			float height = corners[1].y - corners[0].y;
			if (width < 0 || height < 0) {
				WelrinorLog.Error ("Width "+width+" , height "+height+" is invalid in WelrinorUILib.getScreenRect");
				width = Mathf.Abs (width);
				height = Mathf.Abs (height);
			}
			
			float x = corners[0].x;
			float y = corners[1].y;
			if (invertY)
				y = Screen.height - y;
			
			return new Rect (x, y, width, height);
		}

		public static void ResizeMax (ref Texture2D tex, int maxSize) 
		{
			if (tex.width <= maxSize && tex.height <= maxSize)
				return;

			WelrinorLog.Dbg ("Resizing Texture to Max:"+maxSize);

			int newWidth = maxSize;
			int newHeight = maxSize;

			// The longer side becomes maxSize and the other keeps the aspect ratio: 2048x1024 with
			// max 512 gives 512x256.
			if (tex.width > tex.height) {
				newWidth = maxSize;	
				newHeight = (int)(maxSize*(float)tex.height/tex.width);
			}
			else {
				newHeight = maxSize;	
				newWidth = (int)(maxSize*(float)tex.width/tex.height);
			}

			TextureScale.Bilinear (tex, newWidth, newHeight);
		}

		public static int GetNearestBinaryInt (int val) 
		{
			if (val <= 2)
				return val;
			
			int res=0;
			while (((int)Math.Pow (2.0f, ++res) < val) && res < 1000);
			
			int above = (int)Math.Pow (2.0f, res);
			int below = (int)Math.Pow (2.0f, res-1);

			// The lower power is chosen only when val is more than twice as close to it. For 320,
			// 512 is 192 away and 256 is 64 away, so 256; for 350, 162 is not above 188, so 512.
			if (Mathf.Abs (val-above) > 2*Mathf.Abs(val-below))
				return below;
			
			return above;
		}
		
		public static int GetLowerBinaryInt (int val) 
		{
			if (val <= 2)
				return val;
			
			int res=0;
			while (((int)Math.Pow (2.0f, ++res) <= val) && res < 1000);
			
			// The loop stops at the first power above val, so this is the largest power not
			// exceeding it: 300 gives 256, and 256 stays 256.
			int below = (int)Math.Pow (2.0f, res-1);

			return below;
		}
	}
}
