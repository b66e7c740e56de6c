// Stand-in for the game engine's physics, plainly: every collider is a box placed by its
// transform; a rigidbody (mass 1) moves by its velocity, with no gravity and no collision
// response; boxes that start to overlap get OnTriggerEnter or OnCollisionEnter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        internal Vector3 Center => transform.TransformPoint(center);
        internal Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }
        // A point in the box's own axes, measured from its centre.
        internal Vector3 Local(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - Center);

        internal Vector3 Extent()
        {
            Vector3 h = Half, e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = Vector3.zero;
                axis[i] = h[i];
                axis = transform.rotation * axis;
                e += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
            }
            return e;
        }
    }

    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        /// <summary>
        /// useGravity defaults to true as in Unity, but Step never reads it, so bodies do not fall.
        /// </summary>
        public bool useGravity = true;
        public float angularDrag;

        /// <summary>
        /// A Force adds force times Time.deltaTime at a mass of 1, where Unity divides by the
        /// body's mass and scales by the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
            angularVelocity += mode == ForceMode.VelocityChange ? new Vector3(x, y, z) : new Vector3(x, y, z) * Time.deltaTime;
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            // A radius of 0 moves nothing here, whereas Unity applies the full force at any
            // distance when the radius is 0.
            if (away.magnitude < radius) AddForce(away.normalized * force * (1 - away.magnitude / radius));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 impactForceSum;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        internal static void Clear() { ignored.Clear(); touching.Clear(); ignoredLayers.Clear(); }

        static Collider[] Colliders(int mask) =>
            Engine.Live.Where(o => o.activeInHierarchy && ((1 << o.layer) & mask) != 0).Select(o => o.collider).Where(c => c != null).ToArray();

        public static void IgnoreCollision(Collider a, Collider b) => ignored.Add((a, b));
        // The host's part: the layer collision settings of the project.
        public static void IgnoreLayerCollision(int a, int b) => ignoredLayers.Add(Layers(a, b));
        static (int, int) Layers(int a, int b) => (System.Math.Min(a, b), System.Math.Max(a, b));

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hit, distance, layerMask);

        // The nearest box that the ray enters within the distance; a box around the origin is passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            direction = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 o = c.Local(origin), d = Quaternion.Inverse(c.transform.rotation) * direction, h = c.Half, normal = Vector3.zero;
                float near = 0, far = distance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-7f) { if (Mathf.Abs(o[i]) > h[i]) near = far + 1; continue; }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (System.Math.Min(t1, t2) > near) { near = System.Math.Min(t1, t2); normal = Vector3.zero; normal[i] = -Mathf.Sign(d[i]); }
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near > far || normal.magnitude == 0 || (hit.collider != null && near >= (hit.point - origin).magnitude)) continue;
                hit = new RaycastHit { point = origin + direction * near, normal = c.transform.rotation * normal, collider = c };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                Vector3 p = c.Local(position), h = c.Half;
                for (int i = 0; i < 3; i++) p[i] = System.Math.Max(0, Mathf.Abs(p[i]) - h[i]);
                return p.magnitude <= radius;
            }).ToArray();

        // One step: bodies move, then pairs with a body among them that start to overlap are told.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody b in Engine.Live.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                b.transform.position += b.velocity * dt;
                if (b.angularVelocity.magnitude > 0)
                    b.transform.rotation = Quaternion.AngleAxis(b.angularVelocity.magnitude * dt * Mathf.Rad2Deg, b.angularVelocity) * b.transform.rotation;
                b.angularVelocity = b.angularVelocity * Mathf.Max(0, 1 - b.angularDrag * dt);
            }
            Collider[] all = Colliders(-1);
            Rigidbody[] bodies = all.Select(c => c.rigidbody).ToArray();
            Vector3[] centers = all.Select(c => c.Center).ToArray(), extents = all.Select(c => c.Extent()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], c = all[j];
                    Vector3 gap = centers[i] - centers[j], reach = extents[i] + extents[j];
                    if ((bodies[i] == null && bodies[j] == null) || Mathf.Abs(gap.x) > reach.x || Mathf.Abs(gap.y) > reach.y
                        || Mathf.Abs(gap.z) > reach.z || ignored.Contains((a, c)) || ignored.Contains((c, a))
                        || ignoredLayers.Contains(Layers(a.gameObject.layer, c.gameObject.layer)))
                        continue;
                    now.Add((a, c));
                    // Pairs that stay in contact get no further message: no OnTriggerStay,
                    // OnTriggerExit, OnCollisionStay or OnCollisionExit is sent, though Unity
                    // sends them.
                    if (touching.Contains((a, c))) continue;
                    if (a.isTrigger || c.isTrigger)
                    {
                        a.SendMessage("OnTriggerEnter", c);
                        c.SendMessage("OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 push = (bodies[i] ? bodies[i].velocity : Vector3.zero) - (bodies[j] ? bodies[j].velocity : Vector3.zero);
                    a.SendMessage("OnCollisionEnter", new Collision { collider = c, impactForceSum = push });
                    c.SendMessage("OnCollisionEnter", new Collision { collider = a, impactForceSum = -push });
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
