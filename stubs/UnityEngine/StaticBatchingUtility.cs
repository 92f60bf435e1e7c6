// Stand-in for the Unity engine's StaticBatchingUtility: marks the mesh renderers under a root as batched together; meshes, transforms and materials stay as they are.
namespace UnityEngine
{
	public sealed class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
			if (staticBatchRoot == null) return;
			foreach (MeshRenderer r in staticBatchRoot.GetComponentsInChildren<MeshRenderer>())
				if (r.GetComponent<MeshFilter>() != null && r.isEnabled) r.staticBatched = true;
		}
	}
}
