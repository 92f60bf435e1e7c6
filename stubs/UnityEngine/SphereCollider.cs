// Stand-in for the Unity engine's SphereCollider: a sphere around a local centre, its radius scaled by the largest lossy scale component.
namespace UnityEngine
{
	public sealed class SphereCollider : Collider
	{
		Vector3 centerValue = Vector3.zero;
		float radiusValue = 0.5f;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public float radius { get { return radiusValue; } set { radiusValue = value; } }

		Vector3 WorldCenter { get { return transform.TransformPoint(centerValue); } }

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Mathf.Abs(radiusValue) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 toCenter = c - ray.origin;
			if (toCenter.sqrMagnitude <= r * r) return false;
			float along = Vector3.Dot(toCenter, ray.direction);
			float disc = along * along - (toCenter.sqrMagnitude - r * r);
			if (disc < 0f) return false;
			float t = along - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance) return false;
			hit.m_Collider = this;
			hit.m_Distance = t;
			hit.m_Point = ray.GetPoint(t);
			hit.m_Normal = (hit.m_Point - c).normalized;
			return true;
		}
	}
}
