using UnityEngine;
using System.Collections;

/// <summary>
/// Controls the start menu's basic methods for pressing "For parents" and "Play".
/// </summary>
public class StartMenuController : MonoBehaviour {
	private const int numberOfFrames = 10;
	private const string frameName = "loader";

	public bool shouldShowForParents = true;
	
	// Game objects to avoid calling GameObject.Find.
	public GameObject ForParentsButton;
	public GameObject PlayButton;
	public GameObject Loader;
	public Texture2D FadeTexture;

	// Touch handling.
	private bool playButtonAcceptsTouch = true;
	private bool parentsButtonAcceptsTouch = true;
	private bool playButtonHasTouch = false;
	private bool parentsButtonHasTouch = false;

	// Variables for loading the next scene.
	private AsyncOperation async;
	private Texture2D[] frames = new Texture2D[numberOfFrames];

	float musicVolume = 0.65f;

	// This is here to preload the frames that we will use for the loader, just in case.

	private void PreloadFrames()
	{
		// Frame files are numbered 1 to 10 but are stored at indices 0 to 9.
		for (int currentFrame = 1; currentFrame <= numberOfFrames; currentFrame++) {
			frames[currentFrame - 1] = Utils.LoadTexture ("GUI/Loader/"+frameName+currentFrame);
		}
	}

	private void Awake() {
		// Set OutputSampleRate to 22050 for lower latency in audio output.
		AudioSettings.outputSampleRate = 22050;

		ForParentsButton = GameObject.Find("/StartMenuGUI/ForParentsButton");
		// This must be set before any touch arrives, because OnFingerDown checks active.
		ForParentsButton.SetActive (shouldShowForParents);
		PlayButton = GameObject.Find("/StartMenuGUI/PlayButton");

		TouchManager.AddListener((int)TouchPriority.GUIControls, this);

		TBNativeBinding.LoadViews();

		// The fade overlay must exist before CameraFadeFrom runs in Start.
		iTween.CameraFadeAdd(FadeTexture, 2);

		PreloadFrames ();
	}
	
	private void Start() {
		iTween.CameraFadeFrom(1.0f, 2.0f);
		// Started by name so OnPlayButtonPressed can stop it by the same string.
		StartCoroutine("ShowTelvelixNewsAfterDelay", 2);
    
		bool playMusic = true;
		
		if (Application.platform == RuntimePlatform.OSXEditor || 
			Application.platform == RuntimePlatform.Android) {
			playMusic = true;
		}
		
		if (playMusic) {
			audio.clip = (AudioClip)Resources.Load("Sounds/music_passenger_station");
			audio.volume = 0.6f;
			audio.loop = true;
			audio.Play();
		}

    AudioSource forestAmbience = GameObject.Find("/passenger1").audio;
    forestAmbience.clip = (AudioClip)Resources.Load ("Sounds/atm_forest");
    forestAmbience.loop = true;
    forestAmbience.Play ();
		
		// Check if GrowTool should show anything.
		TBGrowTool.CanPresentRemoteNotificationsPermissionRequestToUser();
		TBGrowTool.CanPresentRatingRequestToUser();
		
		// Clear all listeners, just in case.
		Messenger.removeAllListeners();
	}
	
	private void OnDestroy() {
		TBNativeBinding.UnloadViews();
	}
	
