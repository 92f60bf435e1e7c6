/*
 * Ties one passenger station's arrival, stop and departure events to PassengerGui, the on-screen
 * buttons and this station's camera. A stop request sets signalledToStop and switches to the
 * station camera. Stopped sets didStop and starts the passenger GUI, and Departing empties the
 * car, places a passenger at the next station and restores the buttons.
 */
using UnityEngine;

public class PassengerStationController : TrackEventController {
    public Camera StationCamera;

    private GameObject lookAtTarget;
    private PassengerGui passengerGui;
    private bool signalledToStop;
    private bool didStop;

    void Awake() {
        lookAtTarget = GameObject.Find("/Train/PassangerCarLookAtTarget");
        passengerGui = GameObject.Find("/Train/locomotive_joint/cole_wagon_joint/cargo_wagon_joint/passanger_wagon_joint/PassengerCar/PassengerCarageGroup").GetComponent<PassengerGui>();

        // Only station 3 acts at startup; since the station after 3 wraps to 1, the first
        // passenger waits at station 1.
        if (gameObject.name == "PassengerStation3") {
            passengerGui.placePassengerAtNextStation(gameObject);
        }
    }

    void Update() {
		if(StationCamera)
        	StationCamera.transform.LookAt(lookAtTarget.transform);
    }

    public override void Arriving() {
        passengerGui.removePassengerFromLastStation(gameObject);
        // The stop listener is held only from arrival to departure.
        Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
    }

    public override void Departing() {
        passengerGui.trainIsLeavingStation();
        passengerGui.placePassengerAtNextStation(gameObject);

        // This is set to false on arrival, but set to true if we never stopped
        Messenger<bool>.postMessage(MessageType.ShowSpeedLever, true);

        //Show the stop button unless the train was asked and did stop
        if (signalledToStop && !didStop) {
            Messenger<bool>.postMessage(MessageType.ShowCameraButton, true);
        }
        // Both flags reset for the next visit.
        signalledToStop = didStop = false;

        Messenger<float>.removeListener(MessageType.StopAtTime, OnStopAtTime);

		if(StationCamera){
			// Sends null and false, the reverse of what OnStopAtTime sends.
			Messenger<Camera, bool>.postMessage(MessageType.SetFixedCamera, null, false);
		}
    }

    void OnStopAtTime(float stopTime) {
        signalledToStop = true;

        Messenger<bool>.postMessage(MessageType.ShowCameraButton, false);
        Messenger<bool>.postMessage(MessageType.ShowSpeedLever, false);

		if(StationCamera){
			Messenger<Camera, bool>.postMessage(MessageType.SetFixedCamera, StationCamera, true);
		}
    }

    public override void Stopped() {
        didStop = true;

        passengerGui.trainArrivedAtStation();

        Messenger<bool>.postMessage(MessageType.ShowCameraButton, true);
    }
}
