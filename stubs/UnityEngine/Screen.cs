// Stand-in for the Unity engine's Screen: the size the Driver sets (1024 x 768 unless told otherwise).
namespace UnityEngine
{
	public static class Screen
	{
		internal static int screenWidth = 1024, screenHeight = 768;
		public static int width { get { return screenWidth; } }
		public static int height { get { return screenHeight; } }
		public static float dpi { get { return 132f; } }
		public static int sleepTimeout { get; set; }
	}
}
