// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle, cloning and level loading, driven by EngineHost. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

// Stand-in only, not a Unity type: what the host (the start program, tests) drives the engine with.
public static class EngineHost
{
    public static float TimeStep = 0.05f;
    public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
    internal const int ScreenWidth = 720, ScreenHeight = 1280, SystemMemorySize = 2048;
    public static bool InternetReachable = true;
    public static bool QuitRequested;
    public static bool HasQuit { get; private set; }
    public static event Action<string> Logged;
    internal static string s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

    // Fresh world: destroys all objects (no callbacks), forgets levels, coroutines, invokes; time 0; PlayerPrefs from the folder.
    public static void Reset(string persistentDataPath)
    {
        foreach (var go in Engine.s_Objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
        Engine.s_Objects.Clear(); Engine.s_Coroutines.Clear(); Engine.s_Invokes.Clear(); Engine.s_PendingDestroy.Clear();
        Engine.s_Loads.Clear(); Engine.s_Levels.Clear();
        Time.Reset(); Input.Reset(); Screen.orientation = ScreenOrientation.Portrait; Random.Reset();
        QuitRequested = false; HasQuit = false;
        s_DataPath = Path.GetFullPath(persistentDataPath);
        Directory.CreateDirectory(s_DataPath);
        PlayerPrefs.Load();
    }
    public static void RegisterLevel(string name, Action build) => Engine.s_Levels[name] = build;
    public static void LoadLevel(string name) => Engine.DoLoad(name);
    public static void Step() => Engine.Step();
    public static void Pause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);
    public static void Quit()
    {
        Engine.Broadcast("OnApplicationQuit");
        foreach (var go in Engine.Roots().ToArray()) Engine.DestroyNow(go.gameObject);
        HasQuit = true;
    }
    public static void PressBack() => Input.s_BackPending = true;
    public static IEnumerable<GameObject> AllGameObjects() => Engine.s_Objects.Where(g => !g.m_Destroyed).ToArray();
    internal static void RaiseLogged(string line) => Logged?.Invoke(line);
    // For the service stand-ins: appends a timestamped line to persistentDataPath/fileName (their record of what was sent).
    internal static void AppendRecord(string fileName, string line)
    {
        if (string.IsNullOrEmpty(s_DataPath)) return;
        Directory.CreateDirectory(s_DataPath);
        File.AppendAllText(Path.Combine(s_DataPath, fileName), DateTime.UtcNow.ToString("o") + "\t" + line + Environment.NewLine);
    }
}

internal static class Engine
{
    internal static List<GameObject> s_Objects = new List<GameObject>();
    internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
    internal static List<Invocation> s_Invokes = new List<Invocation>();
    internal static List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
    internal static List<(AsyncOperation op, string level, int frames)> s_Loads = new List<(AsyncOperation, string, int)>();
    internal static Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
    internal static GameObject s_NewOwner;
    static int s_Suspend, s_DimDepth;
    static bool s_InStep, s_InEndOfFrame;
    internal class Invocation { public MonoBehaviour owner; public string method; public float time; }

    internal static List<Transform> Roots() => s_Objects.Where(g => !g.m_Destroyed && g.transform.m_Parent == null).Select(g => g.transform).ToList();
    // Root order is the order in s_Objects.
    internal static void MoveToEnd(GameObject go) { s_Objects.Remove(go); s_Objects.Add(go); }

    // ---- components and lifecycle ----
    internal static Component CreateComponent(GameObject go, Type t)
    {
        var prev = s_NewOwner; s_NewOwner = go;
        try { var c = (Component)Activator.CreateInstance(t, true); c.m_GameObject = go; go.m_Components.Add(c); return c; }
        finally { s_NewOwner = prev; }
    }
    internal static void MakeRect(GameObject go)
    {
        var old = go.transform;
        if (old is RectTransform) return;
        go.m_Components.Remove(old);
        var rt = (RectTransform)CreateComponent(go, typeof(RectTransform));
        go.m_Components.Remove(rt); go.m_Components.Insert(0, rt);
        rt.m_Parent = old.m_Parent; rt.m_Children = old.m_Children; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
        if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
        foreach (var c in rt.m_Children) c.m_Parent = rt;
        rt.localPosition = old.m_LocalPosition;
        old.m_Destroyed = true;
    }

