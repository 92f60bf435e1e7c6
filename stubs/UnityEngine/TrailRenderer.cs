// Stand-in for the Unity engine's TrailRenderer: the trail's lifetime and widths.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		float timeValue = 5f, startWidthValue = 1f, endWidthValue;

		public float time { get { return timeValue; } set { timeValue = value; } }
		public float startWidth { get { return startWidthValue; } set { startWidthValue = value; } }
		public float endWidth { get { return endWidthValue; } set { endWidthValue = value; } }
	}
}
