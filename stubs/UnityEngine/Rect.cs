// Stand-in for the Unity engine's Rect: a 2D rectangle given by position and size.
namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }

		/// <summary>
		/// Read-only here; setting an edge in Unity moves it, keeping the opposite edge.
		/// </summary>
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector3 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

		public override string ToString() { return "(x:" + Mathf.Format(x, "F2") + ", y:" + Mathf.Format(y, "F2") + ", width:" + Mathf.Format(width, "F2") + ", height:" + Mathf.Format(height, "F2") + ")"; }
	}
}
