// Stand-in for the Unity engine's physics: every collider is an axis-aligned box centred on its
// object with the object's scale as size; rays, overlaps and triggers work on those boxes, and
// rigidbodies fall and take forces but do not collide.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Collider's bounds ignore rotation and the scale of parent objects here; Unity's
    /// Collider.bounds is the world-space box around the collider's real shape.
    /// </summary>
    public class Collider : Component {
        public bool isTrigger;
        public Bounds bounds {
            get {
                var s = transform.localScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// <summary>Distance along the ray to the box, or null if it misses or starts inside it.</summary>
        internal float? Hit(Vector3 origin, Vector3 direction) {
            var b = bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                if (direction[i] == 0) {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) return null;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : null;
        }
    }

    public class Collider2D : Collider { }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask >> o.layer & 1) != 0)
                .SelectMany(o => o.components.OfType<Collider>()).ToList();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) {
            direction = Vector3.Normalize(direction);
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask).Where(c => !(c is Collider2D))) {
                var d = c.Hit(origin, direction);
                if (d <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = d.Value });
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray.origin, ray.direction, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => !(c is Collider2D) && SqrDistance(c.bounds, position) <= radius * radius).ToArray();

        static float SqrDistance(Bounds b, Vector3 point) {
            float sum = 0;
            for (int i = 0; i < 3; i++) {
                float d = Math.Max(Math.Max(b.min[i] - point[i], point[i] - b.max[i]), 0);
                sum += d * d;
            }
            return sum;
        }

        /// <summary>Moves the rigidbodies, then sends OnTriggerEnter for each new overlap with a trigger.</summary>
        internal static void Step(float deltaTime) {
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) {
                // Gravity here is a fixed (0, -9.81, 0) and every active rigidbody gets it; Unity
                // uses Physics.gravity and skips bodies whose useGravity is off.
                body.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
                body.transform.position += body.velocity * deltaTime;
            }
            var all = Colliders(-1).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in all.Where(c => c.isTrigger)) {
                // Trigger messages here need no Rigidbody on either object, and only
                // OnTriggerEnter is sent; Unity needs a Rigidbody on one side and also sends
                // OnTriggerStay and OnTriggerExit.
                foreach (var other in all.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject && Overlap(c.bounds, trigger.bounds))) {
                    now.Add((trigger, other));
                    if (touching.Contains((trigger, other))) continue;
                    foreach (var (self, touched) in new[] { (trigger, other), (other, trigger) }) {
                        self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "OnTriggerEnter", touched));
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap(Bounds a, Bounds b) {
            for (int i = 0; i < 3; i++) if (a.max[i] <= b.min[i] || b.max[i] <= a.min[i]) return false;
            return true;
        }
    }

    public static class Physics2D {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            var dir = Vector3.Normalize(direction);
            var hit = new RaycastHit2D();
            float best = distance;
            foreach (var c in Physics.Colliders(-1).OfType<Collider2D>()) {
                // A 2D ray that starts inside a collider misses it here, while Unity's Physics2D
                // by default reports that collider at distance 0.
                var d = c.Hit(new Vector3(origin.x, origin.y, c.bounds.center.z), dir);
                if (d <= best) (best, hit.collider) = (d.Value, c);
            }
            return hit;
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>A continuous force, applied over this frame.</summary>
        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime / mass; }
        /// <summary>Falls off linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            var away = transform.position - explosionPosition;
            // A radius of zero pushes nothing here; Unity applies the full force at any distance
            // when the radius is zero.
            if (away.magnitude < explosionRadius) AddForce(Vector3.Normalize(away) * explosionForce * (1 - away.magnitude / explosionRadius));
        }
    }
}
