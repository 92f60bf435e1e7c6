// Stand-in for the Unity engine's TextureFormat: the pixel formats src/ asks for.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}
}
