// Stand-in for the Unity engine's MeshRenderer: the renderer of the mesh in the object's MeshFilter.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
