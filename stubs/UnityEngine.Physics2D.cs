// Stand-in for Unity's 2D physics: box colliders, bodies and joints that keep what the scripts set,
// and Physics2D queries answered from the active box colliders on the asked layers. Nothing is
// simulated; the host sends contacts with SendMessage (OnTriggerEnter2D, OnCollisionEnter2D, ...).
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Half => Vector2.zero;
        internal Vector2 Center => transform.TransformPoint(offset);

        internal bool Contains(Vector2 p) =>
            Math.Abs(p.x - Center.x) <= Half.x && Math.Abs(p.y - Center.y) <= Half.y;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        /// <summary>
        /// The half-extents are taken along the world axes, so a rotated transform still gives an
        /// axis-aligned box here, while Unity's BoxCollider2D turns with its transform.
        /// </summary>
        internal override Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }

        /// <summary>A force acts for one physics step; an impulse at once. Only a dynamic body moves.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Mass is taken as 1 and the velocity changes at once, while Unity divides by the
            // body's mass and applies a Force over the next physics step.
            float step = mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1;
            velocity += force * step;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public sealed class FixedJoint2D : Joint2D { }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public sealed class WheelJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>The contact the host sends with OnCollisionEnter2D and the like.</summary>
    public sealed class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool queriesStartInColliders { get; set; } = true;

        static Collider2D[] Colliders(int layerMask) =>
            Host.objects.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).FirstOrDefault(c => c.Contains(point));

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            float minX = Math.Min(pointA.x, pointB.x), maxX = Math.Max(pointA.x, pointB.x);
            float minY = Math.Min(pointA.y, pointB.y), maxY = Math.Max(pointA.y, pointB.y);
            return Colliders(layerMask).FirstOrDefault(c =>
                c.Center.x + c.Half.x >= minX && c.Center.x - c.Half.x <= maxX &&
                c.Center.y + c.Half.y >= minY && c.Center.y - c.Half.y <= maxY);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        /// <summary>The nearest collider along the ray; a zero direction asks for the point alone.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            float len = direction.magnitude;
            var best = new RaycastHit2D();
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (c.Contains(origin))
                {
                    if (!queriesStartInColliders) continue;
                    return new RaycastHit2D { collider = c, distance = 0 };
                }
                if (len == 0) continue;
                float? t = Enter(origin, direction * (1 / len), c);
                if (t.HasValue && t.Value <= distance && (best.collider == null || t.Value < best.distance))
                    best = new RaycastHit2D { collider = c, distance = t.Value };
            }
            return best;
        }

        static float? Enter(Vector2 o, Vector2 d, Collider2D c)
        {
            float tMin = 0, tMax = float.MaxValue;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, lo = { c.Center.x - c.Half.x, c.Center.y - c.Half.y }, hi = { c.Center.x + c.Half.x, c.Center.y + c.Half.y };
            for (int i = 0; i < 2; i++)
            {
                if (dir[i] == 0)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return null;
            }
            return tMin;
        }
    }
}
