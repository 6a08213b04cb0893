// Stand-in for Unity's physics: box colliders, the trigger check, Raycast, layers and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float angularVelocity;
        public float angularDrag = 0.05f;

        /// <summary>
        /// Unlike Unity, where the change in angular velocity is divided by the body's rotational
        /// inertia, this stub ignores mass and inertia and scales by a fixed factor of 10.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque * 10 * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct LayerMask
    {
        static Dictionary<string, int> names = new() { ["Default"] = 0 };
        public int value;

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));

        /// <summary>
        /// An unknown name is given a new index counted up from 7 here, where Unity returns -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.TryGetValue(layerName, out int l))
                names[layerName] = l = names.Count + 7;
            return l;
        }
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider a, BoxCollider b)> touching = new();

        static List<BoxCollider> Boxes() => Engine.Comps<BoxCollider>().Where(c => c.enabled).ToList();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var r in Engine.Comps<Rigidbody2D>())
            {
                r.transform.localEulerAngles += new Vector3(0, 0, r.angularVelocity * dt);
                r.angularVelocity /= 1 + dt * r.angularDrag;
            }
            var b = Boxes();
            var now = new HashSet<(BoxCollider a, BoxCollider b)>();
            for (int i = 0; i < b.Count; i++)
                for (int j = i + 1; j < b.Count; j++)
                    if ((b[i].isTrigger || b[j].isTrigger) && b[i].go != b[j].go && Overlap(b[i], b[j]))
                        now.Add((b[i], b[j]));
            var old = touching;
            touching = now;
            foreach (var p in now.Where(p => !old.Contains(p)).ToList())
                Both(p, "OnTriggerEnter");
            foreach (var p in old.Where(p => !now.Contains(p)).ToList())
                Both(p, "OnTriggerExit");
        }

        static void Both((BoxCollider a, BoxCollider b) p, string m)
        {
            Engine.Send(p.a.go, m, p.b);
            Engine.Send(p.b.go, m, p.a);
        }

        /// <summary>
        /// Boxes are treated as axis-aligned and unscaled here, unlike Unity, whose box colliders
        /// follow the transform's rotation and scale.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position + a.center - b.transform.position - b.center, s = (a.size + b.size) / 2;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            Vector3 d = direction / direction.magnitude;
            foreach (var c in Boxes())
            {
                if ((layerMask >> c.gameObject.layer & 1) == 0)
                    continue;
                Vector3 lo = c.transform.position + c.center - c.size / 2, hi = lo + c.size;
                float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (origin[i] < lo[i] || origin[i] > hi[i])
                            t0 = float.PositiveInfinity;
                        continue;
                    }
                    float u = (lo[i] - origin[i]) / d[i], v = (hi[i] - origin[i]) / d[i];
                    t0 = Math.Max(t0, Math.Min(u, v));
                    t1 = Math.Min(t1, Math.Max(u, v));
                }
                if (t0 >= 0 && t0 <= t1 && t0 <= maxDistance)
                {
                    maxDistance = t0;
                    hit = new RaycastHit { point = origin + d * t0, collider = c };
                }
            }
            return hit.collider is not null;
        }
    }
}
