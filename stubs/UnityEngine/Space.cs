// Stand-in for the Unity engine's Space: world or the object's own axes.
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }
}
