using UnityEngine;

public class ForceHoldToFingerOrCenterOfScreen : MonoBehaviour
{
	private GameObject myGameObject;
	private Transform myTransform;
	
	void Start()
	{
		myGameObject = this.gameObject;
		myTransform = this.transform;
		
		myGameObject.renderer.material.renderQueue = 30002;
	}
	
	void Update()
	{
		if(Input.GetMouseButton(0))
		{
			Vector3 fromInput = Camera.main.ScreenToWorldPoint( Input.mousePosition );
			fromInput.z = myTransform.position.z;
			// Eases toward the finger at 10 times the smoothed frame time, keeping its own z so
			// draw order is unchanged.
			myTransform.position = Vector3.Lerp(myTransform.position, fromInput, Time.smoothDeltaTime * 10f);
		}
		else
		{
			// With no touch it drifts back toward the camera's x and y, i.e. screen centre, keeping
			// its own z as well.
			Vector3 centre = Camera.main.transform.position;
			centre.z = myTransform.position.z;
			myTransform.position = Vector3.Lerp(myTransform.position, centre, Time.smoothDeltaTime * 10f);
		}
	}
}
