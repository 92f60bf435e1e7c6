/*
 * Tap target that, once Activate registers it, posts CargoBoxTouched with a null payload when a
 * finger lifts over this object.
 */
using UnityEngine;

public class CraneTouchArea : MonoBehaviour {

    public void Activate()
    {
        TouchManager.AddListener(TouchType.Tap, this);
    }

    public void Deactivate()
    {
        TouchManager.RemoveListener(this);
    }

	public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        GameObject go = Utils.PickObject(fingerPos);
        if (go == gameObject) { 
            Messenger<CargoControl>.postMessage(MessageType.CargoBoxTouched, null);
			return true;
		} else {
			return false;
		}
    }
}
