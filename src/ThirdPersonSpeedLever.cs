/*
 * Runs the on-screen speed lever. Taps snap the handle to one of four speed steps, drags move it
 * smoothly, and each change is posted as ChangeTargetTrainSpeed; speeds posted by others move the
 * handle too. When the train nears a station with the lever at or below the stop threshold, it
 * posts StopAtTime with that station's time. Visibility follows the active camera and
 * ShowSpeedLever, and a knob slides in while the lever is held and out when it is released.
 */
using UnityEngine;

public class ThirdPersonSpeedLever : MonoBehaviour
{
    public float targetSpeed;
    public bool IsActive;

    bool isDragging = false;
    /// <summary>
    /// -1 when no finger owns the lever; drag moves from any other finger are ignored.
    /// </summary>
    int activeFingerIndex = -1;

    GameObject speedHandle;
    GameObject speedBase;
    GameObject speedHandleKnob;

    public iTween.EaseType HandleTweenEaseType = iTween.EaseType.easeInOutSine;
    public float HandleTweenTime = 0.3f;

    /// <summary>
    /// Handle inset y and finger y at drag start; the handle follows the finger's total offset from
    /// touchBeganY.
    /// </summary>
    float handleYAtTouchBegan;
    float touchBeganY;

    /// <summary>
    /// Handle y range in scaled pixels; levelMin maps to speed 0 and levelMax to speed 1.
    /// </summary>
    float levelMin;
    float levelMax;

    public float touchSensitivity = 1f;

    /// <summary>
    /// Height of one tap step, set in Start to a quarter of the base texture's height minus 20,
    /// scaled.
    /// </summary>
    float speedStepHeight;

    /// <summary>
    /// Set by OnNearingStation for cargo and passenger stations and cleared on leaving or when a
    /// stop is posted, so a new stop needs another OnNearingStation.
    /// </summary>
    bool nearStation = false;
    float currentStationTime;
    TrainController trainCtrl;

    /// <summary>
    /// Speeds at or below 0.11 count as stopping; among the tap steps only 0 qualifies, since the
    /// next step is 0.333.
    /// </summary>
    float stopSpeedThreshold = 0.11f;

	/// <summary>
	/// Last integer handle y at which the tick sound played.
	/// </summary>
	float myLatestSoundPos;
	AudioSource tick;
	bool shouldShow;

	string activeCameraTag;

	/// <summary>
	/// Drag moves post speed changes at most once per 0.1 s; drag end and long finger ups post the
	/// final value.
	/// </summary>
	float minUpdateTime = 0.1f;
	
