// Stand-in for the Unity engine's Mesh: vertices, uv, normals and triangles with Unity's checks, and the bounds.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] verts = new Vector3[0];
		internal Vector2[] uvs = new Vector2[0];
		Vector3[] norms = new Vector3[0];
		internal int[] tris = new int[0];
		Bounds localBounds;
		// the MeshFilter that instantiated this mesh through its `mesh` property (not copied by Instantiate)
		internal Object owner;

		internal Mesh Copy(string copyName)
		{
			Mesh m = new Mesh();
			m.verts = (Vector3[])verts.Clone();
			m.uvs = (Vector2[])uvs.Clone();
			m.norms = (Vector3[])norms.Clone();
			m.tris = (int[])tris.Clone();
			m.localBounds = localBounds;
			m.name = copyName;
			return m;
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				foreach (int i in tris)
					if (i >= value.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				if (uvs.Length > 0 && uvs.Length != value.Length) System.Array.Resize(ref uvs, value.Length);
				if (norms.Length > 0 && norms.Length != value.Length) System.Array.Resize(ref norms, value.Length);
				verts = (Vector3[])value.Clone();
			}
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set
			{
				value = value ?? new Vector2[0];
				if (value.Length != 0 && value.Length != verts.Length)
				{
					Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
					return;
				}
				uvs = (Vector2[])value.Clone();
			}
		}

		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set { SetTriangles(value ?? new int[0]); }
		}

		void SetTriangles(int[] value)
		{
			if (value.Length % 3 != 0)
			{
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return;
			}
			foreach (int i in value)
				if (i < 0 || i >= verts.Length)
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
					return;
				}
			tris = (int[])value.Clone();
			RecalculateBounds();
		}

		// a strip is turned into a triangle list: every other triangle flips its winding, degenerate ones are dropped
		public void SetTriangleStrip(int[] triangles, int submesh)
		{
			if (submesh != 0)
			{
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			for (int i = 0; triangles != null && i + 2 < triangles.Length; i++)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				if (a == b || b == c || a == c) continue;
				if ((i & 1) == 0) list.AddRange(new int[] { a, b, c });
				else list.AddRange(new int[] { b, a, c });
			}
			SetTriangles(list.ToArray());
		}

		public Bounds bounds { get { return localBounds; } set { localBounds = value; } }

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { localBounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			localBounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// area-weighted face normals summed per vertex; Unity's front faces are clockwise, so the normal is (b-a)x(c-a)
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}
}
