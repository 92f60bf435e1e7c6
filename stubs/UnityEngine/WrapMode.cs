// Stand-in for the Unity engine's WrapMode: what an animation does when its time runs past the clip's end.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
