// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): CanvasGroup, Shadow, Outline, LayoutElement, AspectRatioFitter; values only, no layout engine. Not the real engine.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class Outline : Shadow { }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : MonoBehaviour
    {
        /// <summary>
        /// Unity's LayoutElement also has min and flexible sizes, ignoreLayout and layoutPriority,
        /// and this stub keeps only the two preferred sizes with Unity's default of -1.
        /// </summary>
        public float preferredWidth = -1, preferredHeight = -1;
    }

    /// Sizes its RectTransform as Unity's does (no other layout runs): on enable, on a change of mode or ratio,
    /// and when its rect or its parent's changes.
    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : MonoBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1f;

        public AspectMode aspectMode { get { return m_AspectMode; } set { if (m_AspectMode != value) { m_AspectMode = value; UpdateRect(); } } }
        public float aspectRatio { get { return m_AspectRatio; } set { if (m_AspectRatio != value) { m_AspectRatio = value; UpdateRect(); } } }

        void OnEnable() { UpdateRect(); }
        void OnRectTransformDimensionsChange() { UpdateRect(); }

        void UpdateRect()
        {
            var rt = transform as RectTransform;
            if (rt == null || !isActiveAndEnabled || m_AspectRatio <= 0f) return;
            var parent = rt.parent as RectTransform;
            Vector2 ps = parent != null ? parent.rect.size : Vector2.zero;
            switch (m_AspectMode)
            {
                case AspectMode.HeightControlsWidth: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * m_AspectRatio); break;
                case AspectMode.WidthControlsHeight: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / m_AspectRatio); break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.anchoredPosition = Vector2.zero;
                    var d = Vector2.zero;
                    if ((ps.y * m_AspectRatio < ps.x) ^ (m_AspectMode == AspectMode.FitInParent)) d.y = ps.x / m_AspectRatio - ps.y;
                    else d.x = ps.y * m_AspectRatio - ps.x;
                    rt.sizeDelta = d;
                    break;
            }
        }
    }
}
