// Stand-in for the Unity engine: UnityEngine.Object — names, instance ids, Unity's "fake null" (a destroyed object
// compares equal to null), Instantiate (clones a GameObject hierarchy, re-pointing references inside it), deferred
// Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId;
        internal string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.m_name : m_name ?? ""; }
            set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
        }

        /// <summary>
        /// Ids are handed out on first call, counting up from 1, while Unity gives each object its
        /// id when it is created.
        /// </summary>
        public int GetInstanceID() { return instanceId != 0 ? instanceId : (instanceId = ++nextId); }
        public override int GetHashCode() { return GetInstanceID(); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_destroyed, yNull = (object)y == null || y.m_destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return o != null; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var map = new Dictionary<object, object>(RefEq.Instance);
                var copy = (Object)CreateLike(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), typeof(Object), map);
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var refs = new Dictionary<object, object>(RefEq.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, refs, pairs);
            clone.m_name = source.m_name + "(Clone)";
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, refs);

            Transform st = source.transform, ct = clone.transform;
            if (parent != null)
            {
                ct.SetParentRaw(parent);
                if (worldStays && position == null) { ct.position = st.position; ct.rotation = st.rotation; }
            }
            else { ct.localPosition = st.position; ct.localRotation = st.rotation; }
            if (position != null) { ct.position = position.Value; ct.rotation = rotation.Value; }
            clone.m_scene = parent != null ? parent.gameObject.m_scene : Host.activeScene;
            clone.SetSceneRecursive(clone.m_scene);
            if (clone.activeInHierarchy) GameObject.Activate(clone);
            return original is GameObject ? (Object)clone : (Object)refs[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> refs, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_name, false);
            go.m_tag = src.m_tag; go.m_layer = src.m_layer; go.m_activeSelf = src.m_activeSelf;
            refs[src] = go;
            foreach (var c in src.m_components)
            {
                Component n;
                if (c is Transform)
                {
                    if (c is RectTransform) go.ReplaceTransform(new RectTransform());
                    n = go.transform;
                }
                else { n = (Component)CreateLike(c.GetType()); go.AttachRaw(n); }
                refs[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.m_children.ToArray())
                CloneTree(child.gameObject, refs, pairs).transform.SetParentRaw(go.transform);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> refs)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
                CopyFields(src, dst, src.GetType(), typeof(Transform), refs);
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
            CopyFields(src, dst, src.GetType(), typeof(MonoBehaviour), refs);
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> refs)
        {
            for (Type t = type; t != null && t != stop && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without [SerializeField] are copied too, while Unity's
                    // Instantiate leaves them at the new instance's own values because it copies
                    // only serialized fields.
                    if (f.IsNotSerialized) continue;
                    object v = CopyValue(f.GetValue(src), refs);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        // Values Unity would not serialize (delegates, dictionaries, other plain objects) keep the fresh instance's value.
        static readonly object Skip = new object();

        static object CopyValue(object v, Dictionary<object, object> refs)
        {
            if (v == null) return null;
            if (v is Object o) return refs.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsValueType)
            {
                if (t.IsSerializable && !IsFramework(t) && t.Assembly != typeof(Object).Assembly)
                    CopyFields(v, v, t, typeof(object), refs);  // v is a fresh box: re-point its fields in place
                return v;
            }
            if (refs.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                refs[v] = na;
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), refs); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                refs[v] = nl;
                foreach (var e in (IList)v) { var c = CopyValue(e, refs); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if (t.IsSerializable && !(v is Delegate) && !IsFramework(t))
            {
                object n = CreateLike(t);
                refs[v] = n;
                CopyFields(v, n, t, typeof(object), refs);
                return n;
            }
            return Skip;
        }

        // What Unity's serializer gives a component loaded from a scene: its serialized fields (public, or marked
        // [SerializeField]) that are still null hold "" (strings), empty arrays and lists, and new [Serializable]
        // class instances such as UnityEvents.
        internal static void InitSerializedFields(object obj, Type type, int depth)
        {
            if (depth > 7) return;
            for (Type t = type; t != null && t != typeof(object) && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(obj, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializable(ft.GetElementType())) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(ft.GetGenericArguments()[0])) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (IsPlainSerializable(ft))
                    {
                        object v = CreateLike(ft);
                        InitSerializedFields(v, ft, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
        }

        static bool IsSerializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.IsSerializable) || IsPlainSerializable(t);
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !IsFramework(t) && !t.IsArray
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static bool IsFramework(Type t)
        {
            return t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System");
        }

        internal static object CreateLike(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return FormatterServices.GetUninitializedObject(t);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Host.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored here, while Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform tr) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead: " + tr.name);
            else if (obj is Component c) c.DestroyComponent();
            else obj.m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            go.SetSceneRecursive(Host.ddolScene);
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type) { return FindAll(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindAll(typeof(T)).FirstOrDefault(); }
        // The array is of the type asked for, as Unity makes it (callers cast it: "as AudioSource[]").
        public static Object[] FindObjectsOfType(Type type) { Object[] found = FindAll(type).ToArray(); var typed = (Object[])Array.CreateInstance(type, found.Length); found.CopyTo(typed, 0); return typed; }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T)).Cast<T>().ToArray(); }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Host.gameObjects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }

    sealed class RefEq : IEqualityComparer<object>
    {
        public static readonly RefEq Instance = new RefEq();
        public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
        public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
    }
}
