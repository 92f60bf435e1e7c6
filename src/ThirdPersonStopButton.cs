using UnityEngine;
using System.Collections;

/// <summary>
/// Deals with behaviours of the ThirdPersonStopButton.
/// </summary>
public class ThirdPersonStopButton : MonoBehaviour {
  #region Variables
  // Determines if the TPSB is active. If it's not active nothing should work and it should not draw.
  public bool isActive = false;
  
  // Cargo and Passenger texture.
  private Texture2D PassengerTexture;
  private Texture2D CargoTexture;

  // Component references.
  private GameObject StationButton;
  private GUITexture stationButtonTexture;

  // Touch variables.
  private double lastTouchTime;
  private bool stationButtonHasTouch = false;

  // The type (passenger, cargo or undefined) of the station.
  private TrackEventType currentStationType = TrackEventType.Undefined;
  // Indicates if we are near a station or not.
  private bool nearStation = false;
  
  // Indicates what camera is being currently used. See CameraController for tags.
  private string activeCameraTag;
  
  // Used to show/hide, pulse and play sound.
  private bool isSignVisible = false;
  private bool highPitchBlinkSound = false;
  private bool guiIsVisible = false;
  #endregion


  #region Awake
  private void Awake() {
    // Finds the station button and hides it.
    StationButton = GameObject.Find("/GameGUI/StationButton");
    StationButton.guiTexture.enabled = false;
    // Starts the sign 0.1 further right than its scene position, before any Show call. Show then
    // slides it between x = 1.0 (shown) and x = 1.1 (hidden).
    StationButton.transform.Translate(0.1f, 0, 0);
    
    PassengerTexture = Utils.LoadTexture("GUI/passenger_sign");
    CargoTexture = Utils.LoadTexture("GUI/cargo_sign");

    // Messenger preparation.
    Messenger<bool>.addListener(MessageType.ShowSpeedLever, OnShow);
    Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
    Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, OnNearingStation);
    Messenger<int, TrackEventType>.addListener(MessageType.OnLeavingStation, OnLeavingStation);
    Messenger.addListener(MessageType.OnStoppedStation, OnStoppedStation);