    void Awake()
    {
        // Parts are found by object name, and the first match for each name is used.
        speedHandle = GameObject.Find("SpeedHandle");
        speedBase = GameObject.Find("SpeedBase");
        speedHandleKnob = GameObject.Find("SpeedHandleKnob");
		tick = GameObject.Find("Cab").audio;
        Messenger<bool>.addListener(MessageType.ShowSpeedLever, OnShowSpeedLever);
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
        Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
        Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, OnTargetSpeedChanged);
        Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, OnNearingStation);
        Messenger<int, TrackEventType>.addListener(MessageType.OnLeavingStation, OnLeavingStation);

        trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();
    }

    // Use this for initialization
    void Start()
    {
        // With Utils.Scale = 1 the handle runs from y = -168 to 69, a span of 237 pixels.
        levelMin = -168f * Utils.Scale;
        levelMax = 69f * Utils.Scale;

        // Example: a base inset 120 high at scale 1 gives steps (120 - 20) × 0.25 = 25 pixels
        // tall.
        speedStepHeight = 0.25f * (speedBase.guiTexture.pixelInset.height - 20) * Utils.Scale;
		
		myLatestSoundPos = speedHandle.guiTexture.pixelInset.y;
		// The knob rests one knob-width to the left and slides 8.5% of its screen width in while
		// held.
		knobOutX = -speedHandleKnob.guiTexture.pixelInset.width;
		knobXMoveDist = speedHandleKnob.guiTexture.GetScreenRect().width*0.085f;
     	
		// Lines the knob up with the handle before the handle jumps, without animation, to the
		// train's current speed.
		Rect r = speedHandleKnob.guiTexture.pixelInset;
		r.y = myLatestSoundPos;
		speedHandleKnob.guiTexture.pixelInset = r;
        SetHandleToSpeed(trainCtrl.TrainSpeed, false);
		
    }

    public void Activate()
    {        
        Show(true); 
    }

    public void Deactivate()
    {
		// Snaps the knob to its out position without a tween before hiding.
		Rect r = speedHandleKnob.guiTexture.pixelInset;
		r.x = knobOutX;
		speedHandleKnob.guiTexture.pixelInset = r;
        Show(false);
        
    }

    public bool OnTap(Vector2 vecPosition)
    {
        if (speedHandle.guiTexture.HitTest(vecPosition) ||
            speedBase.guiTexture.HitTest(vecPosition))
        {
            // baseYPos is the screen y of the lowest step, and adding half a step rounds to the
            // nearest one. Example: step 25, scale 1, tap 40 above base gives (40 + 12.5) / 25 =
            // 2.1, floored to step 2, which is speed 0.666.
            float baseYPos = Screen.height/2f - (1f - speedBase.transform.position.y) * speedBase.guiTexture.pixelInset.height + 30*Utils.Scale;
            float speedIndexFloat = Utils.Scale * (vecPosition.y - baseYPos + speedStepHeight/2) / speedStepHeight;
            float speedIndex = Mathf.Floor(speedIndexFloat);
            speedIndex = Mathf.Clamp(speedIndex, 0, 3);
            // Steps 0 to 3 map to speeds 0, 0.333, 0.666 and 0.999.
            float value = 0.333f * speedIndex;
            SetHandleToSpeed(value);
            if (value != targetSpeed)
            {
                targetSpeed = value;
                Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, targetSpeed);
            }
            ResetTouchEvent();

            // Checked after the new target is set, so tapping the lowest step near a station posts
            // the stop.
            if (CanStopAtStation())
            {
                PostStopSignal();
            }
            return true;
        }
        return false;
    }

    public bool OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (speedHandle.guiTexture.HitTest(fingerPos) || speedBase.guiTexture.HitTest(fingerPos))
        {
            // The finger that went down owns the lever until ResetTouchEvent; the knob slides in
            // to show it is held.
            isDragging = true;
            activeFingerIndex = fingerIndex;
			moveKnobIn();
            float baseYPos = Screen.height/2f - (1f - speedBase.transform.position.y) * speedBase.guiTexture.pixelInset.height + 30*Utils.Scale;
            float speedIndexFloat = Utils.Scale * (fingerPos.y - baseYPos + speedStepHeight/2) / speedStepHeight;
            float speedIndex = Mathf.Floor(speedIndexFloat);
            speedIndex = Mathf.Clamp(speedIndex, 0, 3);
            // Only the lowest step acts on finger down, by forcing speed 0; higher steps wait for
            // the tap or drag handlers.
            if (speedIndex == 0)
            {
                targetSpeed = 0;
            }
            // When a stop is possible the hold ends at once and StopAtTime is posted instead of a
            // speed change; otherwise 0 is posted whenever the target is 0, even if it already
            // was.
            if (CanStopAtStation())
            {
                ResetTouchEvent();
                PostStopSignal ();
            } else if (targetSpeed == 0) {
				Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, targetSpeed);
			}
            return true;
        }
        return false;
    }
    public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Only holds longer than 0.25 s end here; a short press that also reaches OnTap gets its
        // knob slid out when the animated handle move completes.
        if (isDragging && timeHeldDown > 0.25f)
        {
            ResetTouchEvent();
			moveKnobOut();
            Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, targetSpeed);
            return true;
        }
        return false;
    }

    public bool OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (speedHandle.guiTexture.HitTest(fingerPos) || speedBase.guiTexture.HitTest(fingerPos))
        {
            isDragging = true;
            activeFingerIndex = fingerIndex;
            // Records start points so each drag move places the handle by its total offset rather
            // than by adding up deltas.
            touchBeganY = fingerPos.y;
            handleYAtTouchBegan = speedHandle.guiTexture.pixelInset.y;
            return true;
        }
        return false;
    }

	float lastUpdate;
    public bool OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (activeFingerIndex == fingerIndex && isDragging)
        {
            float handleDragDistance = fingerPos.y - touchBeganY;

            // Example: with touchSensitivity 2, a 40-pixel finger move shifts the handle 20
            // pixels.
            float handleY = handleYAtTouchBegan + handleDragDistance/touchSensitivity;
            handleY = Mathf.Clamp(handleY, levelMin, levelMax);

            Rect r = speedHandle.guiTexture.pixelInset;
            r.y = handleY;
            speedHandle.guiTexture.pixelInset = r;

            // The knob copies the handle's y but keeps its own x, which only the knob tweens
            // change.
            r.x = speedHandleKnob.guiTexture.pixelInset.x;
            speedHandleKnob.guiTexture.pixelInset = r;
            // Speed is the handle's fraction of the range: at scale 1, y = -49.5 gives (-49.5 +
            // 168) / 237 = 0.5.
            float speed = Mathf.Clamp01((handleY - levelMin)/(levelMax - levelMin));
            if (speed != targetSpeed)
            {
                targetSpeed = speed;
                // Throttled posts are not queued; targetSpeed still holds the newest value for
                // drag end to post.
                if(Time.time - lastUpdate > minUpdateTime)
                {
                    lastUpdate = Time.time;
                    Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, targetSpeed);
                }
            }

            // Ticks when the handle's integer y is a multiple of 4 and differs from the last tick,
            // so fast drags can skip ticks.
            int handleYInt = (int)speedHandle.guiTexture.pixelInset.y;
            if (handleYInt != myLatestSoundPos && handleYInt%4==0)
            {
 				if(tick)
				{
					tick.Play();
				}
                myLatestSoundPos = handleYInt;
            }
            // Dragging down to the threshold near a station ends the drag and posts the stop in
            // the middle of the gesture.
            if (CanStopAtStation())
            {
                ResetTouchEvent();
                PostStopSignal();
            }
            return true;
        }
        return false;
    }

    public bool OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (activeFingerIndex == fingerIndex && isDragging)
        {
            ResetTouchEvent();
            // Refreshed to the handle's resting y, which the next drag begin overwrites anyway.
            handleYAtTouchBegan = speedHandle.guiTexture.pixelInset.y;
            Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, targetSpeed);
			moveKnobOut();
            return true;
        }
        return false;
    }

    void ResetTouchEvent()
    {
        isDragging = false;
        activeFingerIndex = -1;
    }

    bool CanStopAtStation()
    {
        // Example with the station at 0.3: time 0.25 passes because it is below the station, time
        // 0.6 fails because 0.3 is not above 0.5, and time 0.85 passes. justStopped blocks a
        // second stop within 40 × Epsilon of the station, measured by Utils.TimeDistance.
        bool hasExceededStation = (trainCtrl.AnimationNormalizedTime < currentStationTime || //It's a loop - force stop anyway
                                  trainCtrl.AnimationNormalizedTime - currentStationTime > 0.5f //It was a long time since the train stopped
                                  );
        bool justStopped = (Utils.TimeDistance(currentStationTime, trainCtrl.AnimationNormalizedTime) < 40d * trainCtrl.Epsilon);
        return (nearStation && targetSpeed <= stopSpeedThreshold && !justStopped && hasExceededStation);
    }

    void PostStopSignal()
    {
        // Clearing nearStation first keeps later drag moves on the same approach from posting
        // StopAtTime again.
        nearStation = false;
        Messenger<float>.postMessage(MessageType.StopAtTime, currentStationTime);
    }

    void OnTargetSpeedChanged(float speed)
    {
        // Equal values, including this class's own posts, which set targetSpeed before posting, do
        // nothing; other values move the handle without animation.
        if (speed != targetSpeed)
        {
            targetSpeed = speed;
            SetHandleToSpeed(targetSpeed,false);
        }
    }

    void OnNearingStation(float time, TrackEventType type)
    {
        if (type == TrackEventType.CargoStation || type == TrackEventType.PassengerStation)
        {
            currentStationTime = time;
            nearStation = true;
        }
    }

    void OnLeavingStation(int index, TrackEventType type)
    {
        if (type == TrackEventType.CargoStation || type == TrackEventType.PassengerStation)
        {
            nearStation = false;
        }
    }

    void SetHandleToSpeed(float speed, bool animated = true)
    {	
		// Example: speed 0.5 at scale 1 gives (int)(118.5 - 168) = -49, since the cast truncates
		// toward zero.
		int handleY = (int)(speed * (levelMax - levelMin) + levelMin);
        if(animated)
        {
            // Stopping the earlier tween by name lets a new tap retarget the handle; when the
            // tween completes, the knob slides out.
            iTween.StopByName("HandleValueToTween");
            iTween.ValueTo(gameObject, iTween.Hash("name", "HandleValueToTween",
                                                   "from", speedHandle.guiTexture.pixelInset.y,
                                                   "to", (float)handleY,
                                                   "easetype", HandleTweenEaseType,
                                                   "onupdate", "OnHandleUpdate",
                                                   "time", HandleTweenTime,
                                                   "oncomplete","moveKnobOut",
                                                   "oncompletetarget",gameObject));
        }
        else
        {
            OnHandleUpdate(handleY);
        }
    }

    /// <summary>
    /// Called by the handle value tween on each update and directly for instant moves; the knob
    /// keeps its x and takes the handle's y.
    /// </summary>
    public void OnHandleUpdate(float handleY)
    {
        Rect r = speedHandle.guiTexture.pixelInset;
        r.y = handleY;
        speedHandle.guiTexture.pixelInset = r;

        r.x = speedHandleKnob.guiTexture.pixelInset.x;
        speedHandleKnob.guiTexture.pixelInset = r;
    }

    void OnStopAtTime(float normalizedAnimationStopTime)
    {
        // Near the station's own time the lever is left alone; otherwise it drops to speed 0
        // without animation.
        bool justStopped = (Utils.TimeDistance(currentStationTime, trainCtrl.AnimationNormalizedTime) < 40d * trainCtrl.Epsilon);
        if(!justStopped)
        {
            targetSpeed = 0;
            SetHandleToSpeed(targetSpeed, false);
        }        
    }

    private void OnUpdateHandle(float value)
    {
        Rect r = speedHandle.guiTexture.pixelInset;
        r.y = value;
        speedHandle.guiTexture.pixelInset = r;

        r.x = speedHandleKnob.guiTexture.pixelInset.x;
        speedHandleKnob.guiTexture.pixelInset = r;
    }
	
    
    float knobOutX ;
	float knobXMoveDist;
	void moveKnobIn()
	{
        // The lever sounds play only while the knob is visible.
        if (speedHandleKnob.active)
        {
            audio.PlayOneShot(Resources.Load("Sounds/lever_down") as AudioClip);
        }


		// Stopping both knob tweens first makes the latest press or release decide the knob's
		// position.
		iTween.StopByName("KnobIn");
		iTween.StopByName("KnobOut");
		iTween.ValueTo(gameObject, iTween.Hash (
        "name", "KnobIn",
        "from", speedHandleKnob.guiTexture.pixelInset.x,
        "to", knobOutX+knobXMoveDist,
        "easetype", iTween.EaseType.linear,
        "onupdate", "OnHandleUpdateX",
        "time", 0.1f));
	}

    /// <summary>
    /// Receives the knob x from the KnobIn and KnobOut value tweens.
    /// </summary>
    public void OnHandleUpdateX(float handleX)
    {        
        Rect r = speedHandleKnob.guiTexture.pixelInset;
        r.x = handleX;
        speedHandleKnob.guiTexture.pixelInset = r;
    }

	void moveKnobOut()
	{
        if (speedHandleKnob.active)
        {
            audio.PlayOneShot(Resources.Load("Sounds/lever_up") as AudioClip);
        }

		iTween.StopByName("KnobIn");
		iTween.StopByName("KnobOut");
		iTween.ValueTo(gameObject, iTween.Hash (
        "name", "KnobOut",
        "from", speedHandleKnob.guiTexture.pixelInset.x,
        "to", knobOutX,
        "easetype", iTween.EaseType.easeOutBack,
        "onupdate", "OnHandleUpdateX",
        "time", 0.2f));

	}

	void OnShowSpeedLever(bool show)
	{
        // Remembers the request so a later switch to the fixed camera can honour it.
        shouldShow = show;
        Show(show);
	}

	void Show(bool show)
	{
        // In first-person view a show request is ignored, but a hide still goes through.
        if (show && activeCameraTag == "1stPersonCamera")
        {
            return;
        }

        speedHandle.active = show;
		speedBase.active = show;
		speedHandleKnob.active = show;
		
		// The lever is registered for touches only while it is shown.
		if(show)
		{
			TouchManager.AddListener(TouchType.Tap, this);
		}
		else
		{
			TouchManager.RemoveListener(this);
		}

	}

	void OnActiveCameraChanged(string cameraType)
	{
	    activeCameraTag = cameraType;
		// The third-person camera always shows the lever; the fixed camera shows it only if the
		// last ShowSpeedLever asked for it, which CargoStationController turns off on a stop
		// signal.
		if(cameraType == "3rdPersonCamera" 
			|| (cameraType == "FixedCamera" && shouldShow))
		{
			IsActive = true;
			Activate();
		}
		else
		{
			IsActive = false;
			Deactivate();
		}
	}

}
