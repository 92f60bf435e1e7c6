using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Passenger : MonoBehaviour {

	public static PassengerGui pGui;
	public int seatNumber = -1;
	public string state;
	
	private bool isAnimating = false;

	private static Dictionary<string, int> myAnimations; //string is the anim & int is the animation count.
	
	void Awake(){
		
		if(pGui == null){
			pGui = GameObject.Find("PassengerCarageGroup").GetComponent<PassengerGui>();
		}
	}
	
	void Update () {
		// isAnimating is set before each play, so the state machine advances only once per
		// finished clip.
		if(!animation.IsPlaying(state) && isAnimating){ //if person finished this animation state
			isAnimating = false;
			checkNextState();
		}		
	}
	
	public void initOnPlatform(){
		playInstantAnimation("passenger_idle");
	}
	
	public void enterCar(int inSeatNumber){
		seatNumber = inSeatNumber;
		playStateAnimation("passenger_enter");
	}
	
	public void initInCar(int inSeatNumber){
		seatNumber = inSeatNumber;
	}
	
	public void exitCar(){
		
		playInstantAnimation("passenger_exit");
		
		
		// The ScaleBy tween carries no scale values, so it serves only as a 1.6 s timer firing
		// imOut.
		Hashtable args = new Hashtable();
		args.Add("delay", 1.6f);
		args.Add("oncomplete", "imOut");
		args.Add("name", "delayedCall");
		iTween.ScaleBy(gameObject, args);

	}
	private void imOut(){ //called by itween
		pGui.passengerGotOutFromCar(this);
	}
	
	public void noSpace(){
		playStateAnimation("passenger_enter_blocked");
	}
	
	/// <summary>
	/// Plays the passed in animation with no transition time regardless of state.
	/// </summary>
	/// <param name="anim">the animation to play</param>
	private void playInstantAnimation(string anim){
		// Stopping first means the exit or idle clip starts at once without cross-fading from the
		// current pose.
		animation.Stop();
		state = anim;
		isAnimating = true;
		animation.Play(state);
	}
	
	/// <summary>
	/// Plays the passed in animation with the default of 0.7f seconds cross fade.
	/// </summary>
	/// <param name="anim">Anim.</param>
	private void playStateAnimation(string anim){
		playStateAnimation(anim, 0.7f); //default transition is 0.7sec;
	}
	
	/// <summary>
	/// Plays the passed in animation with the provided transition time.
	/// </summary>
	/// <param name="anim">the animation to play</param>
	/// <param name="time">the cross fade time</param>
	private void playStateAnimation(string anim, float time){
		state = anim;
		isAnimating = true;
		animation.CrossFade(state, time);
	}
	
	
	
	private void checkNextState(){
		switch (state){
			
		case "passenger_enter":
			//enters the car from the platform and is just idle
			state = "inCar";
			pGui.passengerDidEnterTheCar(this);
			break;
		case "passenger_exit":
			// The exit callback comes from two paths: here when the clip ends, and from imOut
			// after 1.6 s.
			pGui.passengerDidExitTheCar(this);
			state = "away";
			break;
			
		case "passenger_enter_blocked":
			playStateAnimation("passenger_idle");
			break;
		case "passenger_idle":
		//idle forever until touched.
			
			if(UnityEngine.Random.Range(0, 100) > 85){
				playStateAnimation("passenger_idle_clock_start");
			}else{
				playStateAnimation("passenger_idle");
				
			}
			
			break;
		case "passenger_idle_clock_start":
			if(UnityEngine.Random.Range(0, 100) > 65){ //35%
				playStateAnimation("passenger_idle_clock");
			}else{
				playStateAnimation("passenger_idle_clock_end");
			}
			break;
		case "passenger_idle_clock":
			if(UnityEngine.Random.Range(0, 100) > 70){ //30%
				playStateAnimation("passenger_idle_clock");
			}else{
				playStateAnimation("passenger_idle_clock_end");
			}
			break;

		case "passenger_idle_clock_end":
		//put head back
			playStateAnimation("passenger_idle");
			break;

		}
		
	}
	
	public void passengerWasTouched(){
		pGui.passengerWasTouched(this);

	}
	
}
