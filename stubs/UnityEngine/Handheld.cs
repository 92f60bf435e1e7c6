// Stand-in for the Unity engine's Handheld: the device calls; a full-screen movie is only logged, and it is over at once.
namespace UnityEngine
{
	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
