// Stand-in for the Unity engine's AudioListener: the ears of the scene, a behaviour that can be switched on and off.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
