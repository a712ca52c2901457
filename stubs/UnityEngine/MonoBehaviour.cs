// Stand-in for the Unity engine: MonoBehaviour — the engine messages (Awake, OnEnable, Start, OnDisable, OnDestroy...)
// found by name through reflection like Unity does, coroutines and Invoke/InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_onEnableCalled, m_started;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Host.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Host.StopCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) Host.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.methodName == methodName); }

        // ---- invoke (scaled time) ----
        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Host.invokes.Any(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Host.invokes.Any(i => i.owner == this && i.method == methodName); }

        // ---- lifecycle, driven by GameObject and Host ----
        internal void DoAwake()
        {
            if (m_awoken) return;
            m_awoken = true;
            Messages.Call(this, "Awake");
        }

        internal void DoEnable()
        {
            if (m_onEnableCalled) return;
            m_onEnableCalled = true;
            if (!m_started && !Host.pendingStarts.Contains(this)) Host.pendingStarts.Add(this);
            Messages.Call(this, "OnEnable");
        }

        internal void DoDisable()
        {
            m_onEnableCalled = false;
            Messages.Call(this, "OnDisable");
        }

        internal void DoStart()
        {
            if (m_started) return;
            m_started = true;
            if (Messages.Call(this, "Start") is IEnumerator routine) StartCoroutine(routine);
        }

        internal void DoDestroy()
        {
            if (m_destroyed) return;
            if (m_onEnableCalled) DoDisable();
            if (m_awoken) Messages.Call(this, "OnDestroy");
            Host.StopCoroutines(this, null);
            CancelInvoke();
            m_destroyed = true;
            Host.behaviours.Remove(this);
        }

        internal override void DestroyComponent()
        {
            DoDestroy();
            base.DestroyComponent();
        }
    }

    // Finds message methods by name (public or private, declared in the class or a base class) and calls them,
    // logging exceptions as Unity does instead of letting them escape the frame.
    static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] All(Type type, string name)
        {
            if (!cache.TryGetValue(type, out var byName)) cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (byName.TryGetValue(name, out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(x, m)))
                        list.Add(m);
            return byName[name] = list.ToArray();
        }

        static bool SameParams(MethodInfo a, MethodInfo b)
        {
            return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
        }

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var all = All(type, name);
            return all.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? all.FirstOrDefault();
        }

        internal static bool Has(MonoBehaviour target, string name) { return All(target.GetType(), name).Length > 0; }

        internal static object Call(MonoBehaviour target, string name) { return Invoke(target, Find(target.GetType(), name, 0), null, false); }

        internal static object Call(MonoBehaviour target, string name, object arg) { return Invoke(target, Find(target.GetType(), name, 1), arg, true); }

        // SendMessage: a one-parameter method takes the value; a method without parameters is called without it.
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            var all = All(target.GetType(), name);
            if (all.Length == 0) return false;
            var m = all.FirstOrDefault(x => x.GetParameters().Length == 1 && Accepts(x.GetParameters()[0].ParameterType, value))
                    ?? all.FirstOrDefault(x => x.GetParameters().Length == 0) ?? all[0];
            Invoke(target, m, value, true);
            return true;
        }

        static bool Accepts(Type t, object value) { return value == null ? !t.IsValueType : t.IsInstanceOfType(value); }

        static object Invoke(MonoBehaviour target, MethodInfo m, object arg, bool hasArg)
        {
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object a = hasArg ? arg : null;
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                else if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible) a = Convert.ChangeType(a, pt);
                args = new[] { a };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) when (e is ArgumentException || e is InvalidCastException) { Debug.LogException(e); }
            return null;
        }
    }
}
