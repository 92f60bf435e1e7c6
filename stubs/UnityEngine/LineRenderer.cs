// Stand-in for the Unity engine's LineRenderer: keeps its points (world or local), widths, and bounds around them.
namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		internal float startWidth = 1f, endWidth = 1f;
		bool worldSpace = true;

		// points kept when the count grows or shrinks, new ones at the origin
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, System.Math.Max(count, 0)); }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		internal override Bounds ComputeBounds()
		{
			if (positions.Length == 0) return new Bounds(transform.position, Vector3.zero);
			Matrix4x4 m = transform.localToWorldMatrix;
			Bounds b = new Bounds(worldSpace ? positions[0] : m.MultiplyPoint3x4(positions[0]), Vector3.zero);
			foreach (Vector3 p in positions) b.Encapsulate(worldSpace ? p : m.MultiplyPoint3x4(p));
			return b;
		}
	}
}
