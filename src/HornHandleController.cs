/*
 * Lets the player pull the cockpit horn handle down by touch to blow the whistle, and plays timed
 * honks from code. Drag begin starts the looping whistle, opens the steam lid and shows the steam
 * effects. Each move turns the handle's downward travel into an open fraction in [0, 1] that sets
 * steam position, scale, particle size, pitch and volume. Drag end or deactivation tweens handle,
 * steam and audio back, and the steam scale tween's completion stops the sound. Named tweens are
 * stopped before being restarted so older ones can't override newer ones.
 */
using UnityEngine;
using System.Collections;

public class HornHandleController : MonoBehaviour {
	public bool isDraggingHandle;
	private int myFingerId;
	private Vector2 touchBegan;
	/// <summary>
	/// Handle height when the drag began; each move is measured from it.
	/// </summary>
	private float hornStartY;
	private float startDrag;
	private float endDrag;
	private int activeFingerIndex = -1;
	private GameObject horn;
	private float steamSpan;
	private float minPitch;
	private float maxPitch;
	private GameObject steam;
	private GameObject steamRay;
	private GameObject steamParticles;
	private GameObject lid;
	/// <summary>
	/// Last open fraction applied, read by startHorn and the particle shrink tween so they continue
	/// from it.
	/// </summary>
	private float hornPercentage;
	
	private AudioSource hornSS;
	
