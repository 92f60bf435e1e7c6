/*
 * In the chase view, a tap on this object plays a flip sound and posts a TriggerController
 * message; the component takes finger-down events only while that view is active.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour {
	private void Awake () {
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	private void OnActiveCameraChanged(string camType) {
		if(camType == "3rdPersonCamera") {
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
			// While the sound plays, taps on the object are swallowed without posting the message
			// again.
			if(!audio.isPlaying) {
				audio.clip = Resources.Load("Sounds/btn_flip") as AudioClip;
				gameObject.audio.Play();
				Messenger.postMessage(MessageType.TriggerController);
			}
			return true;
		}	
		
		return false;
	}
}
