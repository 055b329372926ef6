// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy and simple maths, no layout). Not the real engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;


public class Transform : Component, IEnumerable
{
    internal Transform m_Parent;
    internal List<Transform> m_Children = new List<Transform>();
    internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
    internal Quaternion m_LocalRotation = Quaternion.identity;

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == m_Parent) return;
        if (p != null && (p == this || p.IsChildOf(this))) { Debug.LogError("SetParent: cannot parent " + name + " under its own child"); return; }
        Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
        m_Parent?.m_Children.Remove(this);
        m_Parent = p;
        if (p != null) p.m_Children.Add(this); else Engine.MoveToEnd(gameObject);
        if (worldPositionStays)
        {
            position = pos; rotation = rot;
            var ps = p != null ? p.lossyScale : Vector3.one;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        OnParentChanged();
        Engine.Propagate(gameObject);
    }
    static float Div(float a, float b) => b == 0 ? a : a / b;
    internal virtual void OnParentChanged() { }
    public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
    public int childCount => m_Children.Count;
    public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

    public void SetAsLastSibling()
    {
        if (m_Parent == null) Engine.MoveToEnd(gameObject); else { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); }
    }

    public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 position
    {
        get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
        set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }
    /// <summary>
    /// Multiplies the scales axis by axis and ignores rotation, so under a rotated parent with
    /// unequal scale on its axes the result can differ from Unity, which derives lossyScale from
    /// the full world matrix.
    /// </summary>
    public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
    public Vector3 TransformPoint(Vector3 p)
    {
        var local = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        return m_Parent == null ? local : m_Parent.TransformPoint(local);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
        var v = Quaternion.Inverse(m_LocalRotation) * (p - localPosition);
        return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
    }
    public void Rotate(Vector3 eulerAngles) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
}

public sealed class RectTransform : Transform
{
    public enum Edge { Left, Right, Top, Bottom }
    public enum Axis { Horizontal, Vertical }
    internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
    internal Vector2 m_Anchored, m_SizeDelta = new Vector2(100, 100);
    internal float m_Z;

    Vector2 ParentSize => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;
    // Where anchoredPosition is measured from, in the parent's local space.
    Vector2 RefPoint()
    {
        if (!(m_Parent is RectTransform p)) return Vector2.zero;
        var r = p.rect;
        var a = new Vector2(m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x, m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
        return r.position + Vector2.Scale(r.size, a);
    }
    public override Vector3 localPosition
    {
        get { var r = RefPoint(); return new Vector3(r.x + m_Anchored.x, r.y + m_Anchored.y, m_Z); }
        set { var r = RefPoint(); m_Anchored = new Vector2(value.x - r.x, value.y - r.y); m_Z = value.z; }
    }
    public Vector2 anchoredPosition { get => m_Anchored; set => m_Anchored = value; }
    public Vector2 sizeDelta { get => m_SizeDelta; set => Dim(ref m_SizeDelta, value); }
    public Vector2 anchorMin { get => m_AnchorMin; set => Dim(ref m_AnchorMin, value); }
    public Vector2 anchorMax { get => m_AnchorMax; set => Dim(ref m_AnchorMax, value); }
    public Rect rect
    {
        get
        {
            var s = ParentSize;
            float w = m_SizeDelta.x + s.x * (m_AnchorMax.x - m_AnchorMin.x), h = m_SizeDelta.y + s.y * (m_AnchorMax.y - m_AnchorMin.y);
            return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
        }
    }
    public Vector2 offsetMin
    {
        get => m_Anchored - Vector2.Scale(m_SizeDelta, m_Pivot);
        set { var d = value - offsetMin; sizeDelta = m_SizeDelta - d; m_Anchored += Vector2.Scale(d, Vector2.one - m_Pivot); }
    }
    public Vector2 offsetMax
    {
        get => m_Anchored + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
        set { var d = value - offsetMax; sizeDelta = m_SizeDelta + d; m_Anchored += Vector2.Scale(d, m_Pivot); }
    }
    public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
    {
        int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
        bool end = edge == Edge.Top || edge == Edge.Right;
        var a = m_AnchorMin; a[axis] = end ? 1 : 0; anchorMin = a;
        a = m_AnchorMax; a[axis] = end ? 1 : 0; anchorMax = a;
        var s = m_SizeDelta; s[axis] = size; sizeDelta = s;
        var p = m_Anchored; p[axis] = end ? -inset - size * (1 - m_Pivot[axis]) : inset + size * m_Pivot[axis]; m_Anchored = p;
    }
    public void SetSizeWithCurrentAnchors(Axis axis, float size)
    {
        int i = (int)axis; var s = m_SizeDelta; s[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]); sizeDelta = s;
    }

    // Bottom-left, top-left, top-right, bottom-right in world space.
    public void GetWorldCorners(Vector3[] corners)
    {
        var r = rect;
        corners[0] = TransformPoint(new Vector3(r.x, r.y)); corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
        corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height)); corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
    }
    void Dim(ref Vector2 field, Vector2 value) { if (field.Equals(value)) return; field = value; Engine.DimensionsChanged(this); }
    internal override void OnParentChanged() => Engine.DimensionsChanged(this);
}
