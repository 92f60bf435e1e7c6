/*
 * Loads the start_menu scene in the background while the intro movie plays, then waits for that
 * load to finish.
 */
using UnityEngine;
using System.Collections;

public class IntroSceneController : MonoBehaviour {
	IEnumerator Start () {
		AsyncOperation async = Application.LoadLevelAsync ("start_menu");
		// Any input cancels the movie.
		Handheld.PlayFullScreenMovie ("draletra_train_final.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput,
		                              FullScreenMovieScalingMode.AspectFill);
		yield return async;
	}
}
