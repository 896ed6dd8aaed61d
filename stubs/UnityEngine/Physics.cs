// Stand-in for the engine's physics, with no solver: ray and sphere casts against the axis-aligned
// bounds of colliders, a CharacterController that stands on the collider below it, and plain
// Rigidbody, Collision and LayerMask types. Contacts come from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The engine's built-in layers, then the project's own from 8 up.</summary>
        static readonly string[] layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Player", "PlayerWeapon", "PlayerProjectile", "Enemy"
        };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;

        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>World axis-aligned bounds of the collider's own box.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents,
                        new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return world;
            }
        }

        internal virtual Bounds LocalBounds() => default;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBounds() => new Bounds(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Bounds LocalBounds() => new Bounds(center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds LocalBounds() => sharedMesh == null ? default : sharedMesh.bounds;
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        public bool isGrounded { get; private set; }

        /// <summary>The applied motion over deltaTime.</summary>
        public Vector3 velocity { get; private set; }

        internal override Bounds LocalBounds() => new Bounds(center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));

        /// <summary>
        /// Moves the transform; a downward move stops on the top of the highest collider below the
        /// controller's center, which also lifts it out of a floor it sank into.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Bounds own = bounds;
            float bottom = own.min.y, floor = float.NegativeInfinity;
            own.center += new Vector3(motion.x, 0, motion.z);
            if (motion.y <= 0)
                foreach (Collider below in Physics.Colliders(~0).Where(c => !c.isTrigger && c.gameObject != gameObject))
                {
                    Bounds b = below.bounds;
                    if (Math.Abs(b.center.x - own.center.x) < b.extents.x + own.extents.x
                        && Math.Abs(b.center.z - own.center.z) < b.extents.z + own.extents.z
                        && b.max.y <= own.center.y && b.max.y >= bottom + motion.y)
                        floor = Math.Max(floor, b.max.y);
                }
            isGrounded = floor > float.NegativeInfinity;
            if (isGrounded)
                motion.y = floor - bottom;
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    /// <summary>Holds velocity, constraints and isKinematic; moves nothing.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
    }

    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>The nearest collider the ray enters, skipping one that contains its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(origin, 0, direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>Every collider that a sphere swept along the ray touches; one it overlaps at the start is at distance 0.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, maxDistance, layerMask).ToArray();

        static IEnumerable<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                if (radius == 0 && b.Contains(origin))
                    continue;
                b.Expand(2 * radius);
                float distance = b.Intersect(ray, out Vector3 normal);
                if (distance >= 0 && distance <= maxDistance)
                    yield return new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
            }
        }
    }
}
