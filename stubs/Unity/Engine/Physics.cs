// Stand-in for Unity's physics and cameras: rays against the world boxes of colliders, trigger enters by overlapping boxes; a simple camera projection.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // Every enabled collider of an active scene object in the mask hit by the ray, nearest first.
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask, float radius)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in GameObject.s_Scene)
            {
                if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_Components)
                {
                    if (!(c is Collider col) || !col.enabled) continue;
                    // Each collider is tested as its world axis-aligned box rather than its real
                    // shape as in Unity, so a sphere, capsule, mesh or rotated box is hit anywhere
                    // inside that box.
                    Bounds b = col.bounds;
                    b.extents += new Vector3(radius, radius, radius);
                    if (b.IntersectRay(ray, out float d) && d <= maxDistance)
                        hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
        static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.Count > 0 ? hits[0] : default(RaycastHit); return hits.Count > 0; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First(Cast(ray, maxDistance, layerMask, 0f), out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }

        // The capsule sweep is taken as a ray from its middle against boxes grown by the radius.
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(Cast(new Ray((point1 + point2) * 0.5f, direction), maxDistance, layerMask, radius), out hitInfo);
        }

        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        // Each frame: a trigger whose world box starts to overlap another collider's (one of the two with a
        // rigidbody) sends OnTriggerEnter to the scripts of both objects.
        internal static void SimulateTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in GameObject.s_Scene)
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components) if (c is Collider col && col.enabled) all.Add(col);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all)
            {
                if (!a.isTrigger) continue;
                foreach (Collider b in all)
                {
                    if (a == b || b.isTrigger && now.Contains((b, a)) || a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (s_Contacts.Contains((a, b)) || s_Contacts.Contains((b, a))) continue;
                    TriggerEnter(a, b);
                    TriggerEnter(b, a);
                }
            }
            // Only entering contacts are reported here; unlike Unity, no OnTriggerStay is sent
            // while an overlap lasts and no OnTriggerExit when it ends.
            s_Contacts = now;
        }

        static void TriggerEnter(Collider self, Collider other)
        {
            foreach (Component c in self.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour b && b.Live && b.isActiveAndEnabled) b.Send("OnTriggerEnter", other);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        /// <summary>World axis-aligned box around the collider's local box.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBounds;
                Vector3 c = transform.TransformPoint(l.center), e = Vector3.Scale(l.extents, transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                e = new Vector3(Mathf.Abs(ax.x * e.x) + Mathf.Abs(ay.x * e.y) + Mathf.Abs(az.x * e.z),
                    Mathf.Abs(ax.y * e.x) + Mathf.Abs(ay.y * e.y) + Mathf.Abs(az.y * e.z),
                    Mathf.Abs(ax.z * e.x) + Mathf.Abs(ay.z * e.y) + Mathf.Abs(az.z * e.z));
                return new Bounds(c, e * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        protected override Bounds LocalBounds
        {
            get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return new Bounds(center, s); }
        }
    }
    public class MeshCollider : Collider
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh ?? GetComponent<MeshFilter>()?.sharedMesh; } set { m_Mesh = value; } }
        protected override Bounds LocalBounds { get { Mesh m = sharedMesh; return m != null && m.vertexCount > 0 ? m.bounds : new Bounds(Vector3.zero, Vector3.one); } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }
        /// <summary>Viewport rect, 0..1 of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        /// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.s_Scene)
                    if (!go.m_Destroyed && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        // Camera space: x right, y up, z forward, from the viewport point (0..1) at distance z.
        Vector3 ViewToCamera(Vector3 v)
        {
            float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
            if (orthographic) return new Vector3(x * orthographicSize * aspect, y * orthographicSize, v.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(x * t * aspect * v.z, y * t * v.z, v.z);
        }
        Vector3 ScreenToView(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        Vector3 ViewToScreen(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }

        public Vector3 ViewportToWorldPoint(Vector3 position) { return transform.position + transform.rotation * ViewToCamera(position); }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic) return new Vector3(c.x / (orthographicSize * aspect) * 0.5f + 0.5f, c.y / orthographicSize * 0.5f + 0.5f, c.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Abs(c.z) < 1E-6f ? 1E-6f : c.z;
            return new Vector3(c.x / (z * t * aspect) * 0.5f + 0.5f, c.y / (z * t) * 0.5f + 0.5f, c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewToScreen(WorldToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToView(position)); }
    }
}
