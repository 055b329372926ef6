// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    internal int m_Id = ++s_NextId;
    internal bool m_Destroyed;
    string m_Name = "";
    internal virtual string GetName() => m_Name;
    internal virtual void SetName(string v) => m_Name = v ?? "";
    public string name { get => GetName(); set => SetName(value); }
    public override string ToString() => name + " (" + GetType().FullName + ")";

    // Unity null semantics: a destroyed object equals null.
    static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;
    public static bool operator ==(Object a, Object b) => (object)a == (object)b || (!Alive(a) && !Alive(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => Alive(o);
    public override bool Equals(object other) => other == null ? !Alive(this) : other is Object o && this == o;
    public override int GetHashCode() => m_Id;

    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.s_PendingDestroy.Add((obj, Time.time + Math.Max(0, t))); }
    /// <summary>
    /// allowDestroyingAssets is ignored in this stub and the object is destroyed at once through
    /// Engine.DestroyNow, whereas Unity refuses to destroy an asset unless that flag is true.
    /// </summary>
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
    }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, false, default, default);
    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    // Active objects only (as Unity): components of GameObjects active in the hierarchy, or the GameObjects themselves.
    public static Object[] FindObjectsOfType(Type type)
    {
        var r = new List<Object>();
        foreach (var go in Engine.s_Objects.ToArray())
        {
            if (go.m_Destroyed || !go.activeInHierarchy) continue;
            if (type.IsInstanceOfType(go)) r.Add(go);
            foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
        }
        return r.ToArray();
    }
    internal object ShallowClone() => MemberwiseClone();
}

public sealed class GameObject : Object
{
    internal List<Component> m_Components = new List<Component>();
    internal bool m_Active = true, m_DontDestroy;
    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) { }
    public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
    internal GameObject(string name, bool withTransform)
    {
        this.name = name;
        Engine.s_Objects.Add(this);
        if (withTransform) Engine.CreateComponent(this, typeof(Transform));
    }
    public Transform transform => (Transform)m_Components[0];
    public GameObject gameObject => this;
    /// <summary>
    /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is not
    /// defined in the project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => m_Active;
    public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.m_Parent) if (!t.gameObject.m_Active) return false; return !m_Destroyed; } }
    public void SetActive(bool value) { if (m_Active == value) return; m_Active = value; Engine.Propagate(this); }

    public Component AddComponent(Type componentType)
    {
        if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
        { Debug.LogError("AddComponent: cannot add '" + componentType + "' to " + name); return null; }
        if (typeof(Transform).IsAssignableFrom(componentType))
        {
            if (componentType == typeof(RectTransform)) Engine.MakeRect(this);
            return componentType.IsInstanceOfType(transform) ? transform : null;
        }
        foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (rt != null && GetComponent(rt) == null)
                {
                    if (rt.IsAbstract) Debug.LogWarning("RequireComponent: abstract " + rt.Name + " on " + name + " not added");
                    else AddComponent(rt);
                }
        var c = Engine.CreateComponent(this, componentType);
        if (c is Behaviour b) Engine.UpdateState(b);
        return c;
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c));
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
    public Component[] GetComponentsInChildren(Type type, bool includeInactive) { var r = new List<Component>(); Collect(type, includeInactive, r); return r.ToArray(); }
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
    void Collect(Type type, bool inactive, List<Component> r)
    {
        if (!inactive && !activeInHierarchy) return;
        foreach (var c in m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
        foreach (var ch in transform.m_Children.ToArray()) ch.gameObject.Collect(type, inactive, r);
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        if (!SendMessageCore(methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
    }
    // Calls methodName on every MonoBehaviour of this (active) object; true if any had it.
    internal bool SendMessageCore(string methodName, object value, bool hasValue)
    {
        if (!activeInHierarchy) return false;
        bool found = false;
        foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
        {
            try
            {
                found |= (hasValue && UnityEventBase.TryCall(mb, methodName, new[] { value })) || UnityEventBase.TryCall(mb, methodName, new object[0]);
            }
            catch (TargetInvocationException e) { found = true; Debug.LogException(e.InnerException ?? e, mb); }
        }
        return found;
    }

    // Active objects only; "a/b/c" is a path from a root object.
}

public class Component : Object
{
    internal GameObject m_GameObject;
    public Component() { m_GameObject = Engine.s_NewOwner; }
    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.transform;
    internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
    internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }
    // Unity 4 shortcut properties.
    public AudioSource audio => GetComponent<AudioSource>();
    public GUIText guiText => GetComponent<GUIText>();
    public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
    public Renderer renderer => GetComponent<Renderer>();
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    internal bool m_Enabled = true, m_Awoken, m_On, m_Started, m_Dying;
    public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; Engine.UpdateState(this); } }
    public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_Owner; internal string m_Method; internal IEnumerator m_Root;
    internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    internal object m_Wait; internal int m_WaitFrame; internal float m_WaitUntil; internal bool m_Done;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, 1 - (value == null ? 0 : 1));
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this); return null; }
        IEnumerator e;
        try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? new object[0] : new[] { value }); }
        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, this); return null; }
        return Engine.StartCoroutine(this, e, methodName);
    }
    // As Unity: a name stops only coroutines started by that name.
    public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => (object)c.m_Owner == this && c.m_Method == methodName);
    public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => (object)c.m_Owner == this && c.m_Root == routine);
    public void StopAllCoroutines() => Engine.StopCoroutines(c => (object)c.m_Owner == this);
    public void Invoke(string methodName, float time) => Engine.s_Invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
    public void CancelInvoke() => Engine.s_Invokes.RemoveAll(i => i.owner == (object)this);
    public void CancelInvoke(string methodName) => Engine.s_Invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
}
