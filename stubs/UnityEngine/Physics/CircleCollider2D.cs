// Stand-in for Unity's UnityEngine.CircleCollider2D (2D circle collider): not the real engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A circle of <see cref="radius"/>, scaled by the larger of the object's x and y scale.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float circleRadius = 0.5f;

        /// <summary>Local radius.</summary>
        public float radius
        {
            get { return circleRadius; }
            set { circleRadius = value; }
        }

        internal override Vector2 LocalExtents(float scaleX, float scaleY)
        {
            float r = radius * Math.Max(scaleX, scaleY);
            return new Vector2(r, r);
        }

        internal override bool Contains(Vector2 point)
        {
            float dx = point.x - worldCenter.x;
            float dy = point.y - worldCenter.y;
            float r = worldExtents.x;
            return dx * dx + dy * dy <= r * r;
        }

        internal override bool Intersect(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = new Vector2(-dir.x, -dir.y);
            if (Contains(origin))
            {
                return true;
            }

            // Solve |origin + t*dir - centre| = r for the first t (dir is a unit vector).
            float r = worldExtents.x;
            float mx = origin.x - worldCenter.x;
            float my = origin.y - worldCenter.y;
            float b = mx * dir.x + my * dir.y;
            float c = mx * mx + my * my - r * r;
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
            {
                return false;
            }

            float t = -b - (float)Math.Sqrt(disc);
            if (t > maxDistance)
            {
                return false;
            }

            distance = t;
            float px = mx + dir.x * t;
            float py = my + dir.y * t;
            float len = (float)Math.Sqrt(px * px + py * py);
            normal = len > 0f ? new Vector2(px / len, py / len) : normal;
            return true;
        }
    }
}
