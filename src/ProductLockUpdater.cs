/*
 * SetlockState hides this object's renderer, its collider and its first child's renderer, clears
 * dualLock and returns false.
 */
using UnityEngine;

public class ProductLockUpdater : MonoBehaviour {

    private bool locked;
    private bool dualLock;
    private GameObject myGameObject;

	void Start () {
        myGameObject = gameObject;
	}
	
	void Update () {
	}

    void LateUpdate()
    {
    }

    private bool SetlockState()
    {
        bool check = false;
        myGameObject.renderer.enabled = false;
        myGameObject.GetComponent<Collider>().enabled = false;
        // Throws if the object has no Collider or no child.
        myGameObject.transform.GetChild(0).gameObject.renderer.enabled = false;
        dualLock = false;

        return check;
    }
}
