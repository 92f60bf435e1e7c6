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
		// set only for a MeshCollider: the uv at the point
		public Vector2 textureCoord { get { return m_UV; } }
	}
}
