// Stand-in for the Unity engine's Vector4: a four-component vector, convertible to and from Vector2 and Vector3.
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public Vector4(float x, float y, float z) { this.x = x; this.y = y; this.z = z; this.w = 0f; }

		public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

		public override bool Equals(object other) { return other is Vector4 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", " + Mathf.Format(z, "F1") + ", " + Mathf.Format(w, "F1") + ")"; }

		/// <summary>
		/// Unary minus is the only arithmetic here; Unity's Vector4 also adds, subtracts,
		/// multiplies, divides and compares with ==.
		/// </summary>
		public static Vector4 operator -(Vector4 a) { return new Vector4(-a.x, -a.y, -a.z, -a.w); }

		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector2(Vector4 v) { return new Vector2(v.x, v.y); }
	}
}
