/*
 * Drives the first-person speed lever and the station sign beside it. While the first-person
 * camera is active, touch callbacks turn taps and horizontal drags into a target speed in [0, 1],
 * rotate the lever object to match and post ChangeTargetTrainSpeed. Incoming speed messages move
 * the lever the other way. Station messages set nearStation, currentStationTime and
 * nearStationType, which show or hide the sign and start a self-repeating blink tween. When the
 * lever sits near zero close to a station, the code posts StopAtTime with the station time.
 */
using UnityEngine;
using System.Collections;

public class FirstPersonSpeedLever : MonoBehaviour {
	/// <summary>
	/// Target speed in [0, 1], shared by touches, incoming speed messages and the stop checks.
	/// Comparing against it keeps an unchanged value from being posted again.
	/// </summary>
	public float targetSpeed;
	public bool isDraggingLever;
	private GameObject speedLever;
	private GameObject baseCollider;
	private GameObject handleObject;
	public iTween.EaseType LeverTweenEaseType = iTween.EaseType.easeInOutSine;
	public float LeverTweenTime = 0.3f;
	private GameObject stationSign;
	/// <summary>
	/// These are lever z-angles in degrees. levelMin (359.9) is the zero-speed position and
	/// levelMax (333) is full speed, so speed rises as the angle falls.
	/// </summary>
	private float levelMin = 359.9f;
	private float levelMax = 333.0f;
	/// <summary>
	/// A target speed at or below this counts as stopped. Tap levels 0.333 and up are above it, so
	/// a tap stop needs level 0.
	/// </summary>
	private float stopSpeedThreshold = 0.11f;
	/// <summary>
	/// -1 means no finger owns the lever, and moves from other fingers are ignored.
	/// </summary>
	private int activeFingerIndex = -1;
	private float leverRotationAtTouchBegan;
	private float touchBeganX;
	/// <summary>
	/// Largest absolute drag distance in the current drag, reset to 0 when the drag ends.
	/// </summary>
	private float movedMax;
	private float currentStationTime;
	private bool nearStation;
	private TrackEventType nearStationType;
	private bool isSignVisible;
	private bool highPitchBlinkSound;
	private bool guiIsVisible;
	private TrainController trainCtrl;
	/// <summary>
	/// The whole-degree lever angle where the last tick played, so each 4-degree mark ticks once.
	/// </summary>
	private float myLatestSoundPos;
	private AudioSource tick;
	public float touchSensitivity = 4;

