// Stand-in for the Unity engine: 2D colliders, point and circle queries, and a plain orthographic camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        internal Vector2 center => transform.position;

        // Distance from the point to the shape's edge; zero or less inside it.
        internal abstract float DistanceTo(Vector2 point);
    }

    // The radius is in local units, times the object's larger scale.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));

        internal override float DistanceTo(Vector2 point)
        {
            return Vector2.Distance(center, point) - worldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 half => new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);

        internal override float DistanceTo(Vector2 point)
        {
            float dx = Math.Abs(point.x - center.x) - half.x;
            float dy = Math.Abs(point.y - center.y) - half.y;
            if (dx <= 0 && dy <= 0)
            {
                return Math.Max(dx, dy);
            }
            return MathF.Sqrt(Math.Max(dx, 0) * Math.Max(dx, 0) + Math.Max(dy, 0) * Math.Max(dy, 0));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Only the zero direction is used: the collider under the point, the one nearest the camera
        // (lowest z) where several are.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D hit = Engine.Colliders().Where(c => c.DistanceTo(origin) <= 0)
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.Colliders().Where(c => c.DistanceTo(point) < radius).ToArray();
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle)
            {
                return b.DistanceTo(a.center) < circle.worldRadius;
            }
            if (b is CircleCollider2D other)
            {
                return a.DistanceTo(b.center) < other.worldRadius;
            }
            BoxCollider2D boxA = (BoxCollider2D)a;
            BoxCollider2D boxB = (BoxCollider2D)b;
            return Math.Abs(a.center.x - b.center.x) < boxA.half.x + boxB.half.x
                && Math.Abs(a.center.y - b.center.y) < boxA.half.y + boxB.half.y;
        }
    }

    // Screen and world units are the same in x and y; the camera sits at z = -10 looking along +z.
    public class Camera
    {
        private const float z = -10f;

        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, position.z + z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, position.z - z);
        }
    }
}
