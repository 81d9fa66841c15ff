// Stand-in for Unity's physics and camera (Unity itself can't be had here): colliders as axis-aligned
// boxes, raycasts to the nearest one, trigger messages, and a plain top-down camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        /// <summary>
        /// Half the size of the box that the shape fills, before it is placed at the centre.
        /// </summary>
        internal abstract Vector3 Extents { get; }

        internal Vector3 Min => transform.position + center - Extents;
        internal Vector3 Max => transform.position + center + Extents;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
            return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
        }

        /// <summary>
        /// The distance along the ray to the box, by the slab method.
        /// </summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            Vector3 min = Min, max = Max;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (System.Math.Abs(d) < 1e-6f)
                {
                    if (o < min[i] || o > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size * 0.5f;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Vector3 Extents => sharedMesh == null || sharedMesh.vertices.Length == 0 ? Vector3.zero :
            new Vector3(sharedMesh.vertices.Max(v => System.Math.Abs(v.x)), sharedMesh.vertices.Max(v => System.Math.Abs(v.y)), sharedMesh.vertices.Max(v => System.Math.Abs(v.z)));
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var all = new List<Collider>();
            Engine.Each<Collider>(c => { if (c.enabled) all.Add(c); });
            return all;
        }

        /// <summary>
        /// The nearest enabled collider on an active object, triggers included.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if (c.Intersect(ray, out float d) && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c };
                }
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Each fixed step, pairs that overlap where one is a trigger get OnTriggerEnter on their first
        /// step together and OnTriggerStay while they stay.
        /// </summary>
        internal static void Step()
        {
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendAll(pair.Item1.gameObject, message, pair.Item2);
                Engine.SendAll(pair.Item2.gameObject, message, pair.Item1);
            }
            touching = now;
        }
    }

    /// <summary>
    /// A camera looking straight down: a screen point maps to the world x and z under the camera,
    /// 50 pixels to the unit, the camera over the centre of a 1920 by 1080 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 50;

        public static Camera main
        {
            get
            {
                Camera found = null;
                Engine.Each<Camera>(c => { if (found == null && c.gameObject.tag == "MainCamera") found = c; });
                return found;
            }
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(
            transform.position + new Vector3((p.x - 960) / PixelsPerUnit, 0, (p.y - 540) / PixelsPerUnit), Vector3.down);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) * PixelsPerUnit + 960, (p.z - transform.position.z) * PixelsPerUnit + 540, 0);
    }
}
