/*
 * Crossfades background music between a train-travel track and station tracks, driven by Messenger
 * events and iTween audio tweens on this object's AudioSource. A broadcast break time fades the
 * music out. Stopping at a station runs a 1.5 s delayed tween that calls startStationMusic, which
 * picks a clip from the station type stored by the nearing-station event and fades it in.
 * trainLeaves fades out and chains startTrainMusicSoon, then startTrainMusic. Named tweens let
 * each phase cancel the other's pending steps.
 */
using UnityEngine;
using System.Collections;
public class MusicController : MonoBehaviour {
	public float musicVolume = .17f;
	public bool playMusic = true;
	

	
	private TrackEventType stationType;
	
	void Awake(){
		Messenger<double>.addListener(MessageType.TrainBreakTime, trainWillStop);
		Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, trainArriving);
		Messenger.addListener(MessageType.OnStoppedStation, startStationMusicSoon);
		audio.volume = musicVolume;
		
		// On the OS X editor playMusic is forced on, overriding the inspector value before the
		// stop check below.
		if(Application.platform == RuntimePlatform.OSXEditor){
			playMusic = true;
		}
		if(!playMusic){
			audio.Stop();
		} 
		
	}

	private void trainArriving(float time, TrackEventType type){
		//Store the type
		stationType = type;
	}
	
	private void trainWillStop(double t){
		//if playing music disabled... disable
		if(!playMusic){ return;}
		iTween.StopByName("trainMusicDelayed");
		iTween.StopByName("trainMusicFadeIn");
		float minTime = 1.0f;   //seconds
		// Example: a 4 s estimate fades over 2.6 s, while a 1 s estimate gives 0.65 s, which is
		// raised to the 1 s minimum.
		double time = t * .65f; //time capped to 65% of table brk estimate
		if(time < minTime){
			time = minTime;
		}
		
		Hashtable args = new Hashtable();
		args.Add("volume", 0.0f);
		args.Add("time", time);
		iTween.AudioTo(this.gameObject,args);
	}
	
	

	/// <summary>
	/// when train is stopped start this
	/// </summary>
	private void startStationMusicSoon(){
		//if playing music disabled... disable
		if(!playMusic){ return;}
		
		Hashtable args = new Hashtable();
		args.Add("volume", 0.0f);
		// With volume already faded to zero, this tween only serves as a 1.5 s timer whose
		// oncomplete calls startStationMusic by name; the name lets trainLeaves cancel it.
		args.Add("delay", 1.5f);
		args.Add("time", 0.1f);
		args.Add("name", "stationMusicDelayed");
		args.Add("oncomplete", "startStationMusic");
		args.Add("oncompletetarget", this.gameObject);
		iTween.AudioTo(this.gameObject,args);
		
	}
	
	
	private void startStationMusic(){
		//if playing music disabled... disable
		if(!playMusic){ return;}	
		
		// For any other station type the clip is not replaced, so the previously assigned clip
		// plays again.
		if(stationType == TrackEventType.CargoStation){
			audio.clip = Resources.Load("Sounds/music_cargo_station") as AudioClip;
		}else if(stationType == TrackEventType.PassengerStation){
			audio.clip = Resources.Load("Sounds/music_passenger_station") as AudioClip;
		}
		
		audio.Play();
		
		Hashtable args = new Hashtable();
		args.Add("volume", musicVolume);
		args.Add("time", 3.0f);
		args.Add("name", "stationMusicFadeIn");
		iTween.AudioTo(this.gameObject,args);
	}
	
	/// <summary>
	/// when train begins to move start this
	/// </summary>
	public void trainLeaves(){
		//if playing music disabled... disable
		if(!playMusic){ return;}
		
		// Cancelling these keeps a pending station start or fade-in from restarting station music
		// after departure.
		iTween.StopByName("stationMusicDelayed");
		iTween.StopByName("stationMusicFadeIn");
		
		Hashtable args = new Hashtable();
		args.Add("volume", 0.0f);
		args.Add("time", 1.5f);
		args.Add("oncomplete", "startTrainMusicSoon");
		args.Add("oncompletetarget", this.gameObject);
		iTween.AudioTo(this.gameObject,args);
	}
	
	private void startTrainMusicSoon(){
		//if playing music disabled... disable
		if(!playMusic){ return;}
		
		Hashtable args = new Hashtable();
		args.Add("volume", 0.0f);
		args.Add("delay", 1.5f);
		args.Add("time", 0.1f);
		args.Add("name", "trainMusicDelayed");
		args.Add("oncomplete", "startTrainMusic");
		args.Add("oncompletetarget", this.gameObject);
		iTween.AudioTo(this.gameObject,args);
	}
	
	private void startTrainMusic(){
		//if playing music disabled... disable
		if(!playMusic){ return;}
		
		audio.clip = Resources.Load("Sounds/music_train") as AudioClip;
		audio.Play();
		
		Hashtable args = new Hashtable();
		args.Add("volume", musicVolume);
		args.Add("time", 3.0f);
		args.Add("name", "trainMusicFadeIn");
		iTween.AudioTo(this.gameObject,args);
	}
	
	public void PlayOneShot(string name)
	{
		// A missing resource yields null, and then nothing plays.
		AudioClip clip = Resources.Load(name) as AudioClip;
		if (clip)
		{
			audio.PlayOneShot(clip);
		}
	}
}
