/*
 * Rocks an object about its x axis while its first child's renderer is visible, restarting from
 * the starting rotation each time it comes back into view.
 */
using UnityEngine;

public class SwayingObject : MonoBehaviour {
    private Quaternion origRot;
    private bool isActive;
    private Renderer r;

    public float Speed = 1.0f;
    public float Amplitude = 0.05f;

    void Awake() {
        // The rotation each new sighting starts the sway from.
        origRot = transform.rotation;
        r = transform.GetChild(0).renderer;
    }

    void Update() {
        if (r.isVisible) {
            if (!isActive) {
                isActive = true;
                gameObject.transform.rotation = origRot;
            } else {
                // Each frame adds cos(time * Speed) * Amplitude degrees, so with the default 0.05
                // a frame turns at most 0.05 degrees.
                gameObject.transform.Rotate(Mathf.Cos(Time.time * Speed) * Amplitude, 0, 0);
            }
        } else {
            isActive = false;
        }
    }
}
