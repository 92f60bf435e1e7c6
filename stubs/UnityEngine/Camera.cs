// Stand-in for the Unity engine's Camera: perspective or orthographic projection through its normalised viewport rect, conversions between world, viewport and screen points, picking rays, and Camera.main.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float fov = 60f, nearPlane = 0.3f, farPlane = 1000f, orthoSize = 5f;
		bool ortho;
		Rect viewport = new Rect(0f, 0f, 1f, 1f);

		public float nearClipPlane { get { return nearPlane; } set { nearPlane = value; } }
		public float farClipPlane { get { return farPlane; } set { farPlane = value; } }
		public float near { get { return nearPlane; } set { nearPlane = value; } }
		public float far { get { return farPlane; } set { farPlane = value; } }
		public bool orthographic { get { return ortho; } set { ortho = value; } }
		public float orthographicSize { get { return orthoSize; } set { orthoSize = value; } }

		// the viewport rect clamped to the screen, in pixels
		public Rect pixelRect
		{
			get
			{
				float x0 = Mathf.Clamp01(viewport.x), y0 = Mathf.Clamp01(viewport.y);
				float x1 = Mathf.Clamp01(viewport.x + viewport.width), y1 = Mathf.Clamp01(viewport.y + viewport.height);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
			}
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		// the camera's local frame (x right, y up, z forward) with z the depth in front of the camera
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

		// half the size of the view at depth z
		Vector2 HalfExtent(float z)
		{
			float h = ortho ? orthoSize : Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			// a perspective divide by the depth, as the projection does (points behind the camera mirror)
			Vector2 half = ortho ? HalfExtent(0f) : HalfExtent(1f) * c.z;
			return new Vector3((c.x / half.x + 1f) * 0.5f, (c.y / half.y + 1f) * 0.5f, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreen(WorldToViewportPoint(position)); }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent(position.z);
			return FromCamera(new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		Vector3 ViewportToScreen(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		// starts on the near plane at the pixel; perspective rays leave from the eye through it, orthographic ones
		// go along the camera's forward
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 start = ViewportToWorldPoint(new Vector3(v.x, v.y, nearPlane));
			return new Ray(start, ortho ? transform.forward : start - transform.position);
		}

		// false when the box lies wholly outside one plane of the view frustum
		internal bool InFrustum(Bounds b)
		{
			Vector3 min = b.min, max = b.max;
			int[] outside = new int[6];
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = ToCamera(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z));
				Vector2 half = ortho ? HalfExtent(0f) : HalfExtent(1f) * c.z;
				if (c.x < -half.x) outside[0]++;
				if (c.x > half.x) outside[1]++;
				if (c.y < -half.y) outside[2]++;
				if (c.y > half.y) outside[3]++;
				if (c.z < nearPlane) outside[4]++;
				if (c.z > farPlane) outside[5]++;
			}
			return Array.IndexOf(outside, 8) < 0;
		}

		// the enabled cameras on active objects, in scene order
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cams = new List<Camera>();
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components)
						if (c is Camera && !IsNull(c) && ((Camera)c).isEnabled) cams.Add((Camera)c);
				}
				return cams.ToArray();
			}
		}

		// the first enabled camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		// set only while a camera renders; nothing renders here
		public static Camera current { get { return null; } }
	}
}
