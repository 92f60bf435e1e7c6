/*
 * Message keys for the Messenger calls, plus handler delegate shapes that take zero, one or two
 * typed arguments.
 */
using UnityEngine;

public enum MessageType {
	ChangeTargetTrainSpeed,
	OnActiveCameraChanged,
	HornWasHonked,
	ChangeActiveCamera,
	SetFixedCamera,
	ShowCameraButton,
	ShowSpeedLever,
	OnNearingStation,
	OnLeavingStation,
	OnStoppedStation,
	StopAtTime,
	TrainBreakTime,
	PauseGame,
	ResumeGame,
	CargoBoxTouched,
	CloseDoor,
	PulseButton,
	TriggerController
}

public delegate void OnMessageDelegate();
public delegate void OnMessageDelegate<T>(T arg1);
public delegate void OnMessageDelegate<T,U>(T arg1, U arg2);
