// Stand-in for the Unity engine's Physics: rays cast against the enabled colliders of active objects, filtered by the layer mask (by default every layer but 2, "Ignore Raycast").
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		// the nearest hit
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }

		// every collider the ray hits, nearest first (scene order among equals)
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components.ToArray())
				{
					Collider col = c as Collider;
					RaycastHit hit;
					if (col != null && col.InScene && col.Intersect(ray, distance, out hit)) hits.Add(hit);
				}
			}
			RaycastHit[] sorted = hits.ToArray();
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			System.Array.Sort(order, (a, b) => sorted[a].m_Distance != sorted[b].m_Distance ? sorted[a].m_Distance.CompareTo(sorted[b].m_Distance) : a.CompareTo(b));
			RaycastHit[] result = new RaycastHit[sorted.Length];
			for (int i = 0; i < order.Length; i++) result[i] = sorted[order[i]];
			return result;
		}
	}
}
