/*
 * Applies the public rq value as this renderer's material render queue at Start.
 */
using UnityEngine;

public class Zindex : MonoBehaviour {
	public int rq;
	
	void Start () {
		renderer.material.renderQueue = rq;
	}
	
	void Update () {
	}
}
