/*
 * Pause button drawn as a GUI texture. A press counts only when a finger goes down on the texture
 * and comes back up on it, and then it posts PauseGame, which PauseController treats as a pause or
 * resume toggle.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    /// <summary>
    /// True from a finger down on the texture until the next finger up.
    /// </summary>
    bool buttonHasTouch;

    void Awake() {
        TouchManager.AddListener(TouchType.Tap, this);
    }

    public bool OnTap(Vector2 vecPosition) {
        // The listener is added in Awake and never removed, so an inactive button has to ignore
        // touches here.
        if (gameObject.active) {
            if (gameObject.guiTexture.HitTest(vecPosition)) {
                return true;
            }
        }
        return false;
    }

    public bool OnFingerDown(int fingerIndex, Vector2 fingerPos) {

        if (gameObject.active) {
            if (gameObject.guiTexture.HitTest(fingerPos)) {
                buttonHasTouch = true;
                return true;
            }
        }
        return false;
    }

    public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        if (gameObject.active && buttonHasTouch) {
            // Any release ends the press, so one that slid off does not arm a later release.
            buttonHasTouch = false;
            if (gameObject.guiTexture.HitTest(fingerPos)) {
                OnButtonPressed();            
                return true;
            }
        }
        return false;
    }

    void OnButtonPressed()
    {
        Messenger.postMessage(MessageType.PauseGame);
    }
}
