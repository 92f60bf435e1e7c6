/*
 * Keeps one train view live at a time: slot 0 of a two-slot array holds the first-person camera,
 * and slot 1 holds either the chase camera or a fixed camera sent by SetFixedCamera.
 * ChangeActiveCamera flips between the slots, and OnSetFixedCamera swaps the camera in slot 1.
 * Each view switch turns on the chosen camera's AudioListener with it, records the view name and
 * posts OnActiveCameraChanged, which this class also handles to reattach the skybox camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraType ActiveCameraType;
	
	public static Camera SkyboxCamera;

	public static Camera FirstPersonCamera;
	public static Camera ThirdPersonCamera;
	public static Camera FixedCamera;
	public Texture2D FadeTexture;
	public static string currentCameraType;
	private Camera[] cameras;
	void Awake () {	
		SkyboxCamera = GameObject.Find("/SkyboxCamera").camera;
		
		FirstPersonCamera = GameObject.Find("/Train/locomotive_joint/Cockpit/1stPersonCameraGrp/1stPersonCamera").camera;
		ThirdPersonCamera = GameObject.Find("/3rdPersonCamera").camera;
		// A flip to slot 1 posts slot 1's tag as the view name, so the tag must be set again
		// whenever slot 1 changes.
		cameras = new Camera[2] {FirstPersonCamera, ThirdPersonCamera};
		cameras[0].tag = "1stPersonCamera";
		
		Messenger.addListener(MessageType.ChangeActiveCamera, ChangeActiveCamera);
		Messenger<Camera, bool>.addListener(MessageType.SetFixedCamera, OnSetFixedCamera);
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	void Start () {
		iTween.CameraFadeAdd(FadeTexture, 10);
		iTween.CameraFadeFrom(1f, 1f);
		Messenger<bool>.postMessage(MessageType.ShowCameraButton, true);
		// The start view depends on which camera the scene leaves enabled: if the first-person
		// camera is on, this flip moves to slot 1.
		ChangeActiveCamera();
	}
	
	private void ChangeActiveCamera() {
		string cameraType;
		if(cameras[0].enabled) {
			cameras[0].enabled = false;
			cameras[1].enabled = true;
			cameras[0].transform.GetComponent<AudioListener>().enabled = false;
			cameras[1].transform.GetComponent<AudioListener>().enabled = true;
			cameraType = cameras[1].tag;
			currentCameraType = cameraType;
		}
		else {
			cameras[0].enabled = true;
			cameras[1].enabled = false;
			cameras[0].transform.GetComponent<AudioListener>().enabled = true;
			cameras[1].transform.GetComponent<AudioListener>().enabled = false;
			cameraType = cameras[0].tag;
			currentCameraType = "1stPersonCamera";
		}
		Messenger<string>.postMessage(MessageType.OnActiveCameraChanged, cameraType);	
	}

	private void OnSetFixedCamera(Camera fixedCam, bool forced) {
		if(fixedCam) {
			// When forced, or when leaving the chase view, the fixed camera takes over at once, and
			// whatever slot 1 holds is switched off.
			if(forced || ThirdPersonCamera.enabled) {
				cameras[1].enabled = false;
				cameras[1].transform.GetComponent<AudioListener>().enabled = false;
				fixedCam.enabled = true;
				fixedCam.transform.GetComponent<AudioListener>().enabled = true;
				FirstPersonCamera.enabled = false;
				FirstPersonCamera.transform.GetComponent<AudioListener>().enabled = false;
				ThirdPersonCamera.enabled = false;
				ThirdPersonCamera.transform.GetComponent<AudioListener>().enabled = false;
				currentCameraType = "FixedCamera";
				Messenger<string>.postMessage(MessageType.OnActiveCameraChanged, "FixedCamera");
			}
			else if(cameras[1].tag == "FixedCamera") {
				// Slot 1 already holds a fixed camera, so the new one takes over its on or off
				// state: a fixed view on screen hands over directly, and a hidden one stays
				// hidden.
				fixedCam.enabled = cameras[1].enabled;
				fixedCam.transform.GetComponent<AudioListener>().enabled = cameras[1].enabled;
				cameras[1].enabled = false;
				cameras[1].transform.GetComponent<AudioListener>().enabled = false;
				if(fixedCam.enabled) {
					currentCameraType = "FixedCamera";
					Messenger<string>.postMessage(MessageType.OnActiveCameraChanged, "FixedCamera");
				}
			}
			else {
				// The first-person view is showing, so the new fixed camera stays off until the
				// next flip reaches slot 1.
				fixedCam.enabled = false;
				fixedCam.transform.GetComponent<AudioListener>().enabled = false;
			}
			
			cameras[1] = fixedCam;
			cameras[1].tag = "FixedCamera";
		}
		else {			
			// A fixed camera is on screen, so the chase camera replaces it at once; in any other
			// case only slot 1 is reset.
			if(cameras[1].enabled && !ThirdPersonCamera.enabled) {
				ThirdPersonCamera.enabled = true;
				ThirdPersonCamera.transform.GetComponent<AudioListener>().enabled = true;
				cameras[1].enabled = false;
				cameras[1].transform.GetComponent<AudioListener>().enabled = false;
				currentCameraType = "3rdPersonCamera";
				Messenger<string>.postMessage(MessageType.OnActiveCameraChanged, "3rdPersonCamera");
			}
			
			cameras[1] = ThirdPersonCamera;
			cameras[1].tag = "3rdPersonCamera";
		}
		FixedCamera = fixedCam;
	}

	private void OnActiveCameraChanged(string cameraType) {
		// Parents the skybox camera to the first enabled camera other than itself and zeroes its
		// local pose, so the skybox turns with the view.
		foreach (Camera cam in Camera.allCameras) {	
			if (cam.enabled && cam != SkyboxCamera) {	
				SkyboxCamera.gameObject.SetActive (true);
				SkyboxCamera.transform.parent = cam.transform;
				SkyboxCamera.transform.localPosition = Vector3.zero;
				SkyboxCamera.transform.localRotation = Quaternion.identity;
				break;
			}
		}
	}
}
