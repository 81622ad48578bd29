// Stand-in for the engine's 2D physics: circle colliders, a ray query and trigger entry. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A circle around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Every collider is a circle here; in Unity, Collider2D has no radius, which belongs to
        /// CircleCollider2D.
        /// </summary>
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>The nearest collider on the ray; one that holds the origin counts, at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Vector2 dir = ((Vector3)direction).normalized;
            RaycastHit2D best = new RaycastHit2D { distance = Mathf.Infinity };
            foreach (Collider2D c in EngineHost.Colliders())
            {
                Vector2 toCenter = (Vector2)c.transform.position - origin;
                float along = toCenter.x * dir.x + toCenter.y * dir.y;
                float missSq = toCenter.x * toCenter.x + toCenter.y * toCenter.y - along * along;
                float rSq = c.radius * c.radius;
                if (missSq > rSq) continue;
                float distance = toCenter.magnitude <= c.radius ? 0 : along - (float)System.Math.Sqrt(rSq - missSq);
                if (distance < 0 || distance >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = distance };
            }
            return best;
        }

        internal static readonly HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Pairs that begin to overlap send OnTriggerEnter2D(other) to both objects.</summary>
        internal static void Step()
        {
            List<Collider2D> all = EngineHost.Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    // Any overlapping pair counts here; Unity sends OnTriggerEnter2D only when a
                    // collider is a trigger and one has a Rigidbody2D.
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (overlapping.Contains((a, b))) continue;
                    EngineHost.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    EngineHost.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            overlapping.Clear();
            overlapping.UnionWith(now);
        }
    }
}
