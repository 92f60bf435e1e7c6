using UnityEngine;

/// <summary>
/// Hands the pointer events that an InputListener reads on to everyone subscribed. Created on first
/// use, so it can be subscribed to as early as Awake.
/// </summary>
public class InputManager {
	
	public delegate void MouseEventHandler(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit);
	
	public event MouseEventHandler ThrowMouseEvent;
	
	private static InputManager instance;
	
	public static InputManager Instance
	{
		get
		{
			if (instance==null)
			{
				instance = new InputManager();
			}
			return instance;
		}
	}
	
	// triggeringObject is the object hit, or null when the pointer is over nothing.
	public void RaiseMouseEvent(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit)
	{
		if (ThrowMouseEvent!=null)
		{
			ThrowMouseEvent(triggeringObject,eventType,buttonType,hit);
		}
	}
}
