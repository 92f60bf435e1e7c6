// Stand-in for the Unity engine's LayerMask: a bit mask of layers, used as an int.
namespace UnityEngine
{
	public struct LayerMask
	{
	}
}
