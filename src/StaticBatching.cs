/*
 * Merges this object's child meshes for static batching at start.
 */
using UnityEngine;

public class StaticBatching : MonoBehaviour {
	void Start () {
		StaticBatchingUtility.Combine(gameObject);
	}	
}
