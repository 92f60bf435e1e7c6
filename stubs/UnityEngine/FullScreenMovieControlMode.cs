// Stand-in for the Unity engine's FullScreenMovieControlMode: how the user may control a full-screen movie.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
}