	void Awake(){
		horn = GameObject.Find("HornPositionObject");
		steam = GameObject.Find("SteamFxTop");
		steamRay = GameObject.Find("SteamFxBottom");
		steamParticles = GameObject.Find("HornSteamFx");
		lid = GameObject.Find("CockpitSteamLidObject");

		steamParticles.active = false;

		// At full opening the steam rises 2 units.
		steamSpan = 2.0f;
		steam.transform.localPosition = new Vector3(steam.transform.localPosition.x, 0.0f-0.2f, steam.transform.localPosition.z);
		float changed = 0.2f;
		// With changed = 0.2, pitch runs from 1.08 when barely open to 1.276 (1.0 + 0.2 + 0.076)
		// when fully open.
		minPitch = 0.88f + changed; // min pitch
		maxPitch = 1.0f + changed + changed* 0.38f; // max pitch
		hornSS = GameObject.Find("Train/locomotive_joint/TrainSounds/WhistleSound").audio;
		hornSS.clip = Resources.Load("Sounds/train_horn") as AudioClip;
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	void Start () {
		startDrag = 0.000f;
		// The handle travels down from 0 to -0.28 in local y.
		endDrag = -0.280f;
		// Start by setting pos to startDrag
		horn.transform.localPosition = new Vector3(horn.transform.localPosition.x, startDrag, horn.transform.localPosition.z);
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
		horn = GameObject.Find("HornPositionObject");
		TouchManager.AddListener((int)TouchPriority.TrainControls, this);
	}
	
	public void Deactivate()
	{
		TouchManager.RemoveListener( this );
		// A drag cut short by a camera change is released here, because its drag-end callback will
		// no longer arrive once the listener is removed.
		if(isDraggingHandle)
		{
			activeFingerIndex = -1;
			isDraggingHandle = false;
			// iTween back to start pos
			ReleaseHornHandleFromPosition( touchBegan );	// quickly sets it back (in case cockpit is switched from now on)
			closeLid();
		}
	}
	// Touch Event Listener Functions
	public bool OnFingerDragBegin( int fingerIndex, Vector2 fingerPos, Vector2 startPos )
	{		
		// The handle is refetched by full path on each drag start, since the cockpit object can be
		// replaced.
		horn = GameObject.Find("Cockpit/CockpitHornObject/HornPositionObject");
		
		GameObject obj = Utils.PickObject (fingerPos);
		if(obj && obj.transform == horn.transform){
			activeFingerIndex = fingerIndex;
			touchBegan = fingerPos;
			isDraggingHandle = true;
			
			// Kill the ReturnToPositionTween
			iTween.StopByName("hornHandleAnim");
			hornStartY = horn.transform.localPosition.y;
			
			// Start sound
			activateHorn();
			openLid();
			
			return true;
		}
		return false;
	}
	
	public bool OnFingerDragMove( int fingerIndex, Vector2 fingerPos, Vector2 delta )
	{
		if( activeFingerIndex == fingerIndex && isDraggingHandle){
			updateHorn( getDraggedPercentage( fingerPos ));
			return true;
		}
		
		return false;
	}
	
	public bool OnFingerDragEnd( int fingerIndex, Vector2 vecPosition )
	{
		if( activeFingerIndex == fingerIndex && isDraggingHandle)
		{
			activeFingerIndex = -1;
			isDraggingHandle = false;
			ReleaseHornHandleFromPosition( vecPosition );
			closeLid();
			return true;
		}
		return false;
	}
	
	private void openLid(){
		// Both lid tweens are stopped so an earlier open or close can't fight this one.
		iTween.StopByName("lidClose");
		iTween.StopByName("lidOpen");
		Hashtable args = new Hashtable();
		args.Add("isLocal", true);
		args.Add("z", -35);
		args.Add("time", 0.5f);
		args.Add("name", "lidOpen");
		args.Add("easeType", "easeOutBounce");
		iTween.RotateTo(lid, args);
	}
	private void closeLid(){
		iTween.StopByName("lidOpen");
		iTween.StopByName("lidClose");
		Hashtable args = new Hashtable();
		args.Add("isLocal", true);
		args.Add("z", 0);
		// The close waits 0.25 s, letting the handle and steam start returning first.
		args.Add("delay", 0.25f);
		args.Add("time", 0.5f);
		args.Add("name", "lidClose");
		args.Add("easeType", "easeOutBounce");
		iTween.RotateTo(lid, args);
	}
	private void ReleaseHornHandleFromPosition( Vector2 vecPosition )
	{
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(horn.transform.localPosition.x, startDrag, horn.transform.localPosition.z));
		args.Add("isLocal", true);
		args.Add("time", 0.35f);
		args.Add("name", "hornHandleAnim");
		args.Add("easeType", "easeOutBounce");
		iTween.MoveTo(horn, args);
		
		// Hide Horn Steam.
		hideHornSteam ();
	}
	private float getDraggedPercentage( Vector2 vecPosition )
	{
		// Screen y movement divided by 200 is added to the start height. With Utils.Scale 1 and
		// start 0, moving 28 down gives -0.14, clamped to [-0.28, 0], returned as 1 - 0.14/0.28 =
		// 0.5. The handle is moved here as a side effect.
		float pos = (hornStartY + (vecPosition.y-touchBegan.y)/200.0f)/Utils.Scale;
		pos = Mathf.Clamp(pos, endDrag, startDrag);		// no upwards dragging
		horn.transform.localPosition = new Vector3(horn.transform.localPosition.x, pos, horn.transform.localPosition.z);
		return 1.0f-Mathf.Clamp01((pos-endDrag)/(startDrag-endDrag));
	}
	
