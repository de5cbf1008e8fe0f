// Stand-in for the Unity engine: 2-D bodies and circle triggers, stepped at each fixed step.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2? target;

        public Vector2 position => transform.position;

        /// <summary>
        /// Velocity and gravity scale are only stored in this stub, so bodies move only by
        /// MovePosition, while Unity moves them by velocity and gravity.
        /// </summary>
        public Vector2 linearVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public bool freezeRotation { get; set; }

        // The body moves there at the next physics step.
        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        internal void Step()
        {
            if (target.HasValue)
            {
                transform.position = new Vector3(target.Value.x, target.Value.y, transform.position.z);
                target = null;
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y));
    }

    internal static class Physics2D
    {
        private static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        // Moves the bodies, then sends OnTriggerEnter2D to both objects of each pair that begins to overlap,
        // where one collider is a trigger and one object has a Rigidbody2D.
        internal static void Step()
        {
            List<CircleCollider2D> colliders = new List<CircleCollider2D>();
            foreach (GameObject gameObject in SceneRunner.objects.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }

                gameObject.GetComponent<Rigidbody2D>()?.Step();
                CircleCollider2D collider = gameObject.GetComponent<CircleCollider2D>();
                if (collider != null)
                {
                    colliders.Add(collider);
                }
            }

            HashSet<(CircleCollider2D, CircleCollider2D)> overlapping = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i];
                    CircleCollider2D b = colliders[j];
                    bool hasBody = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    float distance = ((Vector2)a.transform.position - b.transform.position).magnitude;
                    if (!(a.isTrigger || b.isTrigger) || !hasBody || distance >= a.worldRadius + b.worldRadius)
                    {
                        continue;
                    }

                    overlapping.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                }
            }

            // Only entering is reported here, while Unity also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            touching = overlapping;
        }
    }
}
