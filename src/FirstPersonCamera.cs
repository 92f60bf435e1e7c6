/*
 * Lets a drag turn the cockpit camera, found by the name 1stPersonCamera, and eases it back when
 * the finger lifts. Drag and tween callbacks only write clamped target angles. LateUpdate moves
 * the shown yaw and pitch toward those targets and writes them to the camera's local rotation. The
 * component takes drags only while OnActiveCameraChanged reports the first-person view, and on
 * leaving that view the targets drop to zero.
 */
using UnityEngine;
using System.Collections;

public class FirstPersonCamera : MonoBehaviour
{
	public bool IsActive = false;
	public Transform target;
	public float ReturnToOriginTweenTime = 3f;
	
	public float CameraHorizontalLimit = 100;
	public float CameraVerticalLimit = 20;
	
	public float initialDistance = 10.0f;
	public float minDistance = 1.0f;
	public float maxDistance = 20.0f;
	
	public float yawSensitivity = 5.0f;
	public bool clampYawAngle = true;
	public float minYaw = -100f;
	public float maxYaw = 100f;
	
	public float pitchSensitivity = 5.0f;
	public bool clampPitchAngle = true;
	public float minPitch = -20.0f;
	public float maxPitch = 20.0f;
	
	//allow pinch gesture
	public bool allowPinchZoom = true;
	public float pinchZoomSensitivity = 2.0f;
	
	public bool smoothMotion = true;
	public float smoothZoomSpeed = 3.0f;
	public float smoothOrbitSpeed = 10;
	
	private float distance = 10.0f;
	private float yaw = 0.0f;
	private float pitch = 0.0f;
	
	private float idealDistance = 0f;
	private float idealYaw = 0f;
	private float idealPitch = 0f;
	
	private GameObject cameraObject;
	private Camera cam;
	
	private bool isDragging;
	/// <summary>
	/// Holds the index of the finger that began the current drag, or -1 when there is none; moves
	/// from any other finger are ignored.
	/// </summary>
	private int activeFingerIndex = -1;
	
	
	private float timeBecameActive;
	
	public float Distance {
		get {
			return distance;
		}
	}
	
	public float IdealDistance {
		get {
			return idealDistance;
		}
		set {
			idealDistance = Mathf.Clamp(value, minDistance, maxDistance);
		}
	}
	
	public float Yaw {
		get {
			return yaw;
		}
	}
	
	public float IdealYaw {
		get {
			return idealYaw;
		}
		set {
			idealYaw = clampYawAngle ? ClampAngle (value, minYaw, maxYaw) : value;
		}
	}
	
	public float Pitch {
		get {
			return pitch;
		}
	}
	
	public float IdealPitch {
		get {
			return idealPitch;
		}
		set {
			idealPitch = clampPitchAngle ? ClampAngle (value, minPitch, maxPitch) : value;
		}
	}

