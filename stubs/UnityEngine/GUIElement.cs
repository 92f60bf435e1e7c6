// Stand-in for the Unity engine's GUIElement: a screen-space element placed by its transform in viewport units (position is its centre, scale its size as a fraction of the screen), plus a pixel inset.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		internal virtual Rect PixelInset { get { return new Rect(0f, 0f, 0f, 0f); } }

		public Rect GetScreenRect() { return GetScreenRect(null); }

		// within the camera's pixel rect, or the whole screen without a camera
		public Rect GetScreenRect(Camera camera)
		{
			Rect area = camera != null ? camera.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
			Vector3 pos = transform.position, scale = transform.lossyScale;
			float w = scale.x * area.width, h = scale.y * area.height;
			Rect inset = PixelInset;
			return new Rect(area.x + pos.x * area.width - w * 0.5f + inset.x, area.y + pos.y * area.height - h * 0.5f + inset.y, w + inset.width, h + inset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }

		public bool HitTest(Vector3 screenPosition, Camera camera) { return GetScreenRect(camera).Contains(screenPosition); }
	}
}
