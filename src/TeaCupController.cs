/*
 * Plays a slurp when the tea cup is tapped in the first-person view: the component takes
 * finger-down events only while that view is active and ignores taps on other objects.
 */
using UnityEngine;

public class TeaCupController : MonoBehaviour {
	private void Awake () {
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	private void OnActiveCameraChanged(string camType) {
		if(camType == "1stPersonCamera") {
			Activate();
		}
		else {
			Deactivate();
		}
	}
	
	public void Activate() {
		TouchManager.AddListener(GESTURE_TYPES.FINGER_DOWN, this);
	}
	
	public void Deactivate() {	
		TouchManager.RemoveListener(this);
	}	
	
	public bool OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		GameObject target = Utils.PickObject(fingerPos);
		
		if(target == gameObject) {
			if(!audio.isPlaying) {
				// Random.Range with ints excludes 3, so the clip is slurp1, slurp2 or slurp3.
				int idx = Random.Range(0,3) + 1;
				audio.clip = Resources.Load("Sounds/slurp" + idx) as AudioClip;
				gameObject.audio.Play();
			}
			return true;
		}	
		return false;
	}
}