    audio.volume = 0.3f;
  }
  #endregion

  // Callbacks and handler methods.

  // The sign is hidden when the speed lever hides.
  private void OnShow(bool show) {
    // If not actively on, or no station is near, don't receive any updates.
    if (show && (!isActive || !nearStation)) {
      return;
    }

    Show(show, currentStationType, false);
  }

  #region Activation
  public void Activate() {
    guiIsVisible = true;
    // Places the sign without animation, so a station that neared while inactive shows at once on
    // activation.
    Show(nearStation, currentStationType, false);
    TouchManager.AddListener((int)TouchPriority.GUIControls, this);
  }

  public void Deactivate() {
    guiIsVisible = false;
    TouchManager.RemoveListener(this);
    // Undefined means a hidden sign stays hidden, because of cancelShow, and a visible one is
    // moved off.
    Show(false, TrackEventType.Undefined, false);
  }
  #endregion

  private bool IsStoppableStationType(TrackEventType type) {
    return type == TrackEventType.CargoStation || type == TrackEventType.PassengerStation;
  }

  private void OnNearingStation(float time, TrackEventType type) {
    currentStationType = type;
    if (IsStoppableStationType(currentStationType)) {
      nearStation = true;
      // The sign appears only in third-person view. nearStation stays set either way, so Activate
      // can show it later.
      Show(nearStation && isActive, currentStationType, true);
    }
  }
  
  private void OnStoppedStation() {
    if (IsStoppableStationType(currentStationType)) {
      nearStation = false;
      Show(nearStation, currentStationType, true);
    }
  }

  private void OnLeavingStation(int index, TrackEventType type) {
    currentStationType = TrackEventType.Undefined;
    nearStation = false;
    Show(nearStation, type, true);
  }


  #region Show/hide methods
  // The Show methods basically position the GUITextures so that they are hidden/visible.
  // There is also a pulse method to make the sign pulse, and startBlinkSound to start
  // playing the blink sound as soon as it becomes visible.
  public void Show(bool show, TrackEventType type = TrackEventType.Undefined, bool animate = true) {
    // A hidden sign can only be shown for a cargo or passenger station. For any other type the
    // call does nothing.
    bool cancelShow = !isSignVisible && !IsStoppableStationType(type);
    
    // If the requested state already holds, a visible sign restarts its pulse, which resets the
    // tick cycle.
    if (show == isSignVisible || cancelShow) {
      // No updates needed.
      if (isSignVisible) {
        stopPulsing();
        pulse();
      }
      
      return;
    }

    if (show && IsStoppableStationType(type)) {
      // Swap textures depending on the type of the station.
      if (type == TrackEventType.PassengerStation) {
        StationButton.guiTexture.texture = PassengerTexture;
      } else if (type == TrackEventType.CargoStation) {
        StationButton.guiTexture.texture = CargoTexture;
      }

      StationButton.guiTexture.enabled = true;
      
      if (animate) {
        iTween.Stop(StationButton);
        // Stopping first cancels an unfinished slide-out, whose oncomplete would otherwise disable
        // the texture after this show.
        iTween.MoveTo(StationButton, iTween.Hash("x", 1.0, "time", 0.8));
        pulse();
      } else {
        var pos = StationButton.transform.position;
        pos.x = 1;
        StationButton.transform.position = pos;
        pulse();
      }

      isSignVisible = true;
    } else {
      if (animate) {
        iTween.Stop(StationButton);
        // The texture is disabled only after the 0.8 s slide-out finishes, through
        // DeactivateStopButton.
        iTween.MoveTo(StationButton, iTween.Hash("x", 1.1, "time", 0.8, "oncomplete", "DeactivateStopButton"));
      } else {
        var pos = StationButton.transform.position;
        pos.x = 1.1f;
        StationButton.transform.position = pos;
        DeactivateStopButton();
      }

      // The flag flips right away, not when the tween ends, so repeated calls see the new state.
      isSignVisible = false;
    }
  }

  private void DeactivateStopButton() {
    stopPulsing();
    
    StationButton.guiTexture.enabled = false;
  }
  #endregion

  #region Camera handling methods
  private void OnActiveCameraChanged(string cameraType) {
    activeCameraTag = cameraType;
    isActive = cameraType == "3rdPersonCamera";

    if (isActive) {
      Activate();
    } else {
      Deactivate();
    }
  }

  #endregion

  #region Pulse methods
  public void pulse() {
    if (!guiIsVisible) {
      return;
    }

    // The first toggle in playBlinkSound turns this false. Ticks therefore alternate between pitch
    // 0.8 and 1.0, starting low.
    highPitchBlinkSound = true;
    startBlinkSound();
  }
  
  private void startBlinkSound() {
    // This value tween is only a timer, with no update handler. One tick comes about every 0.31 s
    // (0.21 s delay plus 0.1 s).
    Hashtable t = new Hashtable();
    t.Add("from", 0.0f);
    t.Add("to", 1.0f);
    t.Add("delay", 0.21f);
    t.Add("time", 0.1f);
    t.Add("onupdate", string.Empty);
    // The name lets stopPulsing cancel this timer without touching StationButton's move tweens.
    t.Add("name", "pulseSound");
    t.Add("oncomplete", "playBlinkSound");
    t.Add("oncompletetarget", gameObject);
    
    iTween.ValueTo(gameObject, t);
  }
  
  private void playBlinkSound() {
    AudioClip blinkSound = Resources.Load ("Sounds/tick2") as AudioClip;
    float pitch = 1.0f;
    
    highPitchBlinkSound = !highPitchBlinkSound;

    if (!highPitchBlinkSound) {
      pitch = 0.8f;
    }

    audio.pitch = pitch;
    audio.PlayOneShot(blinkSound);
    
    // The tick reschedules itself while nearStation is set. The chain ends once a stop or leave
    // message clears it.
    if (nearStation) {
      startBlinkSound();
    }
    
    // Fade in/out the GUITexture also.
    var tint = StationButton.guiTexture.color;
    // The tint follows the pitch: 0.5 on low ticks and 1.0 on high ticks. 0.5 matches the resting
    // tint set in stopPulsing.
    float val = 0.5f;

    if (highPitchBlinkSound) {
      val = 1.0f;
    }

    tint.r = val;
    tint.g = val;
    tint.b = val;

    StationButton.guiTexture.color = tint;
  }
  
  public void stopPulsing() {
    iTween.StopByName("pulseSound");
    audio.Stop();
    
    var tint = StationButton.guiTexture.color;
    tint.r = 0.5f;
    tint.g = 0.5f;
    tint.b = 0.5f;
    StationButton.guiTexture.color = tint;
  }
  #endregion
}
