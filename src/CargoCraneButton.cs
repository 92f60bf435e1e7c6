/*
 * Crane button that switches its face to CargoCraneButtonNew when needed, pops in at once, and
 * reports releases to the parent CargoCrane.
 */
using UnityEngine;

public class CargoCraneButton : NiceButton
{
    public void showButton()
    {
      if (getButtonFace() != "CargoCraneButtonNew") {
			setButtonFace( "CargoCraneButtonNew");
		}
		show(0f);	
    }
    public override void buttonReleased() {
        transform.parent.GetComponent<CargoCrane>().craneButtonPressed();
    }
}
