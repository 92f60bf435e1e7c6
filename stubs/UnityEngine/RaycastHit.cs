// Stand-in for the Unity engine's RaycastHit: what a ray struck, where, and (on a mesh) which triangle and uv.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point, m_Normal, m_Barycentric;
		internal float m_Distance;
		internal Vector2 m_UV;
		internal int m_FaceID;

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public float distance { get { return m_Distance; } }
		// set only for a MeshCollider: the triangle (index into triangles / 3), the barycentric weights of its
		// three corners, and the uv at the point
		public int triangleIndex { get { return m_Collider is MeshCollider ? m_FaceID : -1; } }
		public Vector3 barycentricCoordinate { get { return m_Barycentric; } }
		public Vector2 textureCoord { get { return m_UV; } }
	}
}
