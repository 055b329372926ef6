// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, RawImage, Text; state only, no drawing or layout. Not the real engine.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        // CrossFadeAlpha fades the renderer's alpha (not color) over game time.
        float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeTime;
        bool fadeUnscaled;
        float Now { get { return fadeUnscaled ? Time.unscaledTime : Time.time; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// No layout: the rect is the RectTransform's own.
        public Rect GetPixelAdjustedRect() { var rt = rectTransform; return rt != null ? rt.rect : new Rect(0, 0, 0, 0); }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRendererAlpha; fadeUnscaled = ignoreTimeScale; fadeTo = alpha; fadeStart = Now; fadeTime = Math.Max(0f, duration);
        }

        /// Stand-in only: the alpha CrossFadeAlpha has reached by now.
        public float canvasRendererAlpha
        {
            get { return fadeTime <= 0f ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Now - fadeStart) / fadeTime); }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        Sprite _override;
        float _fill = 1f;
        public Type type;

        /// Shown instead of sprite while set; reads back the sprite shown.
        public Sprite overrideSprite { get { return _override != null ? _override : sprite; } set { _override = value; } }
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;

        /// No text layout here: best fit has no box to shrink into, so it uses resizeTextMaxSize; otherwise fontSize.
        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator { fontSizeUsedForBestFit = resizeTextForBestFit ? resizeTextMaxSize : fontSize }; }
        }
    }
}
