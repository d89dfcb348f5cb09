// Stand-in for Unity's UnityEngine.BoxCollider2D (2D box collider): not the real engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box of <see cref="size"/>, scaled by the object's lossyScale.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 boxSize = new Vector2(1f, 1f);

        /// <summary>Local size of the box.</summary>
        public Vector2 size
        {
            get { return boxSize; }
            set { boxSize = value; }
        }

        internal override Vector2 LocalExtents(float scaleX, float scaleY)
        {
            return new Vector2(size.x * scaleX * 0.5f, size.y * scaleY * 0.5f);
        }

        internal override bool Contains(Vector2 point)
        {
            // The box stays axis-aligned and ignores the object's rotation, unlike Unity's
            // BoxCollider2D, which turns with its transform.
            return Math.Abs(point.x - worldCenter.x) <= worldExtents.x
                && Math.Abs(point.y - worldCenter.y) <= worldExtents.y;
        }

        internal override bool Intersect(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = new Vector2(-dir.x, -dir.y);
            if (Contains(origin))
            {
                return true;
            }

            // Slab test: the latest entry over both axes, before the earliest exit.
            float tMin = 0f;
            float tMax = maxDistance;
            Vector2 entryNormal = normal;
            if (!Slab(origin.x, dir.x, worldCenter.x, worldExtents.x, ref tMin, ref tMax, new Vector2(-Math.Sign(dir.x), 0f), ref entryNormal)
                || !Slab(origin.y, dir.y, worldCenter.y, worldExtents.y, ref tMin, ref tMax, new Vector2(0f, -Math.Sign(dir.y)), ref entryNormal))
            {
                return false;
            }

            distance = tMin;
            normal = entryNormal;
            return true;
        }

        private static bool Slab(float o, float d, float c, float e, ref float tMin, ref float tMax, Vector2 axisNormal, ref Vector2 entryNormal)
        {
            float lo = c - e;
            float hi = c + e;
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }

            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
            }

            if (t1 > tMin)
            {
                tMin = t1;
                entryNormal = axisNormal;
            }

            if (t2 < tMax)
            {
                tMax = t2;
            }

            return tMin <= tMax;
        }
    }
}
