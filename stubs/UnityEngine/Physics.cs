// Stand-in for Unity's physics: axis-aligned box colliders sized by the object's scale, ray casts,
// sphere overlaps and rigidbodies moved by the player loop (no gravity, no collision response).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal Vector3 min => transform.position - transform.localScale / 2;
        internal Vector3 max => transform.position + transform.localScale / 2;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;

        // A mass of 1: the force changes the velocity at the next physics step.
        public void AddForce(Vector3 force) => this.force += force;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => System.Array.IndexOf(new[] { "Default", "TransparentFX" }, layerName);
    }

    public static class Physics
    {
        static Collider[] Live(int layerMask) => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToArray();

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        /// <summary>
        /// The nearest box ahead of the origin; a box that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = maxDistance };
            foreach (var c in Live(layerMask))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(c.min, i), hi = Axis(c.max, i);
                    if (d == 0)
                    {
                        if (o < lo || o > hi) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near > 0 && near <= hit.distance) hit = new RaycastHit { collider = c, distance = near };
            }
            return hit.collider;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Live(-1).Where(c =>
        {
            var closest = new Vector3(Math.Clamp(position.x, c.min.x, c.max.x), Math.Clamp(position.y, c.min.y, c.max.y), Math.Clamp(position.z, c.min.z, c.max.z));
            return Vector3.Distance(closest, position) <= radius;
        }).ToArray();
    }
}