	// STEAM!!
	private void activateHorn(){
		// Cancelling the release tweens keeps a pending steamScale completion from calling
		// deactivateSteam and cutting off the new sound.
		iTween.StopByName("steamMove");
		iTween.StopByName("steamScale");
		iTween.StopByName("steamAudio");
		iTween.StopByName("steamParticleScale");
		
		steamParticles.active =true;
		steamRay.active = true;
		// Pitch stays 0 until the first updateHorn sets it.
		hornSS.pitch = 0;
		hornSS.loop = true;
		hornSS.Play();
		Messenger.postMessage(MessageType.HornWasHonked);
	}
	private void deactivateSteam(){
		hornSS.Stop();
		steamParticles.active =false;
		steamRay.active = false;
	}
	private void updateHorn(float percentageOpen){
		hornPercentage = percentageOpen;
		// At 0.5 open: steam y 1, width scale 1, particle size 0.5, pitch 1.178 and volume 0.5.
		steam.transform.localPosition = new Vector3(steam.transform.localPosition.x, 0.0f + steamSpan*percentageOpen, steam.transform.localPosition.z);
		float sca = 0.0f + 2.0f*percentageOpen;
		steam.transform.localScale = new Vector3(sca,1,sca);
		
		ParticleSystem steamPS = steamParticles.GetComponent<ParticleSystem>();
		steamPS.startSize = 1.0f*percentageOpen;
		
		hornSS.pitch = (minPitch)+(maxPitch-minPitch)*percentageOpen;
		hornSS.volume = percentageOpen;
	}
	private void hideHornSteam(){
		// The handle release fades steam position, steam scale, whistle audio and particle size
		// together over 0.35 s.
		float time = 0.35f;
		
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(steam.transform.localPosition.x, 0.0f, steam.transform.localPosition.z));
		args.Add("isLocal", true);
		args.Add("time", time);
		args.Add("name", "steamMove");
		args.Add("easeType", "easeInQuart");
		iTween.MoveTo(steam, args);
		
		Hashtable args2 = new Hashtable();
		args2.Add("scale", new Vector3(0.0f, 1.0f, 0.0f));
		args2.Add("isLocal", true);
		args2.Add("time", time);
		args2.Add("name", "steamScale");
		args2.Add("easeType", "easeInSine");
		// The whistle and steam objects are switched off only when this scale tween finishes.
		args2.Add("oncomplete", "deactivateSteam");
		args2.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(steam, args2);
		
		Hashtable args3 = new Hashtable();
		args3.Add("pitch", minPitch);
		args3.Add("volume", 0);
		args3.Add("time", time);
		args3.Add("name", "steamAudio");
		args3.Add("easeType", "easeInSine");
		iTween.AudioTo(hornSS.gameObject, args3);

		Hashtable args4 = new Hashtable();
		// Particle size shrinks from the current fraction through setParticleSize, which also
		// updates hornPercentage so a new honk starts from it.
		args4.Add("from", hornPercentage);
		args4.Add("to", 0f);
		args4.Add("time", time);
		args4.Add("name", "steamParticleScale");
		args4.Add("onupdate", "setParticleSize");
		args4.Add("onupdatetarget", gameObject);
		iTween.ValueTo(gameObject, args4);
	}
	private void setParticleSize(float percentage){
		hornPercentage = percentage;
		ParticleSystem steamPS = steamParticles.GetComponent<ParticleSystem>();
		steamPS.startSize = 1.0f*percentage;		
	}
	
	public float getHornPercentage(){
		return hornPercentage;
	}
	
	public void honkHornForTime(float time){
		// This value tween runs as a timer for the ramp plus the requested time, and its
		// completion calls endHorn to fade out.
		float length = startHorn();
		
		Hashtable args = new Hashtable();
		args.Add("name", "stopHorn");
		args.Add("easetype", "easeInSine");
		args.Add("from", 0);
		args.Add("to", 1);
		args.Add("time", time+length);
		args.Add("onupdate", "ud");
		args.Add("oncomplete", "endHorn");
		iTween.ValueTo(gameObject, args);
	}
	
	public float startHorn(){
		activateHorn();
		float currentPercentage = getHornPercentage();
		// The ramp shortens when the horn is already open: 0.5 to 0.8 s from closed, zero from
		// fully open.
		float length = (0.5f + UnityEngine.Random.Range(0f,0.3f)) * (1.0f-currentPercentage);
		
		Hashtable args = new Hashtable();
		args.Add("name", "extHorn");
		args.Add("easetype", "easeInSine");
		args.Add("from", currentPercentage);
		args.Add("to", 1f);
		args.Add("time", length);
		args.Add("onupdate", "updateTheHorn");
		iTween.ValueTo(gameObject, args);
		return length;
	}
	
	private void updateTheHorn(float percentage){
		updateHorn(percentage);
	}
	
	public void endHorn(){
		hideHornSteam();
	}
}
