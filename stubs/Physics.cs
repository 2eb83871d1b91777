// Stand-in for the Unity engine's physics: SphereColliders and a swept-sphere cast against them.
using System.Linq;

namespace UnityEngine
{
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Every active SphereCollider on a layer in layerMask that a sphere of the given radius
        /// touches while moving maxDistance along direction from origin.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            direction = Vector3.Normalize(direction);
            return Object.FindObjectsByType<SphereCollider>(FindObjectsSortMode.None)
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
                .Where(c =>
                {
                    var along = System.Math.Clamp(Vector3.Dot(c.transform.position - origin, direction), 0, maxDistance);
                    return Vector3.Distance(origin + direction * along, c.transform.position) <= radius + c.radius;
                })
                .Select(c => new RaycastHit { transform = c.transform }).ToArray();
        }
    }
}
