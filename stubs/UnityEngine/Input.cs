// Stand-in for the Unity engine's Input: the pointer, touches and keys of this frame, as the Driver feeds them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is read from a device, unlike Unity: the host writes these fields and calls
	/// SetTouch, and after EndFrame a surviving touch reads Stationary with zero delta until
	/// SetTouch moves it.
	/// </summary>
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static List<Touch> touchList = new List<Touch>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = new bool[3]; down = new bool[3]; up = new bool[3];
			touchList.Clear();
			keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
		}

		// after a frame: this frame's presses and releases are over, ended touches leave
		internal static void EndFrame()
		{
			down = new bool[3]; up = new bool[3];
			keysDown.Clear(); keysUp.Clear();
			touchList.RemoveAll(t => t.touchPhase == TouchPhase.Ended || t.touchPhase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.touchPhase = TouchPhase.Stationary;
				t.delta = Vector2.zero;
				touchList[i] = t;
			}
		}

		internal static void SetTouch(int id, TouchPhase phase, Vector2 position)
		{
			int index = touchList.FindIndex(t => t.id == id);
			Touch touch = index >= 0 ? touchList[index] : new Touch { id = id, pos = position, taps = 1 };
			touch.delta = position - touch.pos;
			touch.pos = position;
			touch.touchPhase = phase;
			if (index >= 0) touchList[index] = touch; else touchList.Add(touch);
		}
	}
}
