/*
 * Makes the waiting passenger's spawner a touch target: while activated it listens at GUI
 * priority, claims touches that pick its own object and, on release over it, tells the first
 * child's Passenger it was touched.
 */
using UnityEngine;

public class PassengerSpawner : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    public void Activate() {
        TouchManager.AddListener((int)TouchPriority.GUIControls, this);
    }

    public void Deactivate() {
        TouchManager.RemoveListener(this);
    }

    public bool OnFingerDown(int fingerIndex, Vector2 fingerPos) {
        GameObject hit = Utils.PickObject(fingerPos);

        if (gameObject == null)
            return false;
        
        if (hit == gameObject)
            return true;
        else
            return false;
    }

    public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        GameObject hit = Utils.PickObject(fingerPos);

        if (hit == gameObject) {
            // The passenger must be the spawner's first child.
            transform.GetChild(0).GetComponent<Passenger>().passengerWasTouched();

            return true;
        } else {
            return false;
        }
    }

}
