// Stand-in for the Unity engine: GameObject — components, activation (Awake/OnEnable/OnDisable as Unity calls them),
// tags, layers, Find/FindWithTag and SendMessage/BroadcastMessage/SendMessageUpwards by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;   // a registered prefab: outside every scene, never active in the hierarchy
        internal string m_tag = "Untagged";
        internal int m_layer;
        internal Scene m_scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        // A new object with only its Transform, in the active scene.
        internal GameObject(string name, bool _)
        {
            m_name = name;
            m_transform = new Transform();
            AttachRaw(m_transform);
            m_scene = Host.activeScene;
            Host.gameObjects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return m_scene; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && !m_isAsset && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Any string is stored as the tag and any int as the layer here; Unity throws when the tag
        /// is not defined in the Tag Manager and accepts only layers 0 to 31.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public int layer { get { return m_layer; } set { m_layer = value; } }
        public bool CompareTag(string tag) { return m_tag == tag; }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            if (type == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_transform;
            }
            var c = (Component)CreateLike(type);
            if (c is MonoBehaviour) InitSerializedFields(c, type, 0);
            AttachRaw(c);
            if (c is MonoBehaviour mb && activeInHierarchy) { mb.DoAwake(); if (mb.m_enabled) mb.DoEnable(); }
            return c;
        }

        internal void AttachRaw(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = m_transform;
            t.m_gameObject = this;
            t.m_localPosition = old.m_localPosition; t.m_localRotation = old.m_localRotation; t.m_localScale = old.m_localScale;
            t.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
            foreach (var ch in old.m_children) { ch.m_parent = t; t.m_children.Add(ch); }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = t;
            m_transform = t;
            old.m_destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return InChildren(type, includeInactive).ToArray(); }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type) { return InParents(type, false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return InParents(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) { return InParents(type, includeInactive).ToArray(); }

        internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in m_components.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var ch in m_transform.m_children.ToArray())
                foreach (var c in ch.gameObject.InChildren(type, includeInactive)) yield return c;
        }

        IEnumerable<Component> InParents(Type type, bool includeInactive)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.m_components.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- activation ----
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate(this);
            else if (was && !now) Deactivate(this);
        }

        // Awake (first time) and OnEnable on every behaviour of an object that just became active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && go.activeInHierarchy)
                {
                    mb.DoAwake();
                    if (mb.m_enabled && !mb.m_onEnableCalled && go.activeInHierarchy) mb.DoEnable();
                }
            foreach (var ch in go.m_transform.m_children.ToArray())
                if (ch.gameObject.m_activeSelf) Activate(ch.gameObject);
        }

        // OnDisable on the enabled behaviours of an object that just became inactive; its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_onEnableCalled) mb.DoDisable();
                    Host.StopCoroutines(mb, null);
                }
            foreach (var ch in go.m_transform.m_children.ToArray())
                if (ch.gameObject.m_activeSelf) Deactivate(ch.gameObject);
        }

        internal void MakeAsset()
        {
            if (activeInHierarchy) Deactivate(this);
            m_isAsset = true;
            m_transform.SetParentRaw(null);
            Host.gameObjects.Remove(this);
        }

        internal void SetSceneRecursive(Scene s)
        {
            m_scene = s;
            foreach (var ch in m_transform.m_children) ch.gameObject.SetSceneRecursive(s);
        }

        internal void DestroyTree()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) Deactivate(this);
            DestroyMarked();
            m_transform.m_parent?.m_children.Remove(m_transform);
            m_transform.m_parent = null;
        }

        void DestroyMarked()
        {
            foreach (var ch in m_transform.m_children.ToArray()) ch.gameObject.DestroyMarked();
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb) mb.DoDestroy();
            foreach (var c in m_components) c.m_destroyed = true;
            m_destroyed = true;
            Host.gameObjects.Remove(this);
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in Host.gameObjects.ToArray())
                {
                    if (!go.activeInHierarchy || go.m_name != parts[0] || (rootOnly && go.m_transform.m_parent != null)) continue;
                    var t = parts.Length > 1 ? go.m_transform.Find(parts[1]) : go.m_transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Host.gameObjects.FirstOrDefault(go => go.m_name == name && go.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null here (and an empty array from
        /// FindGameObjectsWithTag), unlike Unity, which throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.gameObjects.FirstOrDefault(go => go.m_tag == tag && go.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.gameObjects.Where(go => go.m_tag == tag && go.activeInHierarchy).ToArray(); }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Deliver(new[] { this }, methodName, value, options);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            var list = new List<GameObject>();
            Collect(this, list);
            Deliver(list, methodName, parameter, options);
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var list = new List<GameObject>();
            for (Transform t = m_transform; t != null; t = t.m_parent) list.Add(t.gameObject);
            Deliver(list, methodName, value, options);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var ch in go.m_transform.m_children) Collect(ch.gameObject, list);
        }

        static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_destroyed && Messages.Send(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
