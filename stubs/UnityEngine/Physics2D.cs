// Stand-in for the Unity engine's 2D physics, kept plain: dynamic bodies fall under gravity and
// overlapping box colliders get their trigger and collision calls. There is no collision response:
// a body stops only when a script makes it Kinematic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static,
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float angularVelocity;
        public bool freezeRotation;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>The box turned with its object and scaled by it, as an axis-aligned box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float w = Math.Abs(size.x * scale.x);
                float h = Math.Abs(size.y * scale.y);
                double angle = transform.rotation.eulerAngles.z * Math.PI / 180;
                float cos = (float)Math.Abs(Math.Cos(angle));
                float sin = (float)Math.Abs(Math.Sin(angle));
                return new Bounds(transform.TransformPoint(offset), new Vector3(w * cos + h * sin, w * sin + h * cos, 0));
            }
        }
    }

    /// <summary>A contact, seen from one side: the other side's collider, object and transform.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        /// <summary>
        /// Moves the dynamic bodies, then calls, on both objects of each overlapping pair in which
        /// one side is a dynamic body: OnTriggerEnter2D once where either is a trigger, else
        /// OnCollisionEnter2D on the first step and OnCollisionStay2D on later ones.
        /// </summary>
        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(IsDynamic))
            {
                body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                if (false == body.freezeRotation && 0 != body.angularVelocity)
                {
                    body.transform.rotation = Quaternion.Euler(0, 0, body.transform.rotation.eulerAngles.z + body.angularVelocity * dt);
                }
            }

            List<Collider2D> colliders = live.SelectMany(o => o.GetComponents<Collider2D>()).ToList();
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                Collider2D a = colliders[i];
                if (false == IsDynamic(a.GetComponent<Rigidbody2D>())) continue;
                for (int j = 0; j < colliders.Count; ++j)
                {
                    Collider2D b = colliders[j];
                    bool bothDynamic = IsDynamic(b.GetComponent<Rigidbody2D>());
                    if (a.gameObject == b.gameObject || (bothDynamic && j < i)) continue;
                    if (false == a.enabled || false == b.enabled || a.destroyed || b.destroyed || false == Overlap(a.bounds, b.bounds)) continue;

                    Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    bool touching = contacts.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (touching) continue;
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        string method = touching ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        Engine.Send(a.gameObject, method, new Collision2D(b));
                        Engine.Send(b.gameObject, method, new Collision2D(a));
                    }
                }
            }
            contacts = now;
        }

        private static bool IsDynamic(Rigidbody2D body)
        {
            return null != body && RigidbodyType2D.Dynamic == body.bodyType;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }
    }
}
