// Stand-in for the Unity engine: GeometryUtility and Plane (a perspective camera's frustum).
using System;

namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }
    }

    public static class GeometryUtility
    {
        // Order as Unity's: left, right, bottom, top, near, far; normals point inside.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // The frustum is always built from fieldOfView and aspect, so an orthographic camera
            // is treated as a perspective one; Unity derives the planes from the camera's
            // projection matrix.
            Transform t = camera.transform;
            Vector3 pos = t.position, f = t.forward, u = t.up, r = t.right;
            float tanV = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float tanH = tanV * camera.aspect;
            return new[]
            {
                new Plane(r + f * tanH, pos),
                new Plane(-r + f * tanH, pos),
                new Plane(u + f * tanV, pos),
                new Plane(-u + f * tanV, pos),
                new Plane(f, pos + f * camera.nearClipPlane),
                new Plane(-f, pos + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.size * 0.5f;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (Vector3.Dot(n, c) + p.distance + reach < 0f) return false;
            }
            return true;
        }
    }
}