    static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
    // First method of that name and parameter count on the runtime type or its bases, any visibility.
    internal static MethodInfo FindMethod(Type type, string name, int args)
    {
        if (s_Methods.TryGetValue((type, name, args), out var m)) return m;
        for (var t = type; t != null && m == null; t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                 .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
        return s_Methods[(type, name, args)] = m;
    }
    internal static void Call(Behaviour b, string name, params object[] args)
    {
        var m = FindMethod(b.GetType(), name, args.Length);
        if (m == null) return;
        try { if (m.Invoke(b, args) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, b); }
    }

    // Brings a behaviour's callbacks in line with its state: Awake once when first active, OnEnable/OnDisable on change.
    internal static void UpdateState(Behaviour b)
    {
        if (s_Suspend > 0 || b.m_Destroyed || b.m_Dying || b.gameObject == null) return;
        var go = b.gameObject;
        if (!b.m_Awoken && go.activeInHierarchy) { b.m_Awoken = true; Call(b, "Awake"); }
        bool on = b.m_Awoken && b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy;
        if (on && !b.m_On) { b.m_On = true; Call(b, "OnEnable"); }
        else if (!on && b.m_On) { b.m_On = false; Call(b, "OnDisable"); }
        if (!go.activeInHierarchy) StopCoroutines(c => (object)c.m_Owner == b);   // as Unity: deactivation stops them, enabled=false does not
    }
    internal static void Propagate(GameObject go)
    {
        if (s_Suspend > 0 || go.m_Destroyed) return;
        foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) UpdateState(b);
        foreach (var ch in go.transform.m_Children.ToArray()) Propagate(ch.gameObject);
    }
    internal static void DimensionsChanged(RectTransform rt)
    {
        if (s_Suspend > 0 || s_DimDepth > 8 || !rt.gameObject.activeInHierarchy) return;
        s_DimDepth++;
        try
        {
            foreach (var c in rt.gameObject.m_Components.ToArray()) if (c is Behaviour b && b.m_On) Call(b, "OnRectTransformDimensionsChange");
            foreach (var ch in rt.m_Children.ToArray()) if (ch is RectTransform r) DimensionsChanged(r);
        }
        finally { s_DimDepth--; }
    }
    static Behaviour[] Live(Func<Behaviour, bool> pred) =>
        s_Objects.ToArray().Where(g => !g.m_Destroyed && g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray()).OfType<Behaviour>().Where(pred).ToArray();
    // To every awoken behaviour of active objects (OnApplicationPause/Quit).
    internal static void Broadcast(string method, params object[] args)
    {
        foreach (var b in Live(b => b.m_Awoken && !b.m_Destroyed)) if (!b.m_Destroyed) Call(b, method, args);
    }

    // ---- destruction ----
    internal static void DestroyNow(Object o)
    {
        if ((object)o == null || o.m_Destroyed) return;
        if (o is GameObject go)
        {
            var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            foreach (var g in all) foreach (var b in g.m_Components.OfType<Behaviour>().ToArray()) { b.m_Dying = true; if (b.m_On) { b.m_On = false; Call(b, "OnDisable"); } }
            foreach (var g in all) foreach (var b in g.m_Components.OfType<Behaviour>().ToArray()) Dying(b);
            var p = go.transform.m_Parent;
            if (p != null) p.m_Children.Remove(go.transform);
            foreach (var g in all) { g.m_Destroyed = true; foreach (var c in g.m_Components) Kill(c); s_Objects.Remove(g); }
        }
        else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
        else if (o is Component c)
        {
            if (c is Behaviour b)
            {
                b.m_Dying = true;
                if (b.m_On) { b.m_On = false; Call(b, "OnDisable"); }
                Dying(b);
            }
            c.gameObject?.m_Components.Remove(c);
            Kill(c);
        }
        else o.m_Destroyed = true;
    }
    // OnDestroy once (only if it was ever awake); the object still counts as alive inside the callback, as in Unity.
    static void Dying(Behaviour b) { if (b.m_Awoken && !b.m_Destroyed) { b.m_Awoken = false; Call(b, "OnDestroy"); } }
    static void Kill(Component c)
    {
        c.m_Destroyed = true;
        if (c is MonoBehaviour mb) { StopCoroutines(x => (object)x.m_Owner == mb); s_Invokes.RemoveAll(i => (object)i.owner == mb); }
    }

