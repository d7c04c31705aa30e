// Stand-in for UnityEngine's 2D physics and its 3D Collider and BoxCollider (the engine is not here): the least that
// lets play run. Each frame a Rigidbody2D moves its object by its velocity; then enabled 2D colliders on active
// objects are taken as boxes (scale applied, a turned box as its bounding box). A pair that
// overlaps, of which one is a trigger and one has a Rigidbody2D on its object or a parent (not the same one), sends
// OnTriggerEnter2D to both objects when it starts, OnTriggerStay2D on later frames and OnTriggerExit2D when it stops
// or a collider is disabled or deactivated; a destroyed collider ends its pairs silently. No forces or collision
// response; the 3D colliders are state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// Half the world size of the box.
        internal virtual Vector2 Extents(Vector2 scale)
        {
            return new Vector2();
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Extents(Vector2 scale)
        {
            return new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public static class Physics2D
    {
        struct Shape
        {
            public Vector2 center, half;
        }

        // The pairs that overlapped after the last step.
        static List<Collider2D[]> contacts = new List<Collider2D[]>();

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * dt);

            var colliders = new List<Collider2D>();
            var shapes = new List<Shape>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    colliders.Add(c);
                    shapes.Add(ShapeOf(c));
                }
            }
            var now = new List<Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = BodyOf(a), bodyB = BodyOf(b);
                    if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && !ReferenceEquals(bodyA, bodyB) && Overlap(shapes[i], shapes[j]))
                        now.Add(new[] { a, b });
                }
            }
            List<Collider2D[]> before = contacts;
            contacts = now;
            foreach (Collider2D[] pair in before)
            {
                if (!Contains(now, pair))
                    Send(pair, "OnTriggerExit2D");
            }
            foreach (Collider2D[] pair in now)
                Send(pair, Contains(before, pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        static Rigidbody2D BodyOf(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null)
                    return body;
            }
            return null;
        }

        static Shape ShapeOf(Collider2D c)
        {
            Transform t = c.transform;
            Vector2 scale = new Vector2(1f, 1f);
            for (Transform p = t; p != null; p = p.parent)
            {
                scale.x *= p.localScale.x;
                scale.y *= p.localScale.y;
            }
            Vector2 extents = c.Extents(scale);
            double angle = t.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Abs(Math.Cos(angle)), sin = (float)Math.Abs(Math.Sin(angle));
            return new Shape
            {
                center = t.position,
                half = new Vector2(cos * extents.x + sin * extents.y, sin * extents.x + cos * extents.y)
            };
        }

        static bool Overlap(Shape a, Shape b)
        {
            Vector2 d = b.center - a.center;
            return Math.Abs(d.x) < a.half.x + b.half.x && Math.Abs(d.y) < a.half.y + b.half.y;
        }

        /// Whether the pair is among the pairs, in either order.
        static bool Contains(List<Collider2D[]> pairs, Collider2D[] pair)
        {
            return pairs.Exists(p => ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1])
                || ReferenceEquals(p[0], pair[1]) && ReferenceEquals(p[1], pair[0]));
        }

        /// Both sides get the message, unless one was destroyed.
        static void Send(Collider2D[] pair, string message)
        {
            if (pair[0] == null || pair[1] == null)
                return;
            pair[0].gameObject.Send(message, pair[1]);
            pair[1].gameObject.Send(message, pair[0]);
        }
    }
}
