// Stand-in for Unity's 2D physics simulation step (bodies, trigger contacts, raycasts): not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The registry of bodies and colliders. After each fixed step it moves the bodies, then sends
    /// OnTriggerEnter2D for every pair that started to overlap (sort and sweep on x).
    /// </summary>
    internal static class PhysicsWorld
    {
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static readonly List<Collider2D> live = new List<Collider2D>();
        private static readonly List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
        private static HashSet<long> touching = new HashSet<long>();
        private static HashSet<long> nextTouching = new HashSet<long>();
        private static int stamp;

        private static readonly Comparison<Collider2D> byMinX = (a, b) =>
            (a.worldCenter.x - a.worldExtents.x).CompareTo(b.worldCenter.x - b.worldExtents.x);

        // Hooked to the core's step and reset when the stand-in assembly loads.
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            EngineHost.AfterFixedStep += Step;
            EngineHost.OnReset += Clear;
        }
#pragma warning restore CA2255

        internal static void Register(Rigidbody2D body)
        {
            bodies.Add(body);
        }

        internal static void Register(Collider2D collider)
        {
            colliders.Add(collider);
        }

        private static void Clear()
        {
            bodies.Clear();
            colliders.Clear();
            live.Clear();
            entered.Clear();
            touching.Clear();
            nextTouching.Clear();
        }

        /// <summary>One physics step: move the bodies, then fire the triggers that begin.</summary>
        private static void Step()
        {
            float dt = Time.fixedDeltaTime;
            bodies.RemoveAll(b => b.IsDestroyed);
            for (int i = 0; i < bodies.Count; i++)
            {
                if (bodies[i].gameObject.activeInHierarchy)
                {
                    bodies[i].Step(dt);
                }
            }

            FindTouching();

            // Only OnTriggerEnter2D is sent. Unity also sends OnTriggerStay2D while a pair
            // overlaps and OnTriggerExit2D when it parts, which this stub never does.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }

            entered.Clear();
        }

        /// <summary>Fills nextTouching (then swaps it in) and lists the pairs that are new.</summary>
        private static void FindTouching()
        {
            stamp++;
            colliders.RemoveAll(c => c.IsDestroyed);
            live.Clear();
            foreach (Collider2D c in colliders)
            {
                if (c.IsLive)
                {
                    c.UpdateShape();
                    live.Add(c);
                }
            }

            live.Sort(byMinX);
            nextTouching.Clear();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                float maxX = a.worldCenter.x + a.worldExtents.x;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    if (b.worldCenter.x - b.worldExtents.x > maxX)
                    {
                        break;
                    }

                    // Two non-trigger colliders are skipped, so this stub gives them no contact,
                    // push-back or OnCollisionEnter2D message, unlike Unity, which does.
                    if (Math.Abs(a.worldCenter.y - b.worldCenter.y) > a.worldExtents.y + b.worldExtents.y
                        || (!a.isTrigger && !b.isTrigger))
                    {
                        continue;
                    }

                    Rigidbody2D bodyA = BodyOf(a);
                    Rigidbody2D bodyB = BodyOf(b);
                    if ((bodyA == null && bodyB == null) || (object)bodyA == bodyB || !Overlaps(a, b))
                    {
                        continue;
                    }

                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    nextTouching.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                }
            }

            (touching, nextTouching) = (nextTouching, touching);
        }

        /// <summary>OnTriggerEnter2D(other) to the collider's object and, if different, its body's object.</summary>
        private static void Send(Collider2D self, Collider2D other)
        {
            if (!self.IsLive || !other.IsLive)
            {
                return;
            }

            GameObject owner = self.gameObject;
            owner.SendMessageInternal("OnTriggerEnter2D", other);
            Rigidbody2D body = self.body;
            if (body != null && body.gameObject != owner)
            {
                body.gameObject.SendMessageInternal("OnTriggerEnter2D", other);
            }
        }

        /// <summary>The Rigidbody2D on the collider's object or a parent, looked up once per step.</summary>
        private static Rigidbody2D BodyOf(Collider2D c)
        {
            if (c.bodyStamp != stamp)
            {
                c.bodyStamp = stamp;
                c.body = c.GetComponentInParent<Rigidbody2D>();
            }

            return c.body;
        }

        /// <summary>Exact overlap of two shapes (boxes are axis-aligned).</summary>
        private static bool Overlaps(Collider2D a, Collider2D b)
        {
            bool circleA = a is CircleCollider2D;
            bool circleB = b is CircleCollider2D;
            if (!circleA && !circleB)
            {
                return true; // the bounds test already passed
            }

            if (circleA && circleB)
            {
                float dx = a.worldCenter.x - b.worldCenter.x;
                float dy = a.worldCenter.y - b.worldCenter.y;
                float r = a.worldExtents.x + b.worldExtents.x;
                return dx * dx + dy * dy <= r * r;
            }

            Collider2D box = circleA ? b : a;
            Collider2D circle = circleA ? a : b;
            float cx = Math.Clamp(circle.worldCenter.x, box.worldCenter.x - box.worldExtents.x, box.worldCenter.x + box.worldExtents.x);
            float cy = Math.Clamp(circle.worldCenter.y, box.worldCenter.y - box.worldExtents.y, box.worldCenter.y + box.worldExtents.y);
            float ex = circle.worldCenter.x - cx;
            float ey = circle.worldCenter.y - cy;
            return ex * ex + ey * ey <= circle.worldExtents.x * circle.worldExtents.x;
        }

        /// <summary>The nearest live collider on the masked layers along the ray, or a default hit.</summary>
        internal static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0f)
            {
                return default;
            }

            Vector2 dir = new Vector2(direction.x / len, direction.y / len);
            Collider2D best = null;
            float bestDistance = float.MaxValue;
            Vector2 bestNormal = default;
            colliders.RemoveAll(c => c.IsDestroyed);
            foreach (Collider2D c in colliders)
            {
                if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }

                c.UpdateShape();
                if (c.Intersect(origin, dir, distance, out float d, out Vector2 normal) && d < bestDistance)
                {
                    best = c;
                    bestDistance = d;
                    bestNormal = normal;
                }
            }

            if (best == null)
            {
                return default;
            }

            return new RaycastHit2D(best, new Vector2(origin.x + dir.x * bestDistance, origin.y + dir.y * bestDistance), bestNormal);
        }
    }
}
