/*
 * Loads the start scene when a press begins on this object's collider, found by a main-camera
 * raycast up to 1000 units.
 */
using UnityEngine;

public class BeltalixCreditExitButton : MonoBehaviour {
    bool clicklean;
	void Start () {
	
	}
	
	void Update () {
        if (Input.GetMouseButton(0))
        {
            // clicklean latches the press, so a held button tests for a hit only once.
            if(!clicklean)
            {
                clicklean = true;
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
                {
                    if (hit.collider.gameObject == gameObject)
                    {
                        Application.LoadLevel(BaseComponentsSettings.appStartScene);
                    }
                }
            }
        }
        else if (clicklean)
        {
            clicklean = false;
        }
    }
}
