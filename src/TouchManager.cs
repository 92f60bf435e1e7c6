using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// Reads the fingers once a frame (the mouse is finger 0 when there are no touches) and turns them
/// into finger down, move and up (with the time held), taps, drags and two-finger pinches. Each
/// event calls the listeners' method of its name (OnTap, OnFingerDown, OnFingerUp, OnFingerMove,
/// OnFingerDragBegin, OnFingerDragMove, OnFingerDragEnd, OnPinchMove), highest priority first,
/// until one returns true. Sits on one object in each scene that takes touches.
/// </summary>
public class TouchManager : MonoBehaviour {
	// A finger that moves this many pixels from where it went down is dragging and no longer taps.
	const float dragThreshold = 5f;
	// A release later than this after the press is no tap.
	const float tapMaxTime = 0.5f;

	class Listener {
		public MonoBehaviour target;
		public int priority;
		public int order;
	}

	class Finger {
		public Vector2 startPos;
		public Vector2 lastPos;
		public float startTime;
		public bool dragging;
	}

	static List<Listener> listeners = new List<Listener>();
	static int registrations;
	static Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>();

	Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
	float pinchDistance = -1f;

	public static void AddListener(TouchType type, MonoBehaviour listener) {
		AddListener((int)type, listener);
	}

	public static void AddListener(GESTURE_TYPES type, MonoBehaviour listener) {
		AddListener((int)type, listener);
	}

	/// <summary>
	/// Priorities are TouchPriority's values. A listener added again keeps its place and takes the
	/// new priority, so it is never called twice for one event.
	/// </summary>
	public static void AddListener(int priority, MonoBehaviour listener) {
		Listener l = listeners.Find(x => ReferenceEquals(x.target, listener));
		if (l == null) {
			l = new Listener();
			l.target = listener;
			l.order = registrations++;
			listeners.Add(l);
		}
		l.priority = priority;
		listeners.Sort((a, b) => a.priority != b.priority ? b.priority.CompareTo(a.priority) : a.order.CompareTo(b.order));
	}

	public static void RemoveListener(MonoBehaviour listener) {
		listeners.RemoveAll(x => ReferenceEquals(x.target, listener));
	}

	void Update() {
		List<int> seen = new List<int>();
		if (Input.touchCount > 0) {
			foreach (Touch t in Input.touches) {
				seen.Add(t.fingerId);
				UpdateFinger(t.fingerId, t.position, t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			}
		} else if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)) {
			seen.Add(0);
			UpdateFinger(0, Input.mousePosition, !Input.GetMouseButton(0));
		}
		// A finger that is gone without an end is lifted where it was last seen.
		foreach (int id in new List<int>(fingers.Keys)) {
			if (!seen.Contains(id)) {
				UpdateFinger(id, fingers[id].lastPos, true);
			}
		}
		UpdatePinch();
	}

	void UpdateFinger(int id, Vector2 pos, bool lifted) {
		Finger f;
		if (!fingers.TryGetValue(id, out f)) {
			f = new Finger();
			f.startPos = f.lastPos = pos;
			f.startTime = Time.realtimeSinceStartup;
			fingers[id] = f;
			Send("OnFingerDown", id, pos);
		} else if (pos != f.lastPos) {
			Vector2 delta = pos - f.lastPos;
			f.lastPos = pos;
			Send("OnFingerMove", id, pos);
			if (f.dragging) {
				Send("OnFingerDragMove", id, pos, delta);
			} else if ((pos - f.startPos).magnitude > dragThreshold) {
				f.dragging = true;
				Send("OnFingerDragBegin", id, pos, f.startPos);
			}
		}
		if (lifted) {
			fingers.Remove(id);
			float timeHeldDown = Time.realtimeSinceStartup - f.startTime;
			if (f.dragging) {
				Send("OnFingerDragEnd", id, pos);
			}
			Send("OnFingerUp", id, pos, timeHeldDown);
			if (!f.dragging && timeHeldDown <= tapMaxTime) {
				Send("OnTap", pos);
			}
		}
	}

	void UpdatePinch() {
		if (fingers.Count != 2) {
			pinchDistance = -1f;
			return;
		}
		List<Finger> two = new List<Finger>(fingers.Values);
		float distance = (two[0].lastPos - two[1].lastPos).magnitude;
		if (pinchDistance >= 0f && distance != pinchDistance) {
			Send("OnPinchMove", two[0].lastPos, two[1].lastPos, distance - pinchDistance);
		}
		pinchDistance = distance;
	}

	/// <summary>
	/// Listeners removed during the call are skipped, added ones wait for the next event, and
	/// destroyed ones are dropped.
	/// </summary>
	static bool Send(string method, params object[] args) {
		foreach (Listener l in listeners.ToArray()) {
			if (!listeners.Contains(l)) {
				continue;
			}
			if (l.target == null) {
				listeners.Remove(l);
				continue;
			}
			MethodInfo m = Handler(l.target.GetType(), method, args.Length);
			if (m == null) {
				continue;
			}
			object handled;
			try {
				handled = m.Invoke(l.target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (handled is bool && (bool)handled) {
				return true;
			}
		}
		return false;
	}

	static MethodInfo Handler(System.Type type, string method, int argumentCount) {
		string key = type.FullName + "." + method;
		MethodInfo found;
		if (handlers.TryGetValue(key, out found)) {
			return found;
		}
		for (System.Type t = type; t != null && found == null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == method && m.GetParameters().Length == argumentCount) {
					found = m;
					break;
				}
			}
		}
		handlers[key] = found;
		return found;
	}
}
