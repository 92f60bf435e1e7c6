/*
 * Lets a drag turn a fixed station camera, which is this component's own object, and eases it back
 * to its scene-start angles when the finger lifts. Drags and tween callbacks write clamped target
 * angles, and LateUpdate moves the shown angles part of the way toward them each frame. The
 * component takes drags only while the view named FixedCamera is posted and its own camera is
 * enabled.
 */
using UnityEngine;

public class StationCamera : MonoBehaviour
{
	public bool IsActive = false;
	public Transform target;
	public float ReturnToOriginTweenTime = 2f;
	
	public float CameraHorizontalLimit = 100;
	public float CameraVerticalLimit = 20;
	
	public float initialDistance = 10.0f;
	public float minDistance = 1.0f;
	public float maxDistance = 20.0f;
	
	public float yawSensitivity = 80.0f;
	public bool clampYawAngle = true;
	public float minYaw = -20f;
	public float maxYaw = 80f;
	
	
	public float pitchSensitivity = 80.0f;
	public bool clampPitchAngle = true;
	public float minPitch = -20.0f;
	public float maxPitch = 80.0f;
	
	//allow pinch gesture
	public bool allowPinchZoom = true;
	public float pinchZoomSensitivity = 2.0f;
	
	public bool smoothMotion = true;
	public float smoothZoomSpeed = 3.0f;
	public float smoothOrbitSpeed = 4;
	
	private float distance = 10.0f;
	private float yaw = 0.0f;
	private float pitch = 0.0f;
	
	private float idealDistance = 0f;
	private float idealYaw = 0f;
	private float idealPitch = 0f;
	
	private GameObject cameraObject;
	
	private bool isDragging;
	
	/// <summary>
	/// Unwrapped local angles taken in Start, used as the end point of the tween after a drag; x is
	/// pitch and y is yaw.
	/// </summary>
	private Vector3 startAngles;
	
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
		cameraObject = gameObject;
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	// Use this for initialization
	void Start ()
	{
		Vector3 euler = cameraObject.transform.localRotation.eulerAngles;
		// eulerAngles lie in 0 to 360, so a start angle just under 360 is unwrapped: 350 becomes -10.
		euler.x = Mathf.DeltaAngle(0f, euler.x);
		euler.y = Mathf.DeltaAngle(0f, euler.y);
		startAngles = euler;
		IdealDistance = distance = initialDistance;
		IdealYaw = yaw = euler.y;
		IdealPitch = pitch = euler.x;
		
		if (cameraObject.rigidbody)
			cameraObject.rigidbody.freezeRotation = true;
		
		Apply ();
	}
	
	public bool OnFingerDragBegin (int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{		
		isDragging = true;
		
		// Stops a running return tween so the finger controls the targets again.
		iTween.Stop(gameObject);
		
		return true;
	}
	
	public bool OnFingerDragMove (int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{							
		if (cameraObject) {
			// Unlike the cockpit camera, a move from any finger counts and there is no
			// screen-scale divisor: at sensitivity 80 each pixel is 1.6 degrees, so a 10 pixel
			// drag to the left raises the target yaw by 16, within -20 to 80.
			IdealYaw -= delta.x * yawSensitivity * 0.02f;
			IdealPitch += delta.y * pitchSensitivity * 0.02f;
			return true;
		}
		
		return false;
	}
	
	public bool OnFingerDragEnd (int fingerIndex, Vector2 fingerPos)
	{		
		// isDragging makes a drag end act once per begin; the finger index is not checked.
		if (isDragging) {
			isDragging = false;
			
			iTween.Stop(gameObject);
			// The tween runs from the current targets to startAngles, yaw first and pitch second,
			// over ReturnToOriginTweenTime seconds, and feeds OnYawPitchUpdate each frame.
			iTween.ValueTo(gameObject, iTween.Hash("from", new Vector2(IdealYaw, IdealPitch), "to", new Vector2(startAngles.y, startAngles.x), "easetype", iTween.EaseType.easeInOutExpo, "onupdate", "OnYawPitchUpdate", "time", ReturnToOriginTweenTime));
			return true;
		}
		
		return false;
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
		if (smoothMotion) {
			distance = Mathf.Lerp (distance, IdealDistance, Time.deltaTime * smoothZoomSpeed);
			yaw = Mathf.Lerp (yaw, IdealYaw, Time.deltaTime * smoothOrbitSpeed);
			// With smoothOrbitSpeed 4 at 50 frames a second, each frame closes 8 percent of the
			// angle gap.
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
		// Wraps once by 360 and then clamps: -370 becomes -10, which the default yaw range of -20
		// to 80 keeps.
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
		TouchManager.AddListener (GESTURE_TYPES.DRAG, this);
	}
	
	// stop listening to touch events
	public void Deactivate ()
	{
		TouchManager.RemoveListener (this);
		// The targets go to zero, not to startAngles, and LateUpdate keeps easing toward them
		// while other views are shown.
		ResetOrientation();
	}
	
	// set the idealPitch and idealYaw to zero
	public void ResetOrientation() {
		IdealYaw = IdealPitch = 0;
	}
	
	private void OnActiveCameraChanged(string cameraType) {
		// Only the station camera that is showing takes the drags; the camera controller enables it
		// before this message is posted.
		IsActive = cameraType == "FixedCamera" && cameraObject.camera.enabled;
		if(IsActive) {
			Activate();
		}
		else
			Deactivate();
	}
}
