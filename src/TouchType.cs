using UnityEngine;

/// <summary>
/// Touch kinds a listener can register for; the value is the TouchPriority the listener ranks at.
/// </summary>
public enum TouchType {
	Tap = (int)TouchPriority.GUIControls
}
