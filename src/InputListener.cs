using UnityEngine;

/// <summary>
/// Reads the pointer each frame and raycasts from the camera it sits on. IsClicked is raised once
/// when a press begins and IsNotClicked on release, each with the object under the pointer or null.
/// </summary>
public class InputListener : MonoBehaviour {
	
	private Camera ortoCam;
	
	void Awake()
	{
		ortoCam = gameObject.GetComponent<Camera>();
	}
	
	public Camera OrtoCam()
	{
		if (ortoCam==null)
		{
			ortoCam = Camera.main;
		}
		return ortoCam;
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Throw(MouseEventType.IsClicked);
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			Throw(MouseEventType.IsNotClicked);
		}
	}
	
	void Throw(MouseEventType eventType)
	{
		RaycastHit hit;
		GameObject triggeringObject = null;
		
		if (Physics.Raycast(OrtoCam().ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
		{
			triggeringObject = hit.collider.gameObject;
		}
		
		InputManager.Instance.RaiseMouseEvent(triggeringObject,eventType,ButtonType.leftMouse,hit);
	}
}
