using System.Collections;
using UnityEngine;
public static class AudioSourceExtensions {

	/// <summary>
	/// Lower audioSource volume over duration and invokes onComplete callback. 
	/// To use: audioSource.fadeOut (1.0f, () => doSomething());
	/// </summary>
	public static IEnumerator fadeOut (this AudioSource audioSource, float duration, System.Action onComplete) {
		float startingVolume = audioSource.volume;
		while (audioSource.volume > 0) {
			// This is a linear ramp: a starting volume of 0.6 over 2 s drops by 0.3 per second. It
			// must be run with StartCoroutine.
			audioSource.volume -= Time.deltaTime * startingVolume / duration;
			yield return null;
		}
		if (onComplete != null) {
			onComplete ();
		}
	}
}
