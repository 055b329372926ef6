/*
 * Sets the alpha of every material on this object's renderers, and optionally on its children's,
 * keeping their colours.
 */
using UnityEngine;

namespace Welrinor
{
	public class Transparency : MonoBehaviour 
	{
		public float opaquePercent = 100f;
		public bool children = true;

		public void SetTransparency(float level)
		{
			Renderer[] renderers = children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
			foreach(Renderer renderer in renderers)
			{
				foreach(Material material in renderer.materials)
				{
					material.color = new Color(material.color.r, material.color.g, material.color.b, level);
				}
			}
		}

		void Start()
		{
			// The percentage becomes a 0-1 alpha: 100 gives 1 and 50 gives 0.5.
			SetTransparency(opaquePercent / 100f);
		}
	}
}
