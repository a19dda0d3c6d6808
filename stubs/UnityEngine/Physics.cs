// Stand-in for the engine's physics, kept plain: a flat floor at y = 0, axis-aligned boxes that
// report contacts without pushing each other apart, gravity and forces on bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        internal Vector3 lastPosition, velocity;
        internal bool placed;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }

        // Distance along the ray to where it enters this box, or null when it misses or starts inside.
        internal float? Entry(Ray ray)
        {
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            Vector3 c = transform.position;
            float[] lo = { c.x - size.x / 2, c.y - size.y / 2, c.z - size.z / 2 }, hi = { c.x + size.x / 2, c.y + size.y / 2, c.z + size.z / 2 };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= o[i] > lo[i] && o[i] < hi[i];
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far ? null : near;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 impulse;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub applies angularVelocity or freezeRotation, so bodies never turn,
        /// unlike Unity.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public float drag;
        public bool useGravity = true, isKinematic, freezeRotation;

        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
    }

    public class CharacterController : Behaviour
    {
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            // Motion passes through every box and only the floor at y = 0 stops it, while Unity's
            // Move slides along colliders and returns CollisionFlags.
            transform.position = transform.position + motion;
            isGrounded = Physics.OnFloor(gameObject);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Lifts the object onto the floor; true when it stands there.
        internal static bool OnFloor(GameObject go)
        {
            Collider box = go.GetComponents<Collider>().FirstOrDefault(c => !c.isTrigger);
            float half = box == null ? 0f : box.size.y / 2;
            Vector3 p = go.transform.position;
            if (p.y - half > 0.001f) return false;
            go.transform.position = new Vector3(p.x, half, p.z);
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float? t = c.Entry(ray);
                if (t < best) { best = t.Value; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity = body.velocity + gravity * Time.deltaTime;
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.deltaTime);
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                if (OnFloor(body.gameObject) && body.velocity.y < 0)
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
            }

            Collider[] all = Object.FindObjectsOfType<Collider>();
            foreach (Collider c in all)
            {
                if (!c.placed) { c.lastPosition = c.transform.position; c.placed = true; }
                c.velocity = (c.transform.position - c.lastPosition) * (1f / Time.deltaTime);
                c.lastPosition = c.transform.position;
            }

            // Only pairs with a moving body in them touch, as in the engine.
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all)
                foreach (Collider b in all)
                    if (a.id < b.id && a.gameObject != b.gameObject && (Moves(a) || Moves(b)) && a.Overlaps(b))
                        now.Add((a, b));

            foreach (var pair in now.Where(p => !touching.Contains(p)))
                Report(pair, "Enter");
            foreach (var pair in now.Where(p => touching.Contains(p)))
                Report(pair, "Stay");
            foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Item1.IsDestroyed && !p.Item2.IsDestroyed))
                Report(pair, "Exit");
            touching = now;
        }

        static bool Moves(Collider c) => c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null;

        static void Report((Collider a, Collider b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                // Triggers get no Stay message here, while Unity calls OnTriggerStay every physics
                // step.
                if (phase == "Stay") return;
                pair.a.gameObject.SendMessage("OnTrigger" + phase, pair.b);
                pair.b.gameObject.SendMessage("OnTrigger" + phase, pair.a);
                return;
            }
            // Unity's Collision.impulse is the impulse that resolved the contact, but here it is
            // just the relative velocity of the two boxes.
            Vector3 relative = pair.a.velocity - pair.b.velocity;
            pair.a.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = pair.b.gameObject, impulse = relative });
            pair.b.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = pair.a.gameObject, impulse = relative });
        }
    }
}
