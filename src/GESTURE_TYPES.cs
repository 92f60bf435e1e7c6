using UnityEngine;

/// <summary>
/// Gestures a listener can register for; the value is the TouchPriority the listener ranks at, so
/// the levers and the horn (TrainControls) win a drag over the camera look-around.
/// </summary>
public enum GESTURE_TYPES {
	DRAG = (int)TouchPriority.ScreenWideEvents,
	FINGER_DOWN = (int)TouchPriority.Default
}
