// Stand-in for the Unity engine's physics and camera: colliders are axis-aligned boxes at their
// object's world position, rays hit the nearest one, triggers report overlaps that begin, and the
// camera looks straight down, so a screen point (x, y) is the world point (x, z).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are axis-aligned boxes: Raycast keeps the nearest box the ray enters within the
    /// layer mask, and StepTriggers reports only the trigger overlaps missing from last frame's
    /// touching set.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract bool GetBounds(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetBounds(out Vector3 min, out Vector3 max)
        {
            // Ignores the object's rotation and scale and has no center offset, unlike Unity's
            // BoxCollider.
            min = transform.position - size / 2;
            max = transform.position + size / 2;
            return true;
        }
    }

    /// <summary>
    /// The box around its mesh's vertices.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
            Vector3[] vertices = sharedMesh == null ? new Vector3[0] : sharedMesh.vertices;
            if (vertices.Length == 0)
            {
                return false;
            }
            // The hit shape is this box around the vertices, not the mesh's triangles as in Unity,
            // and the object's rotation and scale are ignored.
            min = max = vertices[0];
            foreach (Vector3 v in vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            min += transform.position;
            max += transform.position;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// The point's place across the collider's box in x and z, each 0..1.
        /// </summary>
        public Vector2 textureCoord;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Includes the Ignore Raycast layer, unlike Unity, whose default mask leaves that
            // layer out.
            return Raycast(ray, out hitInfo, float.PositiveInfinity, ~0);
        }

        /// <summary>
        /// The nearest enabled collider of an active object on a layer in layerMask, within
        /// maxDistance. A ray that starts inside a box doesn't hit it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider collider in ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                if (collider.GetBounds(out Vector3 min, out Vector3 max) && Enter(ray, min, max, out float distance)
                    && distance <= maxDistance && distance < hitInfo.distance)
                {
                    Vector3 point = ray.origin + ray.direction * distance;
                    Vector3 size = max - min;
                    // Set for every collider type, unlike Unity, where only a MeshCollider hit
                    // carries texture coordinates from the mesh.
                    hitInfo = new RaycastHit
                    {
                        point = point,
                        distance = distance,
                        collider = collider,
                        textureCoord = new Vector2(size.x > 0 ? (point.x - min.x) / size.x : 0, size.z > 0 ? (point.z - min.z) / size.z : 0)
                    };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis];
                float d = ray.direction[axis];
                if (Math.Abs(d) < 1E-08f)
                {
                    if (o < min[axis] || o > max[axis])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o) / d;
                float t2 = (max[axis] - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            distance = enter;
            return enter >= 0 && enter <= exit;
        }

        static IEnumerable<Collider> ActiveColliders()
        {
            return Engine.ActiveObjects().SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled);
        }

        /// <summary>
        /// Sends OnTriggerEnter(other) to a trigger's object for each collider that has begun to
        /// overlap it since the last frame.
        /// </summary>
        internal static void StepTriggers()
        {
            List<Collider> colliders = ActiveColliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                if (!trigger.GetBounds(out Vector3 min, out Vector3 max))
                {
                    continue;
                }
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    if (other.GetBounds(out Vector3 otherMin, out Vector3 otherMax)
                        && min.x <= otherMax.x && otherMin.x <= max.x && min.y <= otherMax.y && otherMin.y <= max.y
                        && min.z <= otherMax.z && otherMin.z <= max.z)
                    {
                        now.Add((trigger, other));
                        if (!touching.Contains((trigger, other)))
                        {
                            // Only the trigger's object is told, and no Rigidbody is needed,
                            // whereas Unity tells both objects, needs a Rigidbody on one, and also
                            // sends OnTriggerStay and OnTriggerExit.
                            Engine.Message(trigger.gameObject, "OnTriggerEnter", other);
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Rust" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | (1 << layer));
        }
    }

    /// <summary>
    /// Looks straight down from its height.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera of the active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get { return Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.z, transform.position.y - position.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, transform.position.y - position.z, position.y);
        }
    }
}
