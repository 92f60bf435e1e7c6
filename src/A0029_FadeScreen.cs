/*
 * Drives a full-screen fade overlay that persists across scene loads. Fade(dir) jumps alpha to the
 * opposite end and Update eases it toward dir. Once within 0.01 it snaps and stops. If
 * IsLoadNewScene is set, it disables all cogwheels, asks the game control to load the next scene
 * and clears the flag, so each armed fade triggers one load.
 */
using UnityEngine;

public class A0029_FadeScreen : MonoBehaviour
{
	private int fadeDirection;
	private Color current;
	private float startTime;

	private float fadeSpeed = 12f;
	private bool fade = true;
	private float alpha = 1.0f;
	private float time = 10f;

	private bool isLoadNewScene = true;

	void Start () 
	{ 
		DontDestroyOnLoad (gameObject);
		renderer.enabled = true;
		current = renderer.material.color;
		alpha = current.a;
		startTime = Time.time;

		// If the flag was cleared before Start ran, the overlay skips fading, takes the target
		// alpha and deactivates its game object.
		if (!isLoadNewScene) {
			alpha = fadeDirection;
			fade = false;
			gameObject.active = false;
		}
	}

	void Update ()
	{
		if (fade == true) 
		{
			// Lerp by deltaTime*12 eases out: at 60 fps each frame closes about 20% of the
			// remaining gap and never quite arrives, hence the 0.01 snap below.
			alpha = Mathf.Lerp(alpha, fadeDirection, Time.deltaTime * fadeSpeed);
			renderer.material.color = new Color(current.r, current.g, current.b, alpha);

			if (Mathf.Abs(alpha - fadeDirection) < 0.01f) {
				alpha = fadeDirection;
				fade = false;

				if (isLoadNewScene) {

					if (A0029_Cogwheel.Instance != null){
						A0029_Cogwheel.Instance.EnableAll(false);
					}

					A0029_GameControl.Instance.LoadNewScene ();
					isLoadNewScene = false;
				}
			}
		}
	}

    public void Fade(int fadeDir)
	{
		fadeDirection = fadeDir;

		if (fadeDir == 0) {
			alpha = 1f;
		} else {
			alpha = 0f;
        }

		fade = true;
	}

	public bool IsLoadNewScene
	{
		get {
			return isLoadNewScene;
		}
		set {
			isLoadNewScene = value;
		}
	}
}
