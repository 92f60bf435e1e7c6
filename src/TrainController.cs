using UnityEngine;

/// <summary>
/// Eases TrainSpeed toward targetTrainSpeed each frame and drives the looping "run" animation with
/// it, so the animation's normalized time is the train's position on the track (whole part = laps
/// done).
/// </summary>
public class TrainController : MonoBehaviour {
	
	//speed ramping
	public float LocomotiveWheelSpeed = 4.1f;
	public float WagonsWheelSpeed = 12.6f;
	public float AccelerationTime = 2;
	public float DeccelerationTime = 3;
	public iTween.EaseType AccelerationEaseType = iTween.EaseType.linear;
	public iTween.EaseType DeccelerationEaseType = iTween.EaseType.linear;
	public iTween.EaseType StopEaseType = iTween.EaseType.linear;
	public bool HasCargo = false;
	public AudioClip breakSound;
	public string myCargoStation;
	public float TrainSpeed = 0f;
	
	//demanded target velocity
	public float targetTrainSpeed;
	
	//deceleration threshold - if decelerating more than that, the train will bump the speed 
	public float LongestStopTimeThreshold = 10f;
	
	/// <summary>
	/// Starting point of the "run" animation on the loop; Update overwrites it every frame with the
	/// current fractional position.
	/// </summary>
	public float AnimationNormalizedTime = 0.05f;
	/// <summary>
	/// Speeds at or below this snap to zero, and positions this close to a stop point count as
	/// arrived.
	/// </summary>
	public double Epsilon = 5e-05;
	
	AnimationState spinAnimation;
	GameObject[] wheels;
	
	float stopAtTime;
	float currentStationTime; //passenger or cargo station
	bool nearStation;
	
	//Keep track of the lap count
	float lapCount = 0;
	
	//Track when we started the session
	float sessionStartTime;
	
	bool isPlayingBreakSound;
	TrainSoundController tsc;
	MusicController music;
	
