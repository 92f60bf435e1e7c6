/*
 * Drives the train's audio and particle effects from its speed. TrainController calls update with
 * the current speed each frame; that call plays the stop smoke once per stop, scales the constant
 * smoke and sets the wind volume. This class's own Update compares the speed from frame to frame
 * to run the brake sound and sparks. Start adds an event at time 0 of the wheel "spin" clip that
 * calls doPoof, which plays a chuff and smoke burst scaled by speed and now and then a rail clip.
 * Awake and Start look up scene objects by fixed paths, so those objects must exist.
 */
using UnityEngine;

public class TrainSoundController : MonoBehaviour {
	
	AudioClip railSound1, railSound2, railSound3, railSound4;
	AudioClip poofSound;
	AudioClip breakSound;
	
	AudioSource railSS, breakSS, poofSS, windSS;	
	
	ParticleSystem stopSmokeLeft;
	ParticleSystem stopSmokeRight;
	ParticleSystem smokeBurst;
	ParticleSystem sparksRight;
	ParticleSystem sparksLeft;
	ParticleSystem constantSmoke;
	
	
	/// <summary>
	/// Latches true once the stop smoke has played, so it fires once per stop; trainStopped clears
	/// it when speed rises above 0.09.
	/// </summary>
	bool havePlayedStopSmoke = false;
	
	
	void Awake () {
		sparksRight = GameObject.Find("Train/locomotive_joint/TrainParticleGrp/Sparks Right").GetComponent<ParticleSystem>();
		sparksLeft = GameObject.Find("Train/locomotive_joint/TrainParticleGrp/Sparks Left").GetComponent<ParticleSystem>();
		stopSmokeLeft = GameObject.Find("Train/locomotive_joint/TrainParticleGrp/Stop Smoke Left").GetComponent<ParticleSystem>();
		stopSmokeRight = GameObject.Find("Train/locomotive_joint/TrainParticleGrp/Stop Smoke Right").GetComponent<ParticleSystem>();
		constantSmoke = GameObject.Find("Train/locomotive_joint/TrainParticleGrp/Constant Smoke").GetComponent<ParticleSystem>();
		smokeBurst = GameObject.Find("Smoke Burst").GetComponent<ParticleSystem>();
		
		
	
		windSS = GameObject.Find("AtmosphereSounds/wind").audio;
		
		trainCtrl = GameObject.Find("Train").GetComponent<TrainController>();
		breakSoundStartTime = Time.time;
		
		//Hack to prevent smoke on lower samplerates
		if (AudioSettings.outputSampleRate == 22050) {
			havePlayedStopSmoke = true;
		}
	}
	
	//this function is called from the controller, passing their update information
	public void update(float trainSpeed) {
		trainStopped(trainSpeed);
		updateConstantSmoke(trainSpeed);
		updateWindVolume(trainSpeed);
	}
	
	void updateWindVolume(float trainSpeed) {
		// Volume is speed times 0.35, so full speed gives 0.35 and first person gives 0.0875; at
		// speed 0.1 it would be 0.035, so the 0.04 floor applies.
		if (trainSpeed > 1) trainSpeed = 1;
		float vol = trainSpeed * 0.35f;
		
		if (CameraController.currentCameraType == CameraType.FirstPerson) vol *= 0.25f;
		
		if (vol < 0.04f) vol = 0.04f;
		windSS.volume = vol;
	}
	
	void updateConstantSmoke(float trainSpeed) {
		// Each property runs linearly from its speed-0 value to its speed-1 value; at speed 0.5
		// this gives startSpeed 11, lifetime 0.875, gravity 1.75 and emission 9, so lifetime
		// shrinks as speed rises.
		if (trainSpeed > 1) trainSpeed = 1;
		constantSmoke.startSpeed = getValue(trainSpeed, 2, 20);
		constantSmoke.startLifetime = getValue(trainSpeed, 1.5f, 0.25f);
		constantSmoke.gravityModifier = getValue(trainSpeed, 0, 3.5f);
		constantSmoke.emissionRate = getValue(trainSpeed, 3, 15);
	}
	
	/// <summary>
	/// Linear interpolation with no clamp; callers cap p at 1 before calling.
	/// </summary>
	float getValue(float p, float min, float max) {
		return min + (max - min) * p;	
	}
	
