// Stand-in for Unity's colliders and Rigidbody (not the real engine): spheres and boxes on their transforms
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;
        public bool isTrigger;

        public Collider()
        {
            Physics.Hook();
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // the point of this collider nearest to p (p itself when inside)
        internal virtual Vector3 Nearest(Vector3 p)
        {
            return transform.position;
        }

        // distance along the ray to the surface; false when missed or when the origin is inside
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            return false;
        }

        internal bool alive
        {
            get { return this != null && enabled && gameObject.activeInHierarchy; }
        }

        internal static float MaxScale(Vector3 s)
        {
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 worldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float worldRadius
        {
            get { return radius * MaxScale(transform.lossyScale); }
        }

        public override Bounds bounds
        {
            get { float r = worldRadius; return new Bounds(worldCenter, new Vector3(2 * r, 2 * r, 2 * r)); }
        }

        internal override Vector3 Nearest(Vector3 p)
        {
            return Nearest(p, worldCenter, worldRadius);
        }

        internal static Vector3 Nearest(Vector3 p, Vector3 c, float r)
        {
            Vector3 d = p - c;
            if (d.sqrMagnitude <= r * r)
            {
                return p;
            }
            return c + d.normalized * r;
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 c = worldCenter;
            float r = worldRadius;
            Vector3 dir = ray.direction.normalized;
            Vector3 oc = ray.origin - c;
            float cc = Vector3.Dot(oc, oc) - r * r;
            if (cc <= 0)
            {
                return false;
            }
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - cc;
            if (b > 0 || disc < 0)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(disc);
            normal = (ray.origin + dir * distance - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                Matrix4x4 toWorld = transform.localToWorldMatrix;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    Vector3 w = toWorld.MultiplyPoint3x4(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override Vector3 Nearest(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            Vector3 h = size * 0.5f;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, center.x - h.x, center.x + h.x),
                Mathf.Clamp(local.y, center.y - h.y, center.y + h.y),
                Mathf.Clamp(local.z, center.z - h.z, center.z + h.z));
            if (clamped == local)
            {
                return p;
            }
            return transform.TransformPoint(clamped);
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 dir = ray.direction.normalized;
            // an affine map keeps the ray parameter, so t found in local space is the world distance
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + dir) - o;
            Vector3 h = size * 0.5f;
            Vector3 min = center - h;
            Vector3 max = center + h;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                }
                if (t2 < tFar)
                {
                    tFar = t2;
                }
                if (tNear > tFar)
                {
                    return false;
                }
            }
            // no hit behind the origin, and none from inside the box
            if (axis < 0 || tNear < 0)
            {
                return false;
            }
            distance = tNear;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1f : 1f;
            normal = transform.TransformDirection(n).normalized;
            return true;
        }
    }

    // A plain holder: forces change velocity, nothing is integrated, there is no gravity or response.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>
        /// The velocity changes here as soon as AddForce is called. In Unity the force is applied
        /// in the next physics step, so velocity read right after AddForce still shows the old
        /// value there.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity += force / mass * Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Only the other collider and its Rigidbody are filled in. Unity's Collision also carries
    /// contact points, relative velocity and impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>
        /// This gives the hit collider's own Transform. Unity gives the Transform of the collider's
        /// Rigidbody when it has one, which differs when the body sits on a parent object.
        /// </summary>
        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
