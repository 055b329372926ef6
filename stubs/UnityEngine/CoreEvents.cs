// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with runtime and persistent listeners. Not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events;

/// <summary>
/// Keeps two lists of listeners: runtime delegates, and persistent target/method wirings that are
/// called by reflection. Invoke runs the persistent ones first and then the runtime ones, each over
/// a copy, so a listener may add or remove listeners during a call.
/// </summary>
public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

[Serializable]
public abstract class UnityEventBase
{
    internal sealed class Persistent { public Object target; public string method; public object argument; }
    internal List<Persistent> m_Persistent = new List<Persistent>();
    internal List<Delegate> m_Runtime = new List<Delegate>();

    // As the inspector stores a wiring: Invoke calls target.methodName (with the argument if given).
    public void AddPersistentListener(Object target, string methodName, object argument = null)
        => m_Persistent.Add(new Persistent { target = target, method = methodName, argument = argument });
    public int GetPersistentEventCount() => m_Persistent.Count;
    protected void AddDelegate(Delegate d) { if (d != null) m_Runtime.Add(d); }
    protected void RemoveDelegate(Delegate d) { int i = m_Runtime.LastIndexOf(d); if (i >= 0) m_Runtime.RemoveAt(i); }

    protected void InvokeAll(object[] args)
    {
        foreach (var p in m_Persistent.ToArray())
        {
            if (p.target == null) continue;
            try { Call(p, args); } catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, p.target); }
        }
        foreach (var d in m_Runtime.ToArray())
        {
            // Each listener's exception is caught and logged, so the later listeners still run; in
            // Unity an exception thrown by a listener leaves Invoke.
            try { d.DynamicInvoke(args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }

    static void Call(Persistent p, object[] args)
    {
        object[] use = p.argument != null ? new[] { p.argument } : args;
        if (TryCall(p.target, p.method, use) || (p.argument == null && args.Length > 0 && TryCall(p.target, p.method, new object[0]))) return;
        GameObject go = p.target as GameObject ?? (p.target as Component)?.gameObject;
        if (go != null && go.SendMessageCore(p.method, use.Length > 0 ? use[0] : null, use.Length > 0)) return;
        Debug.LogError("UnityEvent: method '" + p.method + "' not found on " + p.target.GetType().Name + " '" + p.target.name + "'");
    }

    // Finds an instance method (any visibility, walking base classes) whose parameters accept args, and calls it.
    internal static bool TryCall(object target, string name, object[] args)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                var ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                var conv = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++) ok = Convert(args[i], ps[i].ParameterType, out conv[i]);
                if (!ok) continue;
                m.Invoke(target, conv);
                return true;
            }
        return false;
    }

    static bool Convert(object v, Type to, out object r)
    {
        r = v;
        if (v == null) return !to.IsValueType;
        if (to.IsInstanceOfType(v)) return true;
        try
        {
            if (to.IsEnum && (v is string || v.GetType().IsPrimitive)) { r = v is string s ? Enum.Parse(to, s) : Enum.ToObject(to, v); return true; }
            if (to.IsPrimitive && v is IConvertible) { r = System.Convert.ChangeType(v, to, System.Globalization.CultureInfo.InvariantCulture); return true; }
        }
        catch (Exception) { }
        return false;
    }
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => AddDelegate(call);
    public void RemoveListener(UnityAction call) => RemoveDelegate(call);
    public void Invoke() => InvokeAll(new object[0]);
}

[Serializable]
public abstract class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => AddDelegate(call);
    public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
    public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
}
