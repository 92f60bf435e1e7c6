using UnityEngine;

/// <summary>
/// One button of a group of mode buttons (its siblings): the selected one shows opaque, the others
/// faded.
/// </summary>
public class GUI_ModeSwitchButton : MonoBehaviour
{
	public void Select (bool select)
	{
		if (select) {
			foreach (GUI_ModeSwitchButton button in transform.parent.GetComponentsInChildren<GUI_ModeSwitchButton> ()) {
				if (button != this) {
					button.Select (false);
				}
			}
		}

		Color c = renderer.material.color;
		renderer.material.color = new Color (c.r, c.g, c.b, select ? 1f : 0.5f);
	}
}