	void Awake() {
		// The camera turned is the scene object with this name, not necessarily this component's
		// own object.
		cameraObject = GameObject.Find("1stPersonCamera");
		cam = cameraObject.camera;
		
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	// Use this for initialization
	void Start ()
	{
		Vector3 euler = cameraObject.transform.localRotation.eulerAngles;
		euler.x = Mathf.DeltaAngle(0f, euler.x);
		euler.y = Mathf.DeltaAngle(0f, euler.y);
		
		IdealDistance = distance = initialDistance;
		// Assigning through the properties clamps the values. eulerAngles lie in 0 to 360 and are
		// unwrapped above, so a start yaw of 350 comes out as -10, not 100.
		IdealYaw = yaw = euler.y;
		IdealPitch = pitch = euler.x;
		
		if (cameraObject.rigidbody)
			cameraObject.rigidbody.freezeRotation = true;
		
		Apply ();
	}
	
	public bool OnFingerDragBegin (int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		// Cancels a running return tween so it no longer overwrites the targets the finger sets.
		iTween.Stop(gameObject);
		
		activeFingerIndex = fingerIndex;
		isDragging = true;
		
		return true;
	}
	
	public bool OnFingerDragMove (int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
							
		if (fingerIndex == activeFingerIndex && cam) {
			// Each pixel is yawSensitivity times 0.02 degrees, divided by Utils.Scale: with the
			// defaults and a scale of 1, a 10 pixel sideways drag lowers the target yaw by 1
			// degree, clamped to -100 to 100.
			IdealYaw -= delta.x * yawSensitivity * 0.02f/Utils.Scale;
			IdealPitch += delta.y * pitchSensitivity * 0.02f/Utils.Scale;
			return true;
		}
		
		return false;
	}
	
	public bool OnFingerDragEnd (int fingerIndex, Vector2 fingerPos)
	{		
		if (fingerIndex == activeFingerIndex && isDragging) {
			activeFingerIndex = -1;
			isDragging = false;
			
			ReturnCameraToDefaultRotation();
			return true;
		}
		
		return false;
	}
	
	private void ReturnCameraToDefaultRotation() {
		iTween.Stop(gameObject);
		// iTween calls OnYawPitchUpdate on this object each frame with the eased pair, going from
		// the current targets to zero over ReturnToOriginTweenTime seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from", new Vector2(IdealYaw, IdealPitch), "to", Vector2.zero, "easetype", iTween.EaseType.easeInOutExpo, "onupdate", "OnYawPitchUpdate", "time", ReturnToOriginTweenTime));
	}
	
	public void OnYawPitchUpdate(Vector2 newVector) {
		IdealYaw = newVector.x;
		IdealPitch = newVector.y;
	}
	
	public bool OnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if (allowPinchZoom) {
			IdealDistance -= delta * pinchZoomSensitivity;
			return true;
		}
		
		return false;
	}
	
	void Apply ()
	{
		// Each frame moves each value a share of its remaining gap: at 50 frames a second with
		// smoothOrbitSpeed 10 the share is 0.2, so a 10 degree gap shrinks by 2.
		if (smoothMotion) {
			distance = Mathf.Lerp (distance, IdealDistance, Time.deltaTime * smoothZoomSpeed);
			yaw = Mathf.Lerp (yaw, IdealYaw, Time.deltaTime * smoothOrbitSpeed);
			pitch = Mathf.Lerp (pitch, IdealPitch, Time.deltaTime * smoothOrbitSpeed);
		} else {
			distance = IdealDistance;
			yaw = IdealYaw;
			pitch = IdealPitch;
		}
		cameraObject.transform.localRotation = Quaternion.Euler (pitch, yaw, 0f);
	}
	
	void LateUpdate ()
	{
		Apply ();
	}
	
	static float ClampAngle (float angle, float min, float max)
	{
		// Wraps once by 360 in either direction before clamping: 370 becomes 10 and -370 becomes
		// -10, and values beyond 720 are wrapped only once.
		if (angle < -360) {
			angle += 360;
		}
		
		if (angle > 360) {
			angle -= 360;
		}
		
		return Mathf.Clamp (angle, min, max);
	}
	
	public void Activate ()
	{
		timeBecameActive = Time.time;
		TouchManager.AddListener (GESTURE_TYPES.DRAG, this);
	}
	
	// stop listening to touch events
	public void Deactivate ()
	{
		TouchManager.RemoveListener (this);
		// LateUpdate keeps running after this, so the camera eases back to zero even while another
		// view is shown.
		ResetOrientation();
	}
	
	// set the idealPitch and idealYaw to zero
	public void ResetOrientation() {
		IdealYaw = IdealPitch = 0;
	}
	
	IEnumerator ResetOrientationWithDelay(float time) {
		yield return new WaitForSeconds(time);
		ResetOrientation();
	}
	
	
	private void OnActiveCameraChanged(string cameraType) {
		IsActive = cameraType == "1stPersonCamera";
		if(IsActive)
			Activate();
		else
			Deactivate();
	}
}
