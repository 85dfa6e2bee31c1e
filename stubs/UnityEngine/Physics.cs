// Stand-in for the Unity engine (UnityEngine, UnityEngine.AI): camera, rays, box colliders, rigid bodies and navigation, plain.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                var cams = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled).ToList();
                // When no enabled camera is tagged MainCamera, this falls back to the first
                // enabled camera of any tag, unlike Unity, which returns null in that case.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var d = new Vector3((2 * pos.x / Screen.width - 1) * TanHalf * Aspect, (2 * pos.y / Screen.height - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var ray = new Ray(origin, direction);
            // Only BoxCollider components are tested, so a ray passes through every other collider
            // kind, unlike Unity, which hits all collider types.
            foreach (GameObject g in Engine.objects)
            {
                if ((layerMask & 1 << g.layer) == 0) continue;
                foreach (Component c in g.comps)
                    if (c is BoxCollider b && b.enabled && g.activeInHierarchy && RayHitsBox(b.bounds, ray, out float d) && d <= maxDistance
                        && (hitInfo.collider is null || d < hitInfo.distance))
                        hitInfo = new RaycastHit { collider = b, distance = d, point = ray.origin + ray.direction * d };
            }
            return !(hitInfo.collider is null);
        }

        static bool RayHitsBox(Bounds b, Ray r, out float dist)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            dist = near;
            return near <= far && near >= 0;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic;

        /// <summary>
        /// Applies only velocity and linear drag, with no gravity and no collisions, unlike Unity,
        /// where a new rigid body falls under gravity by default.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float radius = 0.5f, height = 2, speed = 3.5f, angularSpeed = 120;
        public int avoidancePriority = 50;
        Vector3? target;

        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Only stores the target and always returns true, and the agent never moves itself;
        /// desiredVelocity points straight at the target. Unity plans a path on the navmesh and
        /// steers the agent along it.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            return true;
        }

        public Vector3 desiredVelocity
        {
            get
            {
                return target.HasValue ? (target.Value - transform.position).normalized * speed : Vector3.zero;
            }
        }
    }
}
