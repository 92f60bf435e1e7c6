using UnityEngine;
using System.Collections;

/// <summary>
/// Switches between the cab and the outside view: it shows and hides on ShowCameraButton, bounces
/// on PulseButton until pressed, and posts ChangeActiveCamera when released on it. It rides in
/// front of whichever camera is active, at the offset it has in the scene, so every view reaches
/// it; at a station it is the only way out of the station view.
/// </summary>
public class CameraSwitchButton : NiceButton {
	private Vector3 offset;

	void Awake() {
		// Hides NiceButton.Awake, so its audio source is added here.
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
			gameObject.audio.volume = 0.2f;
		}
		offset = transform.localPosition;
		Messenger<bool>.addListener(MessageType.ShowCameraButton, OnShowCameraButton);
		Messenger.addListener(MessageType.PulseButton, OnPulseButton);
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}

	private void OnShowCameraButton(bool visible) {
		if (visible) {
			show(0f);
		} else {
			hide(0f);
		}
	}

	private void OnPulseButton() {
		// Bounces the face until the button is pressed, as SeatButton's jump does.
		Hashtable args = new Hashtable();
		args.Add("y", 0.5f);
		args.Add("isLocal", true);
		args.Add("time", 1.2f);
		args.Add("looptype", "loop");
		args.Add("name", "pulse");
		iTween.PunchPosition(transform.GetChild(0).gameObject, args);
	}

	private void OnActiveCameraChanged(string cameraType) {
		// The camera controller has switched the cameras before this message is posted; as it does
		// for the skybox, the button goes to the first enabled camera.
		foreach (Camera cam in Camera.allCameras) {
			if (cam != CameraController.SkyboxCamera) {
				transform.parent = cam.transform;
				transform.localPosition = offset;
				transform.localRotation = Quaternion.identity;
				break;
			}
		}
	}

	public override void buttonReleased() {
		GameObject face = transform.GetChild(0).gameObject;
		iTween.StopByName(face, "pulse");
		face.transform.localPosition = Vector3.zero;
		Messenger.postMessage(MessageType.ChangeActiveCamera);
	}
}
