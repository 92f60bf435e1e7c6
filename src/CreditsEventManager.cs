using UnityEngine;

/// <summary>
/// The credits: a press on their close button closes them and raises ClosedCreditsEvent.
/// </summary>
public class CreditsEventManager : MonoBehaviour
{
	public GameObject closeButton;

	public event System.Action ClosedCreditsEvent;

	private static CreditsEventManager instance;

	public static CreditsEventManager Instance
	{
		get { return instance;}
	}

	void Awake ()
	{
		instance = this;
		// Subscribed in Awake and removed in OnDestroy so no handler outlives the credits.
		InputManager.Instance.ThrowMouseEvent += MouseLogic;
	}

	private void MouseLogic (GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit)
	{
		if (eventType == MouseEventType.IsClicked && triggeringObject != null && triggeringObject == closeButton) {
			if (ClosedCreditsEvent != null) {
				ClosedCreditsEvent ();
			}
		}
	}

	void OnDestroy ()
	{
		InputManager.Instance.ThrowMouseEvent -= MouseLogic;
	}
}
