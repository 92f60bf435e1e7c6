/*
 * Flips pause on each PauseGame message. Pausing sets timeScale to 0, activates the pause GUI and
 * slides it in. Resuming restores timeScale to 1, slides the GUI back out and deactivates it when
 * the slide ends.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public bool isPaused;
    public GameObject pauseGUI;
    public float showTime = 1f;
    public float hideTime = 0.8f;
    public iTween.EaseType showEaseType = iTween.EaseType.easeOutBounce;
    public iTween.EaseType hideEaseType = iTween.EaseType.easeOutExpo;
    void Awake()
    {
        // Moves the GUI one unit left of where it was placed; Pause tweens x to 0 and Resume to
        // -1, which assumes it was placed at x = 0.
        pauseGUI.transform.Translate(-1, 0, 0);
        Messenger.addListener(MessageType.PauseGame, () => {
            if (isPaused) {
                Resume();
            } else {
                Pause();
            }
       });
    }

    void Pause() {
        isPaused = true;
        Time.timeScale = 0f;
        pauseGUI.SetActiveRecursively(true);
        // ignoretimescale keeps the tween running while timeScale is 0.
        iTween.MoveTo(pauseGUI, iTween.Hash("x", 0, "time", showTime, "easetype", showEaseType, "ignoretimescale", true));        
    }
    
    void Resume() {
        isPaused = false;
        Time.timeScale = 1f;
        // The GUI is deactivated only when the slide completes, so it stays visible while it moves
        // out.
        iTween.MoveTo(pauseGUI, iTween.Hash("x", -1, "time", hideTime, "easetype", hideEaseType, "oncompletetarget", gameObject, "oncomplete", "DeactivatePauseGUI", "ignoretimescale", true));
    }

    void DeactivatePauseGUI() {
        pauseGUI.SetActiveRecursively(false);
    }
}
