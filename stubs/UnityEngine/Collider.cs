// Stand-in for the Unity engine's Collider: a shape that rays hit, enabled on its own, with world bounds.
namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		internal bool InScene { get { return !isDestroyed && isEnabled && owner != null && !owner.isAsset && owner.activeInHierarchy; } }

		// as Unity: a collider that is disabled or on an inactive object has empty bounds
		public Bounds bounds { get { return InScene ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// the nearest hit in front of the ray's origin within maxDistance; a ray starting inside a solid shape misses it
		internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}
	}
}
