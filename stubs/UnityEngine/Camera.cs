// Stand-in for Unity's Camera and GeometryUtility: Camera.main, screen/viewport/world conversions for orthographic and
// perspective cameras from the camera's transform (it looks along its +Z), and the six frustum planes with the AABB test.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;       // vertical, degrees
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public float aspect
        {
            get { return (float)Host.ScreenWidth / Host.ScreenHeight; }
        }

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = o as Camera;
                    if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
                        return cam;
                }
                return null;
            }
        }

        // Half the view's height and width at a depth along the camera's forward axis.
        void HalfSize(float depth, out float halfWidth, out float halfHeight)
        {
            halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfWidth = halfHeight * aspect;
        }

        Vector3 Right { get { return transform.rotation * Vector3.right; } }
        Vector3 Up { get { return transform.rotation * Vector3.up; } }
        Vector3 Forward { get { return transform.rotation * Vector3.forward; } }

        static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        // z of the viewport point is the depth along the camera's forward axis.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hw, hh;
            HalfSize(position.z, out hw, out hh);
            return transform.position + Forward * position.z + Right * ((position.x * 2f - 1f) * hw) + Up * ((position.y * 2f - 1f) * hh);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float depth = Dot(d, Forward);
            float hw, hh;
            HalfSize(depth, out hw, out hh);
            return new Vector3(Dot(d, Right) / hw * 0.5f + 0.5f, Dot(d, Up) / hh * 0.5f + 0.5f, depth);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Host.ScreenWidth, position.y / Host.ScreenHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Host.ScreenWidth, v.y * Host.ScreenHeight, v.z);
        }
    }

    public sealed class GeometryUtility
    {
        // Left, right, bottom, top, near, far; each normal points into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, n)), nbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, n));
            Vector3 ntl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, n)), ntr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, n));
            Vector3 fbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, f)), fbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, f));
            Vector3 ftl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, f));
            Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (n + f) * 0.5f));
            return new[]
            {
                Inward(nbl, ntl, fbl, inside),
                Inward(nbr, ntr, fbr, inside),
                Inward(nbl, nbr, fbl, inside),
                Inward(ntl, ntr, ftl, inside),
                Inward(nbl, nbr, ntl, inside),
                Inward(fbl, fbr, ftl, inside)
            };
        }

        // The plane through a, b, c facing the inside point.
        static Plane Inward(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
            Vector3 toInside = inside - a;
            if (normal.x * toInside.x + normal.y * toInside.y + normal.z * toInside.z < 0f) normal = normal * -1f;
            return new Plane(normal, a);
        }

        // False when the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 min = bounds.min, max = bounds.max;
            foreach (Plane plane in planes)
            {
                Vector3 nrm = plane.normal;
                Vector3 far = new Vector3(nrm.x >= 0f ? max.x : min.x, nrm.y >= 0f ? max.y : min.y, nrm.z >= 0f ? max.z : min.z);
                if (plane.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }
}
