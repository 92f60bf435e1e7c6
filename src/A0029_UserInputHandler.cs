using UnityEngine;

/// <summary>
/// Base of the pieces A0029_InputScriptMultiple hands the pointer to: press, drag and release.
/// </summary>
public class A0029_UserInputHandler : MonoBehaviour
{
	public virtual void OnPress ()
	{}

	public virtual void OnDrag (Vector2 screenPos)
	{}

	public virtual void OnDrag (Vector2 screenPos, Vector2 screenDelta)
	{}

	// The mouse passes a world delta, touch a screen delta.
	public virtual void OnRelease (Vector3 delta)
	{}
}
