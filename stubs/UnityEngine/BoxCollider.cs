// Stand-in for the Unity engine's BoxCollider: a box in the object's local space, sized to its mesh when added.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		Vector3 centerValue = Vector3.zero, sizeValue = Vector3.one;

		public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

		// as Unity: added beside a MeshFilter with a mesh, the box takes the mesh's local bounds
		internal override void EngineAdded()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf == null || IsNull(mf.sharedMesh)) return;
			centerValue = mf.sharedMesh.bounds.center;
			sizeValue = mf.sharedMesh.bounds.size;
		}

		Bounds LocalBox
		{
			get { return new Bounds(centerValue, new Vector3(Mathf.Abs(sizeValue.x), Mathf.Abs(sizeValue.y), Mathf.Abs(sizeValue.z))); }
		}

		internal override Bounds WorldBounds() { return Renderer.TransformBounds(transform.localToWorldMatrix, LocalBox); }

		// the ray goes into the box's local space (an oriented, scaled box there is axis-aligned) for a slab test
		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 scale = transform.lossyScale;
			if (scale.x == 0f || scale.y == 0f || scale.z == 0f) return false;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Bounds box = LocalBox;
			Vector3 min = box.min, max = box.max;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			Vector3 faceNormal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(d[axis]) < 1e-12f)
				{
					if (o[axis] < min[axis] || o[axis] > max[axis]) return false;
					continue;
				}
				float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tEnter)
				{
					tEnter = t1;
					faceNormal = Vector3.zero;
					faceNormal[axis] = d[axis] > 0f ? -1f : 1f;
				}
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			if (tEnter < 0f || tEnter > maxDistance) return false;
			// normals go to world space through the inverse transpose of the local-to-world matrix
			Vector3 n = new Vector3(
				toLocal.m00 * faceNormal.x + toLocal.m10 * faceNormal.y + toLocal.m20 * faceNormal.z,
				toLocal.m01 * faceNormal.x + toLocal.m11 * faceNormal.y + toLocal.m21 * faceNormal.z,
				toLocal.m02 * faceNormal.x + toLocal.m12 * faceNormal.y + toLocal.m22 * faceNormal.z);
			hit.m_Collider = this;
			hit.m_Distance = tEnter;
			hit.m_Point = ray.GetPoint(tEnter);
			hit.m_Normal = n.normalized;
			return true;
		}
	}
}
