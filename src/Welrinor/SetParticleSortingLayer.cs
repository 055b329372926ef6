/*
 * At Start, moves renderers onto the sortingLayerName layer. This covers the object's own particle
 * system renderer and, when the flags are set, every child renderer and child particle system
 * renderer.
 */
using UnityEngine;
namespace Welrinor
{
	public class SetParticleSortingLayer : MonoBehaviour
	{

		public string sortingLayerName = "Animations";
		public bool setAllChildPs = false;
		public bool setAllChildRenderer = true;

		void Start ()
		{
			if (transform.particleSystem != null) {
				transform.particleSystem.renderer.sortingLayerName = sortingLayerName;
			}
		
			if (setAllChildRenderer) {
				// GetComponentsInChildren includes this object itself and, by default, only active
				// children.
				Renderer[] renderers = GetComponentsInChildren<Renderer> ();
				foreach (Renderer rr in renderers) {
					rr.sortingLayerName = sortingLayerName;
				}
			}

			if (setAllChildPs) {
				ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem ps in pss) {
					ps.renderer.sortingLayerName = sortingLayerName;
				}
			}

		}

	}
}
