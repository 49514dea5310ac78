// Stand-in for the Unity engine (UnityEngine): 2D colliders as rectangles, no physics simulation.
// A raycast finds the active, enabled box colliders whose rectangle (size, centred on the object's
// position) holds the origin; the direction is ignored (the game casts with zero).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!c.isActiveAndEnabled) continue;
                Vector2 centre = c.transform.position;
                if (Mathf.Abs(origin.x - centre.x) <= c.size.x / 2 && Mathf.Abs(origin.y - centre.y) <= c.size.y / 2)
                    hits.Add(new RaycastHit2D { collider = c });
            }
            return hits.ToArray();
        }
    }
}
