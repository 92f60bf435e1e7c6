/*
 * Handles a cargo stop on the track. It passes arrival, stop and departure to the crane under
 * CraneGroup. Between Arriving and Departing it listens for StopAtTime, which hides the speed
 * lever and camera button and, if StationCamera is set, makes it the fixed camera. Departing shows
 * the lever again, returns the camera to normal and clears both stop flags for the next visit.
 */
using UnityEngine;

public class CargoStationController : TrackEventController
{
    public Camera StationCamera = null;
    //where to lookAt with the camera
    GameObject lookAtTarget = null;
    TrainController trainCtrl;
    CargoCrane crane = null;
    /// <summary>
    /// Set when StopAtTime arrives during this visit; didStop is set only when Stopped runs, and
    /// Departing uses the pair to find a signalled stop that never happened.
    /// </summary>
    bool signalledToStop;
    bool didStop = false;

    void Awake()
    {
			lookAtTarget = GameObject.Find("/Train/CargoCarLookAtTarget");
			crane = transform.Find("CraneGroup/CargoCrane").GetComponent<CargoCrane>();

			trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();
			// Only the station named CargoStation1 calls placeCargoAtNextStation with itself, once
			// at startup.
			if (gameObject.name == "CargoStation1") {
				crane.placeCargoAtNextStation(gameObject);
			}
    }

    // Update is called once per frame
    void Update()
    {
        if (StationCamera)
        {
            // Aims the station camera at the target under /Train every frame while a StationCamera
            // is assigned.
            StationCamera.transform.LookAt(lookAtTarget.transform);
        }
    }

    public override void Arriving()
    {  
        crane.arriving();
        // Subscribed here and removed in Departing, so only the station the train is at or
        // approaching reacts to StopAtTime.
        Messenger<float>.addListener(MessageType.StopAtTime, OnStopAtTime);
    }
    public override void Departing()
    {
        crane.departed(gameObject);
        Messenger<bool>.postMessage(MessageType.ShowSpeedLever,true);
        // A stop was signalled but Stopped never ran, so the camera button hidden by OnStopAtTime
        // is shown again here.
        if (signalledToStop && !didStop)
        {
            Messenger<bool>.postMessage(MessageType.ShowCameraButton, true);
        }
        signalledToStop = didStop = false;
        Messenger<float>.removeListener(MessageType.StopAtTime, OnStopAtTime);
        if (StationCamera)
        {
            Messenger<Camera, bool>.postMessage(MessageType.SetFixedCamera, null, false);
        }
    }

    void OnStopAtTime(float stopTime)
    {
        signalledToStop = true;
        Messenger<bool>.postMessage(MessageType.ShowCameraButton, false);
        Messenger<bool>.postMessage(MessageType.ShowSpeedLever, false);
        if (StationCamera)
        {
            Messenger<Camera, bool>.postMessage(MessageType.SetFixedCamera, StationCamera, true);
        }
    }
    public override void Stopped()
    {
        didStop = true;
        // Tells the train controller which station it stopped at, by this object's name.
        trainCtrl.myCargoStation = gameObject.name;
        crane.stopped();
        Messenger<bool>.postMessage(MessageType.ShowCameraButton, true);
    }

    private static GameObject getChildByName(GameObject go, string name)
    {
        Transform trans = go.GetComponent<Transform>();
        foreach (Transform T in trans)
        {
            if (T.gameObject.name == name)
            {
                return T.gameObject;
            }
        }
        return null;
    }
}
