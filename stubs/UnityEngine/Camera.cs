// Stand-in for UnityEngine.Camera and GeometryUtility (Unity engine): perspective projection and frustum planes, nothing drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get; set; } = 16f / 9f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        internal float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// x, y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float th = TanHalf;
            return new Vector3(0.5f + 0.5f * l.x / (l.z * th * aspect), 0.5f + 0.5f * l.y / (l.z * th), l.z);
        }
    }

    public static class GeometryUtility
    {
        /// Planes face inward: 0 left, 1 right, 2 bottom, 3 top, 4 near, 5 far.
        public static Plane[] CalculateFrustumPlanes(Camera cam)
        {
            Transform t = cam.transform;
            Quaternion q = t.rotation;
            Vector3 pos = t.position, f = q * Vector3.forward;
            float tv = cam.TanHalf, th = tv * cam.aspect;
            var planes = new Plane[6];
            planes[0] = new Plane(q * new Vector3(1f, 0f, th), pos);
            planes[1] = new Plane(q * new Vector3(-1f, 0f, th), pos);
            planes[2] = new Plane(q * new Vector3(0f, 1f, tv), pos);
            planes[3] = new Plane(q * new Vector3(0f, -1f, tv), pos);
            planes[4] = new Plane(f, pos + f * cam.nearClipPlane);
            planes[5] = new Plane(-f, pos + f * cam.farClipPlane);
            return planes;
        }

        /// True if the box is on the inner side of, or cut by, every plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal, e = bounds.extents;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (p.GetDistanceToPoint(bounds.center) + r < 0f) return false;
            }
            return true;
        }
    }
}
