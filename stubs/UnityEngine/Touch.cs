// Stand-in for the Unity engine's Touch: one finger on the screen, as the Driver feeds it.
namespace UnityEngine
{
	public struct Touch
	{
		internal int id;
		internal Vector2 pos, delta;
		internal TouchPhase touchPhase;
		internal int taps;

		public int fingerId { get { return id; } }
		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public TouchPhase phase { get { return touchPhase; } }
	}
}
