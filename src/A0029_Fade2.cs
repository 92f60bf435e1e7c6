/*
 * Fades this renderer over about one second by coroutine: Start runs the opaque-to-transparent
 * fade and then hides the renderer, while FadeOutRoutine goes from transparent to opaque and then
 * loads the intro scene.
 */
using UnityEngine;
using System.Collections;

public class A0029_Fade2 : MonoBehaviour {
	void Start () {
		StartCoroutine (FadeInRoutine ());
	}

	public IEnumerator FadeOutRoutine()
	{
		renderer.enabled = true;
		float timePassed = 0f;
		Color startColor = renderer.material.color;
		while(timePassed < 1f) {
			// Only the x component is used as alpha; Lerp clamps t, so timePassed 0.5 gives alpha
			// 0.5 and values past 1 give 1.
			Vector3 alpha = Vector3.Lerp(Vector3.zero, Vector3.one, (timePassed));
			renderer.material.color = new Color(startColor.r, startColor.g, startColor.b, alpha.x);
			yield return null;
			timePassed  += Time.deltaTime;
		}
		Application.LoadLevel("A0029_IntroScreen");
	}

	public IEnumerator FadeInRoutine()
	{
		renderer.enabled = true;
		float timePassed = 0f;
		Color startColor = renderer.material.color;
		while(timePassed < 1f) {
			Vector3 alpha = Vector3.Lerp(Vector3.one, Vector3.zero, (timePassed));
			renderer.material.color = new Color(startColor.r, startColor.g, startColor.b, alpha.x);
			yield return null;
			timePassed  += Time.deltaTime;
		}
		renderer.enabled = false;
	}
}