    // ---- Instantiate ----
    internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
    {
        if (!original) { Debug.LogError("Instantiate: the object to instantiate is null"); return null; }
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null)
        {
            var copy = (Object)original.ShallowClone();
            copy.m_Id = new Object().m_Id; copy.name = original.name + "(Clone)";
            return copy;
        }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject root;
        s_Suspend++;
        try
        {
            root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            if (place) { root.transform.position = pos; root.transform.rotation = rot; }
        }
        finally { s_Suspend--; }
        if (s_Suspend == 0) Propagate(root);
        return map[original];
    }
    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, false) { tag = src.tag, m_Active = src.m_Active };
        map[src] = go;
        var st = src.transform;
        var t = (Transform)CreateComponent(go, st.GetType());
        map[st] = t;
        t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
        if (st is RectTransform sr && t is RectTransform r)
        { r.m_AnchorMin = sr.m_AnchorMin; r.m_AnchorMax = sr.m_AnchorMax; r.m_Pivot = sr.m_Pivot; r.m_Anchored = sr.m_Anchored; r.m_SizeDelta = sr.m_SizeDelta; r.m_Z = sr.m_Z; }
        else t.m_LocalPosition = st.m_LocalPosition;
        if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
        foreach (var c in src.m_Components.Skip(1).ToArray())
        {
            var n = CreateComponent(go, c.GetType());
            if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
            map[c] = n;
        }
        foreach (var ch in st.m_Children.ToArray()) CloneTree(ch.gameObject, t, map);
        return go;
    }

    static readonly Assembly s_StubAsm = typeof(Engine).Assembly;
    static readonly object Skip = new object();
    static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
    // Stub types: every instance field but delegates. Script types: what Unity serializes (public or [SerializeField], not [NonSerialized]).
    static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
    {
        for (var t = from.GetType(); t != null && !IsCore(t) && t != typeof(object); t = t.BaseType)
        {
            bool stub = t.Assembly == s_StubAsm;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (!stub && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                var v = CopyValue(f.GetValue(from), map, depth);
                if (v != Skip) f.SetValue(to, v);
            }
        }
    }
    static bool Serializable(Type t)
    {
        // Every value type passes this check here, unlike Unity, which serializes only built-in
        // value types, enums and structs marked [Serializable].
        if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
        // A nested array such as int[][] passes here because its element type is itself a
        // one-dimensional array, unlike Unity, which does not serialize jagged arrays.
        if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
        // A nested list such as List<List<int>> passes here through this recursive check, unlike
        // Unity, which does not serialize nested lists.
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
        return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
    }
    static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v == null) return null;
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        var t = v.GetType();
        if (t.IsValueType || v is string) return v;
        if (v is UnityEventBase e)
        {
            var n = (UnityEventBase)Activator.CreateInstance(t, true);
            n.m_Persistent = e.m_Persistent.Select(p => new UnityEventBase.Persistent
            { target = (Object)CopyValue(p.target, map, depth), method = p.method, argument = p.argument is Object ? CopyValue(p.argument, map, depth) : p.argument }).ToList();
            return n;
        }
        if (depth > 7) return Skip;
        if (v is Array a && t.GetArrayRank() == 1)
        {
            var r = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), map, depth + 1); r.SetValue(x == Skip ? a.GetValue(i) : x, i); }
            return r;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var src = (IList)v; var r = (IList)Activator.CreateInstance(t, src.Count);
            foreach (var item in src) { var x = CopyValue(item, map, depth + 1); r.Add(x == Skip ? item : x); }
            return r;
        }
        if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != s_StubAsm && !t.IsAbstract)
        {
            var r = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) r = ctor.Invoke(null);
            CopyFields(v, r, map, depth + 1);
            return r;
        }
        return t.Assembly == s_StubAsm ? v : Skip;
    }

    // ---- coroutines ----
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
    {
        if (routine == null) { Debug.LogError("StartCoroutine: routine is null", owner); return null; }
        if (!owner || !owner.gameObject.activeInHierarchy)
        { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!", owner); return null; }
        var co = new Coroutine { m_Owner = owner, m_Method = method, m_Root = routine };
        co.m_Stack.Push(routine);
        s_Coroutines.Add(co);
        Advance(co);
        return co;
    }
    internal static void StopCoroutines(Predicate<Coroutine> which)
    {
        foreach (var c in s_Coroutines.Where(c => which(c)).ToArray()) { c.m_Done = true; s_Coroutines.Remove(c); }
    }
    static void Advance(Coroutine co)
    {
        while (!co.m_Done)
        {
            if (co.m_Stack.Count == 0)
            {
                StopCoroutines(c => c == co);   // finished: whoever waits on it goes on now (as Unity)
                foreach (var x in s_Coroutines.Where(c => c.m_Wait == co && Time.frameCount > c.m_WaitFrame).ToArray()) if (!x.m_Done) Advance(x);
                return;
            }
            var top = co.m_Stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, co.m_Owner); StopCoroutines(c => c == co); return; }
            if (co.m_Done) return;
            if (!moved) { co.m_Stack.Pop(); continue; }
            var cur = top.Current;
            if (cur is IEnumerator ie && !(cur is CustomYieldInstruction)) { co.m_Stack.Push(ie); continue; }
            co.m_Wait = cur;
            co.m_WaitFrame = cur is WaitForEndOfFrame && s_InStep && !s_InEndOfFrame ? Time.frameCount : cur is WaitForEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            if (cur is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
            return;
        }
    }
    static bool Ready(Coroutine co, bool endOfFrame)
    {
        var w = co.m_Wait;
        if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.m_WaitFrame;
        if (endOfFrame || Time.frameCount <= co.m_WaitFrame) return false;
        try
        {
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= co.m_WaitUntil;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.m_Done;
                default: return true;
            }
        }
        catch (Exception e) { Debug.LogException(e, co.m_Owner); return true; }
    }
    static void RunCoroutines(bool endOfFrame)
    {
        s_InEndOfFrame = endOfFrame;
        foreach (var co in s_Coroutines.ToArray()) if (!co.m_Done && Ready(co, endOfFrame)) Advance(co);
        s_InEndOfFrame = false;
    }

    // ---- levels ----
    internal static AsyncOperation LoadAsync(string name)
    {
        if (!s_Levels.ContainsKey(name)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return null; }
        var op = new AsyncOperation();
        s_Loads.Add((op, name, 0));
        return op;
    }
    internal static void DoLoad(string name)
    {
        if (!s_Levels.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
        foreach (var t in Roots()) if (!t.gameObject.m_DontDestroy) DestroyNow(t.gameObject);
        try { build(); } catch (Exception e) { Debug.LogException(e); }
    }
    // Progress rises over two frames; the third does the load.
    static void ProgressLoads()
    {
        foreach (var l in s_Loads.ToArray())
        {
            s_Loads.Remove(l);
            int f = l.frames + 1;
            if (f < 3) { l.op.m_Progress = 0.45f * f; s_Loads.Add((l.op, l.level, f)); continue; }
            DoLoad(l.level);
            l.op.m_Progress = 1; l.op.m_Done = true;
        }
    }

    // ---- the frame ----
    internal static void Step()
    {
        Time.BeginFrame(EngineHost.TimeStep);
        Input.BeginFrame();
        s_InStep = true;
        try
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var fresh = Live(b => b.m_On && !b.m_Started);
                if (fresh.Length == 0) break;
                foreach (var b in fresh) if (b.m_On && !b.m_Started) { b.m_Started = true; Call(b, "Start"); }
            }
            // FixedUpdate runs exactly once per Step here, whatever TimeStep is, unlike Unity,
            // which runs it zero or more times per frame according to the fixed time step.
            foreach (var b in Live(b => b.m_On && b.m_Started)) if (b.m_On) Call(b, "FixedUpdate");
            foreach (var b in Live(b => b.m_On && b.m_Started)) if (b.m_On) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in Live(b => b.m_On && b.m_Started)) if (b.m_On) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in s_PendingDestroy.Where(d => d.time <= Time.time).ToArray()) { s_PendingDestroy.Remove(d); DestroyNow(d.obj); }
            ProgressLoads();
        }
        finally { s_InStep = false; Time.EndFrame(); Input.EndFrame(); }
    }
    static void RunInvokes()
    {
        foreach (var i in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
        {
            if (!s_Invokes.Contains(i)) continue;
            s_Invokes.Remove(i);
            if (!i.owner) continue;
            var m = FindMethod(i.owner.GetType(), i.method, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); continue; }
            try { m.Invoke(i.owner, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, i.owner); }
        }
    }
}
