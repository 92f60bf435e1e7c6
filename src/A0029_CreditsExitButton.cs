/*
 * Returns from the credits screen to the intro screen when the credits close event fires,
 * recording level indices and starting the fade whose completion loads the next scene.
 */
using UnityEngine;

public class A0029_CreditsExitButton : MonoBehaviour
{
	void Start ()
	{
		A0029_GameControl.Instance.FadeScreen (0);
		// Removed again in OnDestroy, so the shared event does not call into a destroyed button.
		CreditsEventManager.Instance .ClosedCreditsEvent += OnClickedExitButton;
	}

	public void OnClickedExitButton()
	{
		A0029_Settings.Instance.nextLevelToLoad = "A0029_IntroScreen";
		A0029_LevelManager.Instance.PreviousLevel = A0029_LevelManager.Instance.CurrentLevel;
		A0029_LevelManager.Instance.CurrentLevel = 0;
		A0029_GameControl.Instance.FadeScreen (1);
	}

	void OnDestroy ()
	{
		CreditsEventManager.Instance.ClosedCreditsEvent -= OnClickedExitButton;
	}
}
