/*
 * Kinds of track events; TrainController reacts only to passenger and cargo stations.
 */
using UnityEngine;

public enum TrackEventType {
	Undefined,
	PassengerStation,
	CargoStation,
	CameraSwitch
}
