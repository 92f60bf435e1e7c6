using UnityEngine;

/// <summary>
/// A cogwheel the player moves: picked up on press, it follows the pointer until release.
/// </summary>
public class A0029_Cogwheel : A0029_UserInputHandler
{
	private static A0029_Cogwheel instance;
	private bool held = false;

	public static A0029_Cogwheel Instance
	{
		get { return instance;}
	}

	void Awake ()
	{
		instance = this;
	}

	public override void OnPress ()
	{
		// A disabled cogwheel is not picked up.
		held = enabled;
	}

	public override void OnDrag (Vector2 screenPos)
	{
		if (held && enabled) {
			// The cogwheel keeps its depth; only x and y follow the pointer.
			Camera cam = Camera.main;
			Vector3 p = cam.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, transform.position.z - cam.transform.position.z));
			transform.position = new Vector3 (p.x, p.y, transform.position.z);
		}
	}

	public override void OnDrag (Vector2 screenPos, Vector2 screenDelta)
	{
		OnDrag (screenPos);
	}

	public override void OnRelease (Vector3 delta)
	{
		held = false;
	}

	/// <summary>
	/// Turns input on or off for every cogwheel in the scene.
	/// </summary>
	public void EnableAll (bool enable)
	{
		foreach (A0029_Cogwheel wheel in FindObjectsOfType (typeof(A0029_Cogwheel))) {
			wheel.enabled = enable;
		}
	}
}
