/*
 * Keeps this object trailing a target: each frame it eases toward a point height units above and
 * distance units behind the target, or ahead when followBehind is false, and turns to face the
 * target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;
	public bool smoothRotation = true;
	public bool followBehind = true;
	public float rotationDamping = 10.0f;
	
	/**
	 * Update is called once per frame.
	 */	
	void Update () {
		Vector3 wantedPosition;
		if(followBehind)
			wantedPosition = target.TransformPoint(0.0f, height, -distance);
		else
			wantedPosition = target.TransformPoint(0.0f, height, distance);
		// With damping 5 at 50 frames a second, each frame covers a tenth of the gap.
		transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * damping);
		
		if(smoothRotation) {
			Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
			transform.rotation = Quaternion.Slerp (transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
		}
		else
			transform.LookAt(target, target.up);
	}
}
