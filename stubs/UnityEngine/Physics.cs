// Stand-in for Unity: bodies, box colliders, sphere casts, resting contacts and trigger enters.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    // An axis-aligned box; rotation and scale are ignored.
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = new(1, 1, 1);

        internal Vector3 min => gameObject.transform.position + center - size / 2;
        internal Vector3 max => gameObject.transform.position + center + size / 2;

        internal bool Overlaps(Collider other) =>
            min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y && min.z < other.max.z && other.min.z < max.z;
    }

    public struct RaycastHit
    {
        public Vector3 normal;
        public Collider collider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
        public Vector3 normal;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new();    // trigger pairs that overlap

        // A ray against each solid box grown by the radius, skipping boxes that hold the origin; the nearest hit wins.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized, grow = new(radius, radius, radius);
            // Triggers are skipped, whereas Unity's casts hit triggers by default.
            foreach (Collider c in Colliders(Engine.Scene()).Where(c => !c.isTrigger))
            {
                Vector3 lo = c.min - grow, hi = c.max + grow, normal = default;
                float enter = 0, exit = maxDistance;
                if (Slab(origin.x, d.x, lo.x, hi.x, Vector3.right, ref enter, ref exit, ref normal)
                    && Slab(origin.y, d.y, lo.y, hi.y, Vector3.up, ref enter, ref exit, ref normal)
                    && Slab(origin.z, d.z, lo.z, hi.z, Vector3.forward, ref enter, ref exit, ref normal)
                    && normal != default)
                {
                    hitInfo = new RaycastHit { normal = normal, collider = c };
                    maxDistance = enter;
                }
            }
            return hitInfo.collider != null;
        }

        // Narrows the ray's span inside one axis' slab; the normal is that of the last face entered.
        static bool Slab(float o, float d, float lo, float hi, Vector3 axis, ref float enter, ref float exit, ref Vector3 normal)
        {
            if (d == 0) return o > lo && o < hi;
            float near = ((d > 0 ? lo : hi) - o) / d, far = ((d > 0 ? hi : lo) - o) / d;
            if (near > enter)
            {
                enter = near;
                normal = d > 0 ? -axis : axis;
            }
            exit = Math.Min(exit, far);
            return enter <= exit;
        }

        static List<Collider> Colliders(List<GameObject> scene) => scene.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // Gravity and motion, resting on solid boxes without a body, then trigger enters.
        internal static void Step(float dt)
        {
            List<GameObject> scene = Engine.Scene();
            List<Collider> colliders = Colliders(scene);
            foreach (Rigidbody body in scene.SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                Transform t = body.gameObject.transform;
                body.velocity += Vector3.down * 9.81f * dt;
                t.position += body.velocity * dt;
                Collider own = body.GetComponent<Collider>();
                if (own == null || !own.enabled) continue;
                foreach (Collider c in colliders)
                    if (!c.isTrigger && c.GetComponent<Rigidbody>() == null && own.Overlaps(c) && own.max.y > c.max.y)
                    {
                        t.position += Vector3.up * (c.max.y - own.min.y);
                        body.velocity = default;
                        var contact = new ContactPoint { otherCollider = c, normal = Vector3.up };
                        Engine.Send(body.gameObject, "OnCollisionStay", new Collision { contacts = new[] { contact } });
                    }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders.Where(c => c.isTrigger))
                foreach (Collider b in colliders)
                    if (a.gameObject.transform.root != b.gameObject.transform.root && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
            touching = now;
        }
    }
}
