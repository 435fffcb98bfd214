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
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// x, y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
                return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            float th = TanHalf;
            return new Vector3(0.5f + 0.5f * l.x / (z * th * aspect), 0.5f + 0.5f * l.y / (z * th), l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = orthographic
                ? new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z)
                : new Vector3((v.x - 0.5f) * 2f * v.z * TanHalf * aspect, (v.y - 0.5f) * 2f * v.z * TanHalf, v.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(near, far - near);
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
            float tv = (float)Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * cam.aspect;
            var planes = new Plane[6];
            if (cam.orthographic)
            {
                float h = cam.orthographicSize, w = h * cam.aspect;
                planes[0] = new Plane(q * Vector3.right, pos - q * Vector3.right * w);
                planes[1] = new Plane(q * Vector3.left, pos + q * Vector3.right * w);
                planes[2] = new Plane(q * Vector3.up, pos - q * Vector3.up * h);
                planes[3] = new Plane(q * Vector3.down, pos + q * Vector3.up * h);
            }
            else
            {
                planes[0] = new Plane(q * new Vector3(1f, 0f, th), pos);
                planes[1] = new Plane(q * new Vector3(-1f, 0f, th), pos);
                planes[2] = new Plane(q * new Vector3(0f, 1f, tv), pos);
                planes[3] = new Plane(q * new Vector3(0f, -1f, tv), pos);
            }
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