	// Touch handling methods.
	public bool OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		if (playButtonAcceptsTouch && PlayButton.active && PlayButton.guiTexture.HitTest (fingerPos)) {
			playButtonHasTouch = true;
			// Pressing Play locks both buttons until the finger lifts.
			playButtonAcceptsTouch = false;
			parentsButtonAcceptsTouch = false;
			audio.PlayOneShot((AudioClip)Resources.Load ("Sounds/whistle"));
			iTween.ScaleTo(PlayButton, iTween.Hash("scale", new Vector3(0.1f, 0.133f, 0f), "time", 0.6f));
			return true;
		} else if (parentsButtonAcceptsTouch && ForParentsButton.active && ForParentsButton.guiTexture.HitTest(fingerPos)) {
			parentsButtonHasTouch = true;
			// Only the parents button is locked here, so Play can still be pressed.
			parentsButtonAcceptsTouch = false;
			audio.PlayOneShot((AudioClip)Resources.Load ("Sounds/tick2"));
			iTween.ScaleTo(ForParentsButton, iTween.Hash("scale", new Vector3(0.01f, 0.0133f, 0f), "time", 0.6f));
			return true;
		}
		return false;
	}
	
	public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		// Play fires only if the finger lifts while still over the button. Otherwise both buttons
		// unlock and scale back.
		if (playButtonHasTouch && PlayButton.active && PlayButton.guiTexture.HitTest (fingerPos)) {
			playButtonHasTouch = false;
			iTween.ScaleTo(PlayButton, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.6f));
			iTween.FadeTo(PlayButton, iTween.Hash("alpha", 0, "time", 0.6, "oncomplete", "DisablePlayButton"));
			OnPlayButtonPressed();
			return true;
		} else if (playButtonHasTouch) {
			playButtonAcceptsTouch = true;
			parentsButtonAcceptsTouch = true;
			iTween.ScaleTo(PlayButton, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.6f));
		}
		
		if (parentsButtonHasTouch && ForParentsButton.active && ForParentsButton.guiTexture.HitTest(fingerPos)) {
			parentsButtonHasTouch = false;
			iTween.ScaleTo(ForParentsButton, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.6f));
			OnForParentsButtonPressed();
		} else if (parentsButtonHasTouch) {
			parentsButtonAcceptsTouch = true;
			iTween.ScaleTo(ForParentsButton, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.6f));
		}
		return false;
	}

	private void DisablePlayButton() {
		PlayButton.guiTexture.enabled = false;
	}
	
	private void OnPlayButtonPressed() {
		// Stops a pending delayed news call so it cannot open once loading has begun.
		StopCoroutine("ShowTelvelixNewsAfterDelay");
		TBNativeBinding.HideTelvelixNews();	
		iTween.CameraFadeTo(1.0f, 1.0f);
		StartCoroutine(PreloadNextScene());
	}
	
	private void OnForParentsButtonPressed() {
		// Unlocked again so the button works after returning from the browser.
		parentsButtonAcceptsTouch = true;
		Application.OpenURL("http://company.example/for-parents-train-android/?in_app=true");
	}

	// Telvelix News.
	private IEnumerator ShowTelvelixNewsAfterDelay(float delay) {
		// Wait for N seconds. This is needed because Telvelix News was not ready to be shown at first.
		yield return new WaitForSeconds(delay);
		TBNativeBinding.ShowTelvelixNewsWithCallback(gameObject.name);
	}

	private void WillDisplayTelvelixNews(string message) {
		// When this is called it is guaranteed that Telvelix News will be visible.
		audio.PlayOneShot((AudioClip)Resources.Load ("Sounds/tick2"));
		// Music ducks to 0.2 while the news view is shown. DidDismissTelvelixNews then sets
		// musicVolume (0.65), not the 0.6 set in Start.
		audio.volume = 0.2f;
	}

	private void DidDismissTelvelixNews(string message) {
		// When this is called it is guaranteed that Telvelix News no longer will be visible.
		audio.volume = musicVolume;
	}

  // Loading scene.
  private IEnumerator PreloadNextScene() {
    async = Application.LoadLevelAsync("island");
    Loader.guiTexture.enabled = true;
    Loader.guiTexture.pixelInset = Utils.ScaleRect(Loader.guiTexture.pixelInset, Utils.Scale);
    int currentFrame = 0;
    while (!async.isDone) {
			// Frames cycle 0 to 9 every 0.0833 s, about 12 per second, so one loop takes about
			// 0.83 s.
			Loader.guiTexture.texture = frames[currentFrame++];

			if (currentFrame == numberOfFrames) {
				currentFrame = 0;
			}
			yield return new WaitForSeconds(0.0833f);
		}
	}
}