	void Start () {
		breakSound = Resources.Load("Sounds/train_breaking") as AudioClip;
		breakSS = GameObject.Find("Train/locomotive_joint/TrainSounds/BreakSound").audio;
		breakSS.volume = 1.0f;
		breakSS.clip = breakSound;
		
		poofSS = GameObject.Find("Train/locomotive_joint/TrainSounds/PoofSound").audio;
		poofSS.volume = 0.5f;
		
		railSS = GameObject.Find("Train/locomotive_joint/TrainSounds/RailSounds").audio;
		railSS.volume = 0.7f;
		
		poofSound = Resources.Load("Sounds/train_poof") as AudioClip;
	
		railSound1 = Resources.Load("Sounds/train_rail_1") as AudioClip;
		railSound2 = Resources.Load("Sounds/train_rail_2") as AudioClip;    
		railSound3 = Resources.Load("Sounds/train_rail_3") as AudioClip;    
		railSound4 = Resources.Load("Sounds/train_rail_4") as AudioClip;    
		
		// DontRequireReceiver lets the event fire without error on objects that lack doPoof.
		AnimationEvent animPoof = new AnimationEvent();
		animPoof.time = 0;
		animPoof.functionName = "doPoof";
		animPoof.messageOptions = SendMessageOptions.DontRequireReceiver;
		gameObject.animation["spin"].clip.AddEvent(animPoof);
	}

	
	public void doPoof() {
		float offset = 0f;
		float minPitch = 0.87f + offset;
		float maxPitch = 1.06f + offset;
		float pitchRange = maxPitch - minPitch;
		// Pitch runs from 0.87 to 1.06 and volume from 0.4 to 0.6 with speed; at speed 0.5 that is
		// 0.965 and 0.5, before the first-person cut.
		float pitch = minPitch + (pitchRange * trainCtrl.TrainSpeed);
		
		float minVol = 0.4f;
		float maxVol = minVol + 0.2f;
		float volRange = maxVol - minVol;
		float vol = minVol  + volRange * trainCtrl.TrainSpeed;
		
		if (CameraController.currentCameraType == CameraType.FirstPerson) {
			pitch *= 0.9f;
			vol *= 0.55f;
		}
		
		poofSS.volume = vol;
		poofSS.pitch = pitch;
		poofSS.PlayOneShot(poofSound);
		
		// A rail clip starts only when none is playing, with a one-in-eight chance; the integer
		// Random.Range(0,4) gives 0 to 3, so index is 1 to 4.
		if (!railSS.isPlaying)
			if (Random.Range(0f, 8f) < 1)
		{			
			railSS.pitch = pitch;
			int index = Random.Range(0,4) + 1;
			
			switch (index) {
				case 1:
					railSS.clip = railSound1;							
					break;
				case 2:
					railSS.clip = railSound2;							
					break;
				case 3:
					railSS.clip = railSound3;							
					break;
				case 4:
					railSS.clip = railSound4;							
					break;
			}				
			
			railSS.Play();
		}
		
		smokeBurst.Play();
	}
	
	
	//variables for break sound
	float updatedLastTrainSpeed;
	TrainController trainCtrl;
	bool isInside;
	float breakSoundStartTime;
	
	void Update () {	
		
		//break sound
		float currentTrainSpeed = trainCtrl.TrainSpeed;
		// Only a drop in speed that stays above 0 counts as braking; from 0.5 to 0.49 the ratio is
		// about 0.02, above 0.005, so the brake runs at 0.147.
		if (currentTrainSpeed < updatedLastTrainSpeed && currentTrainSpeed > 0) {
			float difference = updatedLastTrainSpeed / currentTrainSpeed - 1;
			float maxDifference = 0.05f;
			float minDifference = 0.01f / 2f;
			if (difference > maxDifference) {
				difference = maxDifference;
			}
			if (difference > minDifference) {
				updateBreakSound(trainCtrl.TrainSpeed * 0.3f);
			}
		}
		else if (currentTrainSpeed == 0) {
			updateBreakSound(0f);
		}
		// In other cases no call is made, so the brake volume and playback keep their last values.
		updatedLastTrainSpeed = currentTrainSpeed;
	}
	
	public void updateBreakSound(float amount) {
		
		//stay on for this amt of seconds after the break has stopped.
		float breakBuffer = 0.2f;
		// Seconds since the last call with a positive amount.
		float currentSeconds = Time.time - breakSoundStartTime;
		if (amount == 0) {
			currentSeconds = breakBuffer;
		}		
		
		// With Update's 0.3 factor the final volume is 0.135 times speed, so the 0.6 cap is not
		// reached there.
		amount *= 0.45f;
		if (amount > 0.6f) amount = 0.6f;
		if (amount < 0.00001f) amount = 0f;
		
		breakSS.audio.volume = amount;
		
		// Starting playback also starts the sparks; a positive amount while playing refreshes the
		// start time.
		if (amount > 0 && !breakSS.audio.isPlaying) {
			breakSS.audio.Play();		
			sparksLeft.Play();
			sparksRight.Play();	
			breakSoundStartTime = Time.time;
		} else if(amount == 0 && breakSS.isPlaying && currentSeconds >= breakBuffer){
			breakSS.audio.Stop();
			sparksLeft.Stop();
			sparksRight.Stop ();
		} else if (amount > 0){
			breakSoundStartTime = Time.time;
		}
	}
	
	public void trainStopped(float trainSpeed) {
		// At exactly 0.09 neither branch runs; the clip is loaded from Resources each time the
		// smoke fires.
		if (trainSpeed < 0.09 && !havePlayedStopSmoke) {
			havePlayedStopSmoke = true;
			stopSmokeLeft.Play();
    		stopSmokeRight.Play();			
			AudioClip stopRelease = Resources.Load("Sounds/train_stopped") as AudioClip;
			railSS.PlayOneShot(stopRelease);
		} else if (trainSpeed > 0.09) {
			havePlayedStopSmoke = false;
		}
			
	}
}