	/// <summary>
	/// The listeners registered here are never removed in OnDestroy.
	/// </summary>
	void Awake () {
		spinAnimation = GameObject.Find("/Train/locomotive_joint/Locomotive/locomotive_wheels").animation["spin"];
		wheels = GameObject.FindGameObjectsWithTag("Wheels");
		tsc = GameObject.Find("/Train/locomotive_joint/Locomotive/locomotive_wheels").GetComponent<TrainSoundController>();
		music = GameObject.Find("MusicController").GetComponent<MusicController>();
		
		//Start animation at a certain point
		animation["run"].normalizedTime = AnimationNormalizedTime;
				
		Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, OnChangeTargetTrainSpeed);
		Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
		Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, OnNearingStation);
		Messenger<int, TrackEventType>.addListener(MessageType.OnLeavingStation, OnLeavingStation);
		
		//Disable screen dimming
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//Keep track of the number of laps and the time
		sessionStartTime = Time.time;
	}
	
	void OnDestroy() {
		//Log out session ended
		float sessionDuration = Time.time - sessionStartTime;
		float sessionMinutes = sessionDuration / 60;
		TBNativeBinding.LogEventWithTwoParameters("[In App] - Session Ended",
												  "minutes", sessionMinutes.ToString("F2"),
												  "laps", lapCount.ToString("F2"));
		//Re-enable screen dimming
		Screen.sleepTimeout = SleepTimeout.SystemSetting;	
	}
	
	void Update () {
		// normalizedTime keeps growing past 1 on a looping clip, so its value is laps travelled;
		// 2.5 means two and a half laps.
		lapCount = animation["run"].normalizedTime;
		// Fractional part only, the position within the current lap in the range [0, 1).
		AnimationNormalizedTime = animation["run"].normalizedTime % 1;
		
		UpdateTrainSpeed();
		UpdateWheels();
		
		//if we have a sound controller, we need to update it too.
		if(tsc) {
			// Unity's bool conversion also treats a destroyed controller as absent.
			tsc.update(TrainSpeed);	
		}
	}
	
	void UpdateWheels() {
		//apply speed to all wheels
		spinAnimation.speed = TrainSpeed * LocomotiveWheelSpeed;
		foreach(GameObject wheel in wheels) {
			wheel.animation["spin"].speed = TrainSpeed * WagonsWheelSpeed;
		}
	}
	
	/// <summary>
	/// Lerp with a rate of deltaTime times the chosen factor closes that fraction of the gap each
	/// frame, so the approach is exponential and never lands exactly; the Epsilon snap below
	/// settles it at zero. At 60 fps with factor 3, about 5% of the gap closes per frame.
	/// </summary>
	void UpdateTrainSpeed() {
		float acceleration;
		
		if (targetTrainSpeed > TrainSpeed)
			acceleration = AccelerationTime;
		else
			acceleration = DeccelerationTime;
			
		TrainSpeed = Mathf.Lerp(TrainSpeed, targetTrainSpeed, Time.deltaTime * acceleration);
		
		if (TrainSpeed <= Epsilon)
			TrainSpeed = 0;     
		
		animation["run"].speed = TrainSpeed;
	}
	
	void OnChangeTargetTrainSpeed(float targetSpeed) {
		// Requested speeds are kept in [0, 1]; any running stop or bump tween is cancelled so the
		// lever overrides an automatic stop.
		targetTrainSpeed = Mathf.Clamp01(targetSpeed);
		iTween.StopByName("stopTrainTween");
		iTween.StopByName("bumpSpeedTween");
	}
	
	void OnNearingStation(float time, TrackEventType type) {
		if (type == TrackEventType.CargoStation || type == TrackEventType.PassengerStation) {
			music.PlayOneShot("Sounds/station_announce_card_show");
			currentStationTime = time;			
			nearStation = true;
		}
	}
	
	void OnLeavingStation(int index, TrackEventType type) {
		if (type == TrackEventType.CargoStation || type == TrackEventType.PassengerStation) {
			music.PlayOneShot("Sounds/station_announce_card_hide");
			nearStation = false;	
		}
	}
	
	/* the first message one needs to send is StopAtTime() to prepare for the arrival
	 * then, after a message to stop is sent, this method can be called to schedule the stop as late as possible
	 */
	
	//calculate how long do we need to stop by slowing down, given our time to slow down
	double TimeToSlowDownUntilStop(float stopTime, float speed)
	{
		// Computes a constant-deceleration stop over the remaining distance: with distance d and
		// speed v, the rate is v²/2d and the time is 2d/v. For d = 4 and v = 0.5 the result is 16.
		double distance = Utils.TimeDistance(stopTime, animation["run"].normalizedTime % 1);//normalized distance
		double animationDistance = animation["run"].length * distance; //distance taking into account the animation length
		
		double breakRate = 0.5 * speed * speed / animationDistance;
		
		// A zero distance gives NaN or infinity, and a negative one a negative rate; both mean no
		// slowing time.
		if (double.IsNaN(breakRate) || breakRate < 0)
			return 0;
		else if (breakRate == 0)
			return animationDistance;
		else
			return 2.0 * animationDistance / speed;
	}
	
	//calculate speed that we need to be in order to stop at desired time by slowing down
	double SpeedToStopWithinTime(float stopTime, float startSpeed)
	{
		double distance = Utils.TimeDistance(stopTime, animation["run"].normalizedTime % 1);//normalized distance
		double animationDistance = animation["run"].length * distance; //distance taking into account the animation length
		
		double breakRate = 0.5 * startSpeed * startSpeed / animationDistance;
		
		if (double.IsNaN(breakRate) || breakRate <= 0) {
			return 0;
		} else {
			// startSpeed is the time window here; the result is the speed that covers the distance
			// in it, so 5 units in 10 seconds gives 1.
			return 2.0 * animationDistance / startSpeed;
		}
	}
	
	//callback for stopping at a certain time
	void OnStopAtTime(float stopTime) {
		//already past the station
		if (Utils.TimeDistance(currentStationTime, animation["run"].normalizedTime % 1) < Epsilon || !nearStation)
			return;
		
		// Freezes the lever target at the current speed so the easing in UpdateTrainSpeed does not
		// fight the stop tween.
		targetTrainSpeed = TrainSpeed;
		stopAtTime = stopTime;
		iTween.StopByName("stopTrainTween");
		
		//calculate time that we will need to slow down such that the train stops exactly on a desired time
		double slowDownTime = TimeToSlowDownUntilStop(stopAtTime, TrainSpeed);
		music.PlayOneShot("Sounds/train_stopping");
		
		//if slow down time is too long or if the train is at a stop (and it's more than Epsilon from the station), then increase speed a little bit
		if (slowDownTime > LongestStopTimeThreshold || TrainSpeed == 0)
		{
			// LongestStopTimeThreshold is passed as the time window, giving the speed that covers
			// the distance in that many seconds; the clamp keeps the bump between a third and full
			// speed.
			float bumpSpeed = (float)SpeedToStopWithinTime(stopAtTime, LongestStopTimeThreshold);
			bumpSpeed = Mathf.Clamp(bumpSpeed, 0.333f, 1.0f);
			
			//calculate what will be the breaking time required to slow down from the adjusted speed
			double adjustedSlowDownTime = TimeToSlowDownUntilStop(stopAtTime, bumpSpeed);
			
			// Bumps only when slowing from the new speed would take more than a second; otherwise
			// nothing is started.
			if (adjustedSlowDownTime > 1)
				StartBumpToSpeedTween(bumpSpeed, 1);	
		}
		else if (slowDownTime > 0.05) {
			Messenger<double>.postMessage(MessageType.TrainBreakTime, slowDownTime);
			StartSpeedDecelerationTweenWithDuration(slowDownTime);	//this is the normal scenario which triggers in most cases.
		} else {					//slowDownTime <= 0.05:
			PerformActionsOnStop();	//stop immediately
		}
	}
	
	//tweening
	void StartBumpToSpeedTween(double speed, double duration) {
		// This tween is named "bumpSpeedTween", so StopByName("stopTrainTween") never cancels it;
		// the lever and the stop point stop it by this name.
		iTween.ValueTo(gameObject, iTween.Hash("name", "bumpSpeedTween",
											   "from", TrainSpeed,
											   "to", speed,
											   "time", duration,
											   "easetype", iTween.EaseType.easeOutCirc,
											   "onupdate", "OnUpdateTrainSpeed",
											   "oncomplete", "OnCompleteSpeedBumpTween"));
	
	}
	
	void StartSpeedDecelerationTweenWithDuration(double duration) {
		iTween.ValueTo(gameObject, iTween.Hash("name", "stopTrainTween",
											   "from", TrainSpeed,
											   "to", 0,
											   "time", duration,
											   "easetype", StopEaseType,
											   "onupdate", "OnUpdateTrainSpeed",
											   "oncomplete", "OnCompleteTrainSpeedTween"));
	}
	
	void OnUpdateTrainSpeed(float newSpeed) {
		// Writes the target too, so UpdateTrainSpeed's Lerp leaves the tweened value unchanged.
		TrainSpeed = targetTrainSpeed = newSpeed;
		double remainingTime = Utils.TimeDistance(stopAtTime, animation["run"].normalizedTime % 1);
		// The remaining distance wraps around the loop, so a value over half a lap means the stop
		// point was just passed.
		if (remainingTime <= Epsilon || remainingTime > 0.5) { //or if we ever go past the stop point due to an increase in speed, then immediatelly stop
			iTween.StopByName("stopTrainTween");
			iTween.StopByName("bumpSpeedTween");
			PerformActionsOnStop();
		}
	}
	
	/// <summary>
	/// After the bump the deceleration is recomputed from the new speed and started
	/// unconditionally.
	/// </summary>
	void OnCompleteSpeedBumpTween() {	//when we increase the speed to a certain level, we then need to try again calculating our slow down speed and distance
		double slowDownTime = TimeToSlowDownUntilStop(stopAtTime, TrainSpeed);
		Messenger<double>.postMessage(MessageType.TrainBreakTime, slowDownTime);
		StartSpeedDecelerationTweenWithDuration(slowDownTime);
	}
	
	void OnCompleteTrainSpeedTween() {	//done with the normal stop processing
		PerformActionsOnStop();
	}
		
	void PerformActionsOnStop() {
		// Zeroes the animation speed directly so the train halts in this frame rather than on the
		// next Update.
		animation["run"].speed = TrainSpeed = targetTrainSpeed = 0;
		
		nearStation = false;
	}
	
	void SignalStationStopIfDecelerating(float newSpeed) {
		if (nearStation && newSpeed < TrainSpeed && targetTrainSpeed == 0) {
			Messenger<float>.postMessage(MessageType.StopAtTime, currentStationTime);
		}
	}
}
