// Stand-in for the Unity engine: Transform (position, rotation and scale in a parent/child hierarchy, with the
// local/world math) and RectTransform (the UI rectangle fields, kept plain).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.m_parent) if (t == this) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (p != null) gameObject.SetSceneRecursive(p.gameObject.m_scene);
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) GameObject.Activate(gameObject);
            else if (was && !now) GameObject.Deactivate(gameObject);
        }
        internal void SetParentRaw(Transform p)
        {
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// A root transform always gives 0 in this stub, and SetSiblingIndex on a root does
        /// nothing, while Unity uses and reorders the root's place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            var list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        // ---- local and world pose ----
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Vector3.Scale(Reciprocal(m_localScale), Quaternion.Inverse(m_localRotation) * (q - m_localPosition));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

        // ---- movement ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
        }
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position = position + (relativeTo != null ? relativeTo.TransformDirection(translation) : translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo) { ApplyRotation(Quaternion.Euler(eulers), relativeTo); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { ApplyRotation(AngleAxis(angle, axis), relativeTo); }
        void ApplyRotation(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- helpers ----
        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float m = axis.magnitude;
            if (m < 1e-12f) return Quaternion.identity;
            float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)System.Math.Sin(h) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)System.Math.Cos(h));
        }
        static Vector3 Reciprocal(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // The anchored position is the local position's x and y (anchors at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
        /// <summary>
        /// rect is built from sizeDelta and pivot alone here, ignoring the anchors and the parent's
        /// size, while in Unity sizeDelta adds to the span between the anchors, so the two agree
        /// only while anchorMin equals anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set { var max = offsetMax; sizeDelta = new Vector2(max.x - value.x, max.y - value.y); anchoredPosition = new Vector2(value.x + sizeDelta.x * pivot.x, value.y + sizeDelta.y * pivot.y); }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set { var min = offsetMin; sizeDelta = new Vector2(value.x - min.x, value.y - min.y); anchoredPosition = new Vector2(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y); }
        }
    }
}
