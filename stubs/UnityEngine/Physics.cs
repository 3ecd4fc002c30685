// Stand-in for Unity's Physics (not the real engine): overlap tests, raycasts and trigger/collision messages, no dynamics
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int AllLayers = ~0;
        // Unity's default contact offset: bodies this close count as touching for collision messages
        private const float contactOffset = 0.01f;

        private struct Pair : IEquatable<Pair>
        {
            public Collider a;
            public Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public override bool Equals(object obj)
            {
                return Equals((Pair)obj);
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }

        private static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();
        private static HashSet<Pair> ignored = new HashSet<Pair>();
        // the layer collision matrix, a project setting (kept across scenes and EngineHost.Reset):
        // bit l2 of ignoredLayers[l1] set = layers l1 and l2 never pair
        private static int[] ignoredLayers = new int[32];

        // called by every new Collider: keeps exactly one subscription to the fixed step
        internal static void Hook()
        {
            EngineHost.afterFixedUpdate -= Step;
            EngineHost.afterFixedUpdate += Step;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            Pair p = new Pair(collider1, collider2);
            if (ignore)
            {
                ignored.Add(p);
                contacts.Remove(p);
            }
            else
            {
                ignored.Remove(p);
            }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                throw new ArgumentException("layer numbers must be >= 0 and < 32");
            }
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                throw new ArgumentException("layer numbers must be >= 0 and < 32");
            }
            return (ignoredLayers[layer1] & (1 << layer2)) != 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (InMask(c, layerMask) && (c.Nearest(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            Vector3 dir = ray.direction.normalized;
            foreach (Collider c in Live())
            {
                float d;
                Vector3 n;
                if (InMask(c, layerMask) && c.Cast(ray, out d, out n) && d <= maxDistance && (!any || d < hitInfo.distance))
                {
                    any = true;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.normal = n;
                    hitInfo.point = ray.origin + dir * d;
                }
            }
            return any;
        }

        private static bool InMask(Collider c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        private static List<Collider> Live()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.alive)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        // A live collider as it stands during one step (nothing moves while the pairs are found).
        private class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public bool sphere;
            public Vector3 center;
            public float radius;
            public Bounds bounds;

            public Shape(Collider c)
            {
                collider = c;
                body = c.attachedRigidbody;
                SphereCollider s = c as SphereCollider;
                sphere = s != null;
                if (sphere)
                {
                    center = s.worldCenter;
                    radius = s.worldRadius;
                }
                else
                {
                    bounds = c.bounds;
                }
            }
        }

        private static bool Touch(Shape a, Shape b, float margin)
        {
            Shape s = a;
            Shape other = b;
            if (!s.sphere)
            {
                s = b;
                other = a;
            }
            if (s.sphere)
            {
                Vector3 c = s.center;
                float r = s.radius + margin;
                Vector3 near = other.sphere ? SphereCollider.Nearest(c, other.center, other.radius) : other.collider.Nearest(c);
                return (near - c).sqrMagnitude <= r * r;
            }
            // Two boxes are compared by their world-axis bounds. A rotated box therefore touches
            // wherever its enclosing bounds overlap the other's, even if the boxes themselves do
            // not meet. Unity tests the oriented boxes themselves.
            Bounds ba = a.bounds;
            Bounds bb = b.bounds;
            Vector3 m = new Vector3(margin, margin, margin);
            Vector3 minA = ba.min - m, maxA = ba.max + m, minB = bb.min, maxB = bb.max;
            return minA.x <= maxB.x && maxA.x >= minB.x && minA.y <= maxB.y && maxA.y >= minB.y && minA.z <= maxB.z && maxA.z >= minB.z;
        }

        // One fixed step: a trigger pair needs a Rigidbody on either side (kinematic or not), a collision
        // pair a non-kinematic one, as in Unity; colliders of the same Rigidbody never pair, nor do layers the
        // matrix keeps apart (a pair parted by a layer change or a matrix change gets its Exit, as in Unity).
        // A pair that ends because a side was disabled, deactivated or destroyed gets no Exit.
        private static void Step()
        {
            List<Collider> live = Live();
            Shape[] shapes = new Shape[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = new Shape(live[i]);
            }
            Dictionary<Pair, bool> now = new Dictionary<Pair, bool>(contacts.Count);
            foreach (long ij in Near(shapes))
            {
                Shape a = shapes[(int)(ij >> 32)];
                Shape b = shapes[(int)ij];
                Rigidbody ra = a.body;
                Rigidbody rb = b.body;
                if (ra != null && ReferenceEquals(ra, rb))
                {
                    continue;
                }
                bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                if (trigger ? (ra == null && rb == null) : !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)))
                {
                    continue;
                }
                Pair p = new Pair(a.collider, b.collider);
                if (ignored.Contains(p) || GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer) || !Touch(a, b, trigger ? 0f : contactOffset))
                {
                    continue;
                }
                now[p] = trigger;
            }
            Dictionary<Pair, bool> before = contacts;
            contacts = now;
            foreach (KeyValuePair<Pair, bool> kv in now)
            {
                bool stay = before.ContainsKey(kv.Key);
                if (kv.Value)
                {
                    SendBoth(kv.Key, stay ? "OnTriggerStay" : "OnTriggerEnter", true);
                }
                else
                {
                    SendBoth(kv.Key, stay ? "OnCollisionStay" : "OnCollisionEnter", false);
                }
            }
            foreach (KeyValuePair<Pair, bool> kv in before)
            {
                if (!now.ContainsKey(kv.Key) && kv.Key.a.alive && kv.Key.b.alive)
                {
                    SendBoth(kv.Key, kv.Value ? "OnTriggerExit" : "OnCollisionExit", kv.Value);
                }
            }
        }

        // Broad phase (sort and sweep along x): the index pairs (i < j, in the order of a plain double loop) whose
        // boxes, grown by more than any margin, overlap; every pair that Touch could accept is among them.
        private static List<long> Near(Shape[] shapes)
        {
            int n = shapes.Length;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            float[] keys = new float[n];
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
            {
                Shape s = shapes[i];
                Bounds b = s.sphere ? new Bounds(s.center, Vector3.zero) : s.bounds;
                float grow = (s.sphere ? Math.Abs(s.radius) : 0f) + contactOffset + 0.01f;
                min[i] = b.min - new Vector3(grow, grow, grow);
                max[i] = b.max + new Vector3(grow, grow, grow);
                keys[i] = min[i].x;
                order[i] = i;
            }
            Array.Sort(keys, order);
            List<long> pairs = new List<long>();
            for (int a = 0; a < n; a++)
            {
                int i = order[a];
                for (int b = a + 1; b < n && keys[b] <= max[i].x; b++)
                {
                    int j = order[b];
                    if (min[i].y <= max[j].y && max[i].y >= min[j].y && min[i].z <= max[j].z && max[i].z >= min[j].z)
                    {
                        pairs.Add(i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i);
                    }
                }
            }
            pairs.Sort();
            return pairs;
        }

        private static void SendBoth(Pair p, string message, bool trigger)
        {
            Send(p.a, p.b, message, trigger);
            Send(p.b, p.a, message, trigger);
        }

        // to the collider's GameObject, and to its Rigidbody's GameObject when that is another one
        private static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self == null || other == null)
            {
                return;
            }
            object arg = other;
            if (!trigger)
            {
                Collision collision = new Collision();
                collision.collider = other;
                collision.rigidbody = other.attachedRigidbody;
                arg = collision;
            }
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