	void Awake()
	{
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
		Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
		Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, OnTargetSpeedChanged);
		Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, OnNearingStation);
		Messenger.addListener(MessageType.OnStoppedStation, OnStoppedStation);
		Messenger<int, TrackEventType>.addListener(MessageType.OnLeavingStation, OnLeavingStation);
		
		trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();
		tick = GameObject.Find("/Train/locomotive_joint/TrainSounds/LeverSound").audio;
		tick.clip = Resources.Load("Sounds/lever_tick") as AudioClip;
	}
	
	private void OnActiveCameraChanged( string camType )
	{
		if( camType == "1stPersonCamera" )
		{
			Activate();
		}
		else
		{
			Deactivate();
		}
	}

	public void Activate()
	{
		// Note that we fetch the objects each time the cabin is "restored" 
		// for first-person view, since they may have been recreated
		// and discarded as CabinHiFi is switched in/out
		speedLever = GameObject.Find("LeverRotationObject");
		baseCollider = GameObject.Find("LeverObject");
		handleObject = GameObject.Find("lever");
		stationSign = GameObject.Find("station_signs");
		// An AudioSource is added only when the sign object has none, since it may have been
		// recreated.
		if(!stationSign.audio)
			stationSign.AddComponent<AudioSource>();
		stationSign.audio.volume = 0.3f;
		
		guiIsVisible = true;
		myLatestSoundPos = speedLever.transform.localRotation.eulerAngles.z;

		// The lever and sign objects were just fetched again. The lever is placed at the current
		// target speed without a tween, and the sign is shown if a station is already near, since
		// both may have changed while another camera was active.
		SetLeverToSpeed( targetSpeed );
		ShowStationSignQuick (nearStation, nearStationType);

		TouchManager.AddListener((int)TouchPriority.TrainControls, this);
		handleObject.animation.Play("lever_up");
	}
	
	public void Deactivate()
	{
		// Previously, we would't release this listener during first person play to avoid
		// null ref errors in the TouchManager when this object is destroyed. Now that
		// CabinHiFi bails out of first person artificially[2013-05-13], this problem is no longer present
		// (saving some processing time)
		guiIsVisible = false;
		TouchManager.RemoveListener(this);
		// nearStation and nearStationType are left as they are, so a later Activate can restore
		// the sign.
		ShowStationSignQuick(false, nearStationType);
	}
	
	public bool OnTap( Vector2 fingerPos )
	{
		Vector3 collisionPoint = Vector3.zero;
		GameObject obj = Utils.PickObject (fingerPos, ref collisionPoint);
		
		if(obj && obj.transform == baseCollider.transform){
			handleObject.animation.Play("lever_pressed");
			AudioClip clunk = Resources.Load("Sounds/lever_down") as AudioClip;
			tick.PlayOneShot(clunk);
			handleObject.animation.Play("lever_release");
		
			// The tap's x on the lever base is measured from -0.3 in steps of 0.2 to pick one of
			// four levels. x = -0.1 gives 0.2/0.2 = 1, so speed 0.333. x = 0.35 gives 3.25,
			// rounded and clamped to 3, so speed 0.999.
			float leverBackground = -0.3f;
			// Calc speed
			float speedlvl = Mathf.Abs(collisionPoint.x - leverBackground)/0.2f;
			// Round to 4 divisions
			speedlvl = Mathf.Clamp(Mathf.RoundToInt(speedlvl),0,3);
			// Convert to speed
			float targSpeed = 0.333f*speedlvl;
			
			// animate lever to new position
			SetLeverToSpeed(targSpeed, true);
			
			// post new speed
			if (targSpeed!=targetSpeed){
				// Only a changed speed is posted, so repeated taps on the same level send nothing.
				targetSpeed = targSpeed;
				Messenger<float>.postMessage( MessageType.ChangeTargetTrainSpeed, targetSpeed );
			}
			
			// Check for Stop at Station
			if( CanStopAtStation() )
			{
				// Drag state is cleared before the stop is posted, so an ongoing drag no longer
				// steers the lever.
				ResetTouchEvent();
				PostStopSignal();
			}
			return true;
		}
		return false;
	}
	
	public bool OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		Vector3 collisionPoint = Vector3.zero;
		GameObject obj = Utils.PickObject (fingerPos, ref collisionPoint);
		if(obj){
			if(obj.transform == speedLever.transform || obj.transform == baseCollider.transform){
				// This uses the same level calculation as OnTap, but only level 0 acts here. It
				// zeroes targetSpeed without moving the lever, then posts either a station stop or
				// a plain zero-speed message.
				if(obj.transform == baseCollider.transform){
					float leverBackground = -0.3f;
					float speedlvl = Mathf.Abs(collisionPoint.x - leverBackground)/0.2f;
					// Round to 4 divisions
					speedlvl = Mathf.Clamp(Mathf.RoundToInt(speedlvl),0,3);
					if (speedlvl==0){
						targetSpeed=0;
					}
					if(CanStopAtStation()){
						PostStopSignal();
					}else if(targetSpeed==0){
						Messenger<float>.postMessage( MessageType.ChangeTargetTrainSpeed, targetSpeed );
					}
				}
			}
		}
		return false;
	}

	public bool OnFingerDragBegin( int fingerIndex, Vector2 fingerPos, Vector2 startPos )
	{
		GameObject obj = Utils.PickObject (fingerPos);
		if(obj){
			if(obj.transform == speedLever.transform || obj.transform == baseCollider.transform){
				if(!isDraggingLever){
					handleObject.animation.Play("lever_pressed");
				}
				activeFingerIndex = fingerIndex;
				isDraggingLever = true;
				touchBeganX = fingerPos.x;
				float levelEuler = speedLever.transform.localRotation.eulerAngles.z;
				// Euler z comes back in [0, 360). An angle below 333 is treated as wrapped past
				// zero and mirrored, e.g. 0.1 becomes 359.9, so the drag starts inside [333,
				// 359.9].
				leverRotationAtTouchBegan = levelEuler < levelMax ? 360 - levelEuler : levelEuler;
				return true;
			}
		}
		return false;
	}
	
	public bool OnFingerDragMove( int fingerIndex, Vector2 fingerPos, Vector2 delta )
	{
		// the lever rotates in the opposite direction to the motion to emulate the use of it properly
		if( activeFingerIndex == fingerIndex && isDraggingLever )
		{
			// Horizontal finger travel since the drag began, divided by Utils.Scale.
			float touchDelta = (fingerPos.x - touchBeganX)/Utils.Scale;		// from left to right (-1 through 1)
			if( Mathf.Abs( touchDelta ) > movedMax )
				movedMax = Mathf.Abs(touchDelta);

			// Dragging right lowers the angle and raises speed. From 359.9, a scaled drag of 40
			// with sensitivity 4 gives 349.9, and (349.9 - 359.9)/(333 - 359.9) is about 0.372.
			float rotation = leverRotationAtTouchBegan - touchDelta / touchSensitivity;
			// Clamp takes the minimum first, so the allowed range here is [333, 359.9].
			rotation = Mathf.Clamp( rotation, levelMax, levelMin );
			speedLever.transform.localRotation = Quaternion.Euler(speedLever.transform.localRotation.eulerAngles.x, speedLever.transform.localRotation.eulerAngles.y, rotation);
			
			float trainSpeed = Mathf.Clamp01((rotation - levelMin)/(levelMax-levelMin));
			if (trainSpeed!=targetSpeed){
				targetSpeed = trainSpeed;	
				Messenger<float>.postMessage( MessageType.ChangeTargetTrainSpeed, targetSpeed );
			}
			
			// Play tick sound if enough movement
			int levelRounded = (int) speedLever.transform.localRotation.eulerAngles.z;
			// A tick plays when the truncated angle lands on a new multiple of 4, with pitch
			// rising with speed (1.065 at 0.5). Random.Range(0,6) yields 0 to 5, so rnd is 6 one
			// time in six and adds a squeak.
			if (levelRounded!=myLatestSoundPos && levelRounded%4==0){
				tick.pitch = 1+targetSpeed*0.13f;
				tick.Play();
				int rnd = Random.Range(0,6)+1;
				if(rnd==6){
					AudioClip squeak = Resources.Load("Sounds/lever_squeak") as AudioClip;
					tick.PlayOneShot(squeak);
				}
				myLatestSoundPos = levelRounded;
			}	
			
			// Check for Stop at Station
			if( CanStopAtStation() )
			{
				ResetTouchEvent();
				// The lever is snapped to zero before StopAtTime goes out, since a speed at or
				// below the threshold still leaves it slightly off the rest position.
				SetLeverToSpeed(0);
				PostStopSignal();
			}
			return true;
		}
		return false;
	}
	
	public bool OnFingerDragEnd( int fingerIndex, Vector2 vecPosition )
	{
		if( activeFingerIndex == fingerIndex && isDraggingLever )
		{
			ResetTouchEvent();
			movedMax = 0;
			// Stores the final angle as the next drag's start, although OnFingerDragBegin
			// recomputes it.
			leverRotationAtTouchBegan = speedLever.transform.localRotation.eulerAngles.z;
			handleObject.animation.Play("lever_release");
			return true;
		}
		return false;
	}

	private bool CanStopAtStation()
	{
		// timeCheck passes when the animation is before the station time or more than 0.5 past it.
		// passengerCheck is true when Utils.TimeDistance puts them within 40 × Epsilon. A stop
		// needs a near station, speed at or below 0.11, passengerCheck false and timeCheck true.
		bool timeCheck = trainCtrl.AnimationNormalizedTime < currentStationTime
						 || trainCtrl.AnimationNormalizedTime - currentStationTime > 0.5f;

		// distance is formal measure of distance if user was going at this entirely regular speed.
		bool passengerCheck = Utils.TimeDistance( currentStationTime, trainCtrl.AnimationNormalizedTime ) < 40d * trainCtrl.Epsilon;

		return nearStation 
				&& targetSpeed <= stopSpeedThreshold
				&& !passengerCheck 
				&& timeCheck;
	}
	
	private void ResetTouchEvent()
	{
		activeFingerIndex = -1;
		isDraggingLever = false;
	}
	
	private void PostStopSignal()
	{
		// Clearing nearStation also keeps playBlinkSound from scheduling another blink.
		nearStation = false;
		stopPulsing();
		Messenger<float>.postMessage( MessageType.StopAtTime, currentStationTime );
	}

	private void OnTargetSpeedChanged( float speed )
	{
		// An unchanged value does nothing, including this component's own posted speed if it is
		// delivered back here.
		if( speed != targetSpeed )
		{
			targetSpeed = speed;
			// The lever is tweened only while the first-person controls are visible; otherwise it
			// is set directly.
			SetLeverToSpeed( targetSpeed, guiIsVisible );
		}
	}
	
	// Sets the lever to reflect the given speed, in [0 : 1]
	private void SetLeverToSpeed( float speed, bool animated = false )
	{
		speedLever = GameObject.Find("LeverRotationObject");

		// Speed maps linearly onto the angle: 0 gives 359.9, 1 gives 333, and 0.5 gives 346.45.
		float rotation = speed * (levelMax-levelMin) + levelMin;

		if( animated ){
			float levelEuler = speedLever.transform.localRotation.eulerAngles.z;
			// This uses the same wrap correction as drag start, so the tween starts inside the
			// lever range rather than near 0.
			float latestRot = levelEuler < levelMax ? 360 - levelEuler : levelEuler;
			// The previous lever tween is stopped by name first, so two tweens don't fight over
			// the angle.
			iTween.StopByName ("LeverValueToTween");

			iTween.ValueTo (gameObject, iTween.Hash (
				"name", "LeverValueToTween",
				"from", latestRot, 
				"to", rotation,
				"easetype", LeverTweenEaseType, 
				"onupdate", "OnLeverUpdate", 
				"time", LeverTweenTime));
		}else{
			OnLeverUpdate( rotation );
		}
	}

	/// <summary>
	/// This is the update target for LeverValueToTween and the direct path from SetLeverToSpeed. It
	/// replaces only the z angle.
	/// </summary>
	public void OnLeverUpdate( float leverRotateZ )
	{
		speedLever.transform.localRotation = Quaternion.Euler(speedLever.transform.localRotation.eulerAngles.x, speedLever.transform.localRotation.eulerAngles.y, leverRotateZ);
	}
	
	private void ShowStationSign( bool show )
	{
		ShowStationSign (show, nearStationType);
	}
	
	private void ShowStationSignQuick( bool show, TrackEventType type)
	{
		// Visibility is recorded even when the sign object is absent, so ShowStationSign's show ==
		// isSignVisible check sees the right state.
		isSignVisible = show;
		
		if(!stationSign){
			return;	// lever cam isn't active atm (i.e. station_signs not yet instantiated)
		}
		
		// This quick variant plays the _up/_down clips, used when restoring the sign on camera
		// changes. ShowStationSign plays _on/_off for station events.
		string anim = "cargo_sign_down";
		if(show){
			if(type == TrackEventType.CargoStation){
				anim = "cargo_sign_up";
			}else if(type == TrackEventType.PassengerStation){
				anim = "passenger_sign_up";
			}
			
			stopPulsing();
			pulse();
		}else{
			if(type == TrackEventType.CargoStation){
				anim = "cargo_sign_down";
			}else if(type == TrackEventType.PassengerStation){
				anim = "passenger_sign_down";
			}
			stopPulsing();
		}
		if (anim != string.Empty){
			stationSign.animation.Play(anim);
		}
	}
	
	private void ShowStationSign( bool show, TrackEventType type )
	{
		// Returning when nothing changes keeps repeated station events from replaying the clip or
		// restarting the blink.
		if( !stationSign || show == isSignVisible )
			return;
			
		isSignVisible = show;
		
		// Hiding with an undefined type updates the flag but plays no clip.
		if(show==false && type == TrackEventType.Undefined){
			return;
		}
		
		string anim = "cargo_sign_down";
		if(show){
			if(type == TrackEventType.CargoStation){
				anim = "cargo_sign_on";
			}else if(type == TrackEventType.PassengerStation){
				anim = "passenger_sign_on";
			}	
			
			stopPulsing();
			pulse();
		}else{
			if(type == TrackEventType.CargoStation){
				anim = "cargo_sign_off";
			}else if(type == TrackEventType.PassengerStation){
				anim = "passenger_sign_off";
			}		
			stopPulsing();
		}
		if (anim != string.Empty){
			stationSign.animation.Play(anim);
		}
	}
	public void pulse(){
		// There is no blinking while the first-person controls are hidden.
		if(!guiIsVisible){
			return;
		}
		// It is set true so the first playBlinkSound flips it to false. Blinks then alternate
		// between pitch 0.8 with grey 0.5 and pitch 1.0 with white, each after a 0.21 s delay plus
		// a 0.1 s tween.
		highPitchBlinkSound = true;
		startBlinkSound();
	}
	
	private void startBlinkSound(){
		// This value tween animates nothing and serves as a timer. Its completion calls
		// playBlinkSound, which starts another one while nearStation holds.
		Hashtable args = new Hashtable();
		args.Add("from", 0f);
		args.Add("to", 1f);
		args.Add("delay", 0.21f);
		args.Add("time", 0.1f);
		args.Add("onupdate", string.Empty);
		args.Add("onupdatetarget", gameObject);
		args.Add("name", "pulseSound1");
		args.Add("oncomplete", "playBlinkSound");
		args.Add("oncompletetarget", gameObject);
				
		iTween.ValueTo (gameObject, args);		
	}
	
	private void playBlinkSound(){
		AudioClip tickSnd = Resources.Load("Sounds/tick1") as AudioClip;
		float pitch = 1.0f;
		
		highPitchBlinkSound = !highPitchBlinkSound;		
		
		if (!highPitchBlinkSound){
			pitch = 0.8f;
		}
		
		stationSign.audio.pitch = pitch;
		stationSign.audio.PlayOneShot(tickSnd);
		
		
		
		Color col = stationSign.transform.Find("lever_signs_root").renderer.material.color;
		float rgb = 0.500f;
		if(highPitchBlinkSound){
			rgb = 1.000f;
		}
		col.r=rgb;col.g=rgb;col.b=rgb;
		stationSign.transform.Find("lever_signs_root").renderer.material.color = col;
		if(nearStation){ // while still near the station, keep blinking
			startBlinkSound();
		}
			
	}
	
	public void stopPulsing(){
		// Stopping the named tween drops its pending completion and ends the blink loop. The sign
		// colour is then reset to grey.
		iTween.StopByName("pulseSound1");
		stationSign.audio.Stop();
		Color col = stationSign.transform.Find("lever_signs_root").renderer.material.color;
		col.r=0.5f;col.g=0.5f;col.b=0.5f;
		stationSign.transform.Find("lever_signs_root").renderer.material.color = col;
	}
	
	// Oh no! We're stopping at a station!
	// Hold on, guys!
	// READJUST speed to 0 so we stop!
	private void OnStopAtTime( float normalizedAnimationStopTime )
	{
		// Unless the train is within 40 × Epsilon of the station time, both targetSpeed and the
		// lever go to zero.
		bool timeCheck = Utils.TimeDistance( currentStationTime, trainCtrl.AnimationNormalizedTime ) < 40d * trainCtrl.Epsilon;	
		if( !timeCheck )
		{
			SetLeverToSpeed( targetSpeed = 0 );
		}
	}
	
	// Does this for potential straggler updates that
	// occur slightly after the station has literally stopped
	// (this would lead to "fake bookings" if we didn't
	// resolve with this sanity check)
	private void ReturnLeverToZero()
	{
		if( !speedLever )
			return;
		// Rotates the lever back to levelMin in local space over half a second.
		float targetLeverTime = 0.5f;
						
		iTween.RotateTo(speedLever, iTween.Hash( 
					"name", "leverAnim",
					"z", levelMin, 
					"time", targetLeverTime,
					"islocal", true,
					"easeType", iTween.EaseType.easeOutSine));
	}
	
	private void OnNearingStation( float time, TrackEventType type )
	{
		if( type == TrackEventType.CargoStation
			|| type == TrackEventType.PassengerStation )
		{
			// Only cargo and passenger stations count. Their time is kept for CanStopAtStation and
			// the StopAtTime message.
			currentStationTime = time;
			nearStation = true;
			nearStationType = type;
			
			ShowStationSign( nearStation, type );
		}
	}
	
	private void OnStoppedStation()
	{ 
		nearStation = false;
		ShowStationSign( nearStation, nearStationType);
	}
	
	private void OnLeavingStation( int index, TrackEventType type )
	{
		if( type == TrackEventType.CargoStation
			|| type == TrackEventType.PassengerStation )
		{
			nearStation = false;
			ShowStationSign( nearStation, type );
		}
	}
}
