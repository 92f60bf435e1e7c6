// Stand-in for the Unity engine's Bounds: an axis-aligned box given by centre and extents.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
			m_Extents = (hi - lo) * 0.5f;
			m_Center = lo + m_Extents;
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-06f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t0 = (lo[i] - o[i]) / d[i], t1 = (hi[i] - o[i]) / d[i];
				if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
				if (t0 > tMin) tMin = t0;
				if (t1 < tMax) tMax = t1;
				if (tMin > tMax) return false;
			}
			if (tMax < 0f) return false;
			distance = float.IsNegativeInfinity(tMin) ? 0f : tMin;
			return true;
		}

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents); }
	}
}
