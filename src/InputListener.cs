using UnityEngine;

/// <summary>
/// Reads the pointer each frame and raycasts from the camera it sits on. IsClicked is raised once
/// when a press begins, with the object under the pointer or null, and IsNotClicked on release,
/// with the object and hit of that press.
/// </summary>
public class InputListener : MonoBehaviour {
	
	private Camera ortoCam;
	private GameObject pressedObject;
	private RaycastHit pressedHit;
	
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
		if (eventType == MouseEventType.IsClicked)
		{
			pressedObject = null;
			if (Physics.Raycast(OrtoCam().ScreenPointToRay(Input.mousePosition), out pressedHit, Mathf.Infinity))
			{
				pressedObject = pressedHit.collider.gameObject;
			}
		}
		
		InputManager.Instance.RaiseMouseEvent(pressedObject,eventType,ButtonType.leftMouse,pressedHit);
	}
}
