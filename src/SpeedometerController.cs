/*
 * Turns the train's speed into the first-person speedometer needle angle and shakes the needle
 * when the gauge is tapped. Update polls TrainController.TrainSpeed and rotates the needle when it
 * changes. Camera-change, target-speed and StopAtTime messages re-find or set the needle. The
 * needle object is looked up by name again on each camera change.
 */
using UnityEngine;
using System.Collections;

public class SpeedometerController : MonoBehaviour 
{
	private float lastSpeed;
	private float targetSpeed;
	private GameObject hand;
	/// <summary>
	/// Needle angles in degrees for speed 0 and speed 1.
	/// </summary>
	private float minHandRot = -20.0f;
	private float maxHandRot = 203.0f;
	private bool isShaking;
	private TrainController trainCtrl;
	
	private void ObtainSpeedometerHandObject()
	{
		hand = GameObject.Find("SpeedPointerRotationObject");
	}
	
	// Use this for initialization
	private void Awake()
	{
		trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();

		ObtainSpeedometerHandObject();
		TouchManager.AddListener( (int)TouchPriority.TrainControls, this );
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
		Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, OnTargetSpeedChanged);
		Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
	}
	
	private void Update () 
	{	
		float s = trainCtrl.TrainSpeed;
		// The needle moves only when the polled speed differs from the last one, so a steady speed
		// leaves a running shake alone.
		if( lastSpeed != s )
		{
			lastSpeed = s;
			SetNeedleToSpeed( s );
		} 
	}
	
	public bool OnTap ( Vector2 vecPosition  )
	{
		// A tap counts only when Utils.RaycastHits reports this gauge's transform under the
		// finger.
		if(Utils.RaycastHits(transform, vecPosition)){
			tapShake ();
			return true;
		}
		return false;
	}
	
	private void OnActiveCameraChanged( string cameraType )
	{
		// The needle is re-found on every camera change, since the cockpit can be rebuilt.
		// Entering first-person shows the target speed until Update sees a change in actual speed.
		ObtainSpeedometerHandObject();
		if( cameraType == "3rdPersonCamera" || cameraType == "FixedCamera" )
		{
		}
		else if( cameraType == "1stPersonCamera" )
		{
			// Update the current displayed speed
			SetNeedleToSpeed( targetSpeed );
		}
		else
		{
			Debug.LogWarning("SpeedometerController::OnActiveCameraChanged ??? Unexpected camera type: "+cameraType);
		}
	}
	
	private void OnTargetSpeedChanged( float speed )
	{
		targetSpeed = speed;
	}
	
	private void OnStopAtTime( float normalizedAnimationStopTime )
	{
		// On a stop, both the stored target and the needle go to zero at once.
		SetNeedleToSpeed( targetSpeed = 0.0f );
	}
	
	// Sets the train speed meter hand proportionally to input speed
	// Input range is [0 : 1]
	// Output range is [minHandRot : maxHandRot]
	private void SetNeedleToSpeed( float speed )
	{
		// The angle is -20 + 223 × speed, so 0.5 gives 91.5 degrees. A running shake is stopped
		// first so it can't overwrite the new angle.
		float handRotation = minHandRot + (maxHandRot - minHandRot) * speed;
		iTween.StopByName("handShakeRotate");
		Vector3 euler = hand.transform.localEulerAngles;
		hand.transform.localRotation = Quaternion.Euler(euler.x, handRotation, euler.z);
	}
	
	private void tapShake ()
	{
		iTween.StopByName("handShakeRotate");
		Hashtable args = new Hashtable();
		args.Add("name", "handShakeRotate");
		// Shakes up to 15 degrees around y for 0.7 s; a new tap restarts it.
		args.Add("y", 15f);
		args.Add("time", 0.7f);
		args.Add("easeType", "easeOutSine");
		iTween.ShakeRotation(hand,args);
	}
}
