// Stand-in for the Unity engine (UnityEngine): Camera, Canvas, renderers, ParticleSystem, GUIElement/GUIText, GUI; plain components, nothing is drawn. Not the real engine.
using System;
using System.Linq;

namespace UnityEngine
{
    /// Orthographic only: world point -> pixels by position and orthographicSize (half the view height in world units).
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// The first enabled camera in an active object, one tagged MainCamera first.
        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float k = pixelHeight / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * k + pixelWidth / 2f, (position.y - c.y) * k + pixelHeight / 2f, position.z - c.z);
        }

    }

    public sealed class Canvas : Behaviour { }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public Material[] sharedMaterials = new Material[0];
        Material[] instances;

        /// As in Unity, reading this gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (instances == null) instances = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                return (Material[])instances.Clone();
            }
            set { instances = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }


    public sealed class ParticleSystem : Component { }

    public class GUIElement : Behaviour
    {
        /// No layout: a GUIElement covers no pixels here, so nothing is hit.
        public bool HitTest(Vector3 screenPosition) { return false; }
    }

    public sealed class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
    }

    public class GUI
    {
        /// Immediate-mode GUI is never shown here: no button is ever pressed.
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
    }
}
