// Stand-in for the Unity engine's MeshCollider: the triangles of a mesh in world space, hit from either side, giving the triangle, its barycentric weights and the uv at the point.
namespace UnityEngine
{
	public sealed class MeshCollider : Collider
	{
		Mesh meshValue;

		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }

		// as Unity: added beside a MeshFilter, it takes the filter's mesh
		internal override void EngineAdded()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf != null) meshValue = mf.sharedMesh;
		}

		internal override Bounds WorldBounds()
		{
			if (IsNull(meshValue) || meshValue.verts.Length == 0) return base.WorldBounds();
			Matrix4x4 m = transform.localToWorldMatrix;
			Bounds b = new Bounds(m.MultiplyPoint3x4(meshValue.verts[0]), Vector3.zero);
			foreach (Vector3 v in meshValue.verts) b.Encapsulate(m.MultiplyPoint3x4(v));
			return b;
		}

		// Moller-Trumbore against every triangle, keeping the nearest
		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (IsNull(meshValue)) return false;
			Vector3[] local = meshValue.verts;
			int[] tris = meshValue.tris;
			Vector2[] uvs = meshValue.uvs;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3[] w = new Vector3[local.Length];
			for (int i = 0; i < local.Length; i++) w[i] = m.MultiplyPoint3x4(local[i]);
			Vector3 o = ray.origin, d = ray.direction;
			const float edge = 1e-5f;
			float best = maxDistance;
			bool found = false;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 v0 = w[tris[i]], e1 = w[tris[i + 1]] - v0, e2 = w[tris[i + 2]] - v0;
				Vector3 p = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-12f) continue;
				float inv = 1f / det;
				Vector3 s = o - v0;
				float u = Vector3.Dot(s, p) * inv;
				if (u < -edge || u > 1f + edge) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float v = Vector3.Dot(d, q) * inv;
				if (v < -edge || u + v > 1f + edge) continue;
				float t = Vector3.Dot(e2, q) * inv;
				if (t < 0f || t > best) continue;
				best = t;
				found = true;
				Vector3 n = Vector3.Cross(e1, e2).normalized;
				hit.m_Collider = this;
				hit.m_Distance = t;
				hit.m_Point = ray.GetPoint(t);
				hit.m_Normal = Vector3.Dot(n, d) > 0f ? -n : n;
				hit.m_FaceID = i / 3;
				hit.m_Barycentric = new Vector3(1f - u - v, u, v);
				hit.m_UV = uvs.Length == local.Length && uvs.Length > 0
					? uvs[tris[i]] * (1f - u - v) + uvs[tris[i + 1]] * u + uvs[tris[i + 2]] * v
					: Vector2.zero;
			}
			return found;
		}
	}
}
