using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Turns the train's normalized animation time (0..1 per loop) into arrive, stop and depart events
/// for each entry.
/// </summary>
public class TrackEventsDispatcher : MonoBehaviour {

    public TrainState CurrentState;
    private TrainState PreviousState;

    public float ArrivalTime;
    public float DepartureTime;

    public List<float> TrackEventsTime;
    public List<TrackEventType> TrackEventsType;

    public List<GameObject> TrackEventObjects;

    public double Epsilon;

    private TrainController trainCtrl;

    private int stationIndex;

    public TrackEventsDispatcher() {
        // Arrival begins 0.04 before an event, e.g. 0.198081 starts arriving at 0.158081.
        ArrivalTime = 0.04f;

        TrackEventsTime = new List<float>() {
            0.010684f, // Cargo Station 1
            0.198081f, // Passenger Station 1
            0.256117f, // Cargo Station 2

            0.356f, // Camera switch: Left side close-up
            0.3933104f, // Camera switch: Conductor close-up
            0.42f, // Camera switch: Crouching close-up

            0.474618f, // Passenger Station 2
            0.669313f, // Cargo Station 3
            0.777784f // Passenger Station 3
        };

        // Must keep the same order and length as the times, and sorting in Awake reorders only the
        // times.
        TrackEventsType = new List<TrackEventType>() {
            TrackEventType.CargoStation,
            TrackEventType.PassengerStation,
            TrackEventType.CargoStation,
            TrackEventType.CameraSwitch,
            TrackEventType.CameraSwitch,
            TrackEventType.CameraSwitch,
            TrackEventType.PassengerStation,
            TrackEventType.CargoStation,
            TrackEventType.PassengerStation
        };

        TrackEventObjects = new List<GameObject>();

        // A stop counts when time is within 0.00005 of the event.
        Epsilon = 0.00005;
    }

    void Awake() {
        PreviousState = TrainState.Undefined;
        CurrentState = TrainState.Inbetween;

        trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();

        TrackEventsTime.Sort();
    }

    void Start() {
        float time = trainCtrl.AnimationNormalizedTime;

        stationIndex = 0;
        // Scans from the first entry while time is at or past it, so the index lands on the next
        // event ahead.
        while (stationIndex < TrackEventsTime.Count && time >= TrackEventsTime[stationIndex])
            ++stationIndex;

        // With time past the last entry the next event is the first one of the next loop.
        if (stationIndex >= TrackEventsTime.Count)
            stationIndex = 0;
    }

    void Update() {
        UpdateState();
    }

    /**********

    The train is INBETWEEN state until it comes within ARRIVING state. The ARRIVING state signifies that a station is about
    to be reached.

    When at a station, the state changes to STOPPED. It changes to DEPARTING state some time after.

    Station events can be hooked up via Unity editor. They will be called at the points of the above events accordingly.

    **********/

    void UpdateState() {
        float time = trainCtrl.AnimationNormalizedTime;

        TrackEventController tec = null;
        // Needs an object for every index once any are set, since stationIndex indexes this list.
        if (TrackEventObjects.Count > 0 && TrackEventObjects[stationIndex]) {
            tec = TrackEventObjects[stationIndex].GetComponent<TrackEventController>();
        }

        if (CurrentState == TrainState.Inbetween) {
            // Just changed state
            if (PreviousState != CurrentState) {
                PreviousState = CurrentState;
            }

            // Transitions
            float nearTime = TrackEventsTime[stationIndex] - ArrivalTime;
            // Events near 0 wrap, e.g. 0.010684 gives a nearTime of 0.970684.
            if (nearTime < 0)
                nearTime = 1.0f + nearTime; // Wrap around

            // A time still before an event whose nearTime wrapped is inside its approach too, as at a
            // start near 0.
            if (time >= nearTime || (nearTime > TrackEventsTime[stationIndex] && time < TrackEventsTime[stationIndex])) {
                CurrentState = TrainState.Arriving;
            }
        } else if (CurrentState == TrainState.Arriving) {
            // Just changed state
            if (PreviousState != CurrentState) {
                PreviousState = CurrentState;

                // Tell dependent objects that station is near: gui, spawners etc.
                Messenger<float, TrackEventType>.postMessage(MessageType.OnNearingStation, TrackEventsTime[stationIndex], TrackEventsType[stationIndex]);

                if (tec)
                    tec.Arriving();
            }

            // Transitions
            if (TrackEventsTime[stationIndex] - Epsilon <= time && time <= TrackEventsTime[stationIndex] + Epsilon) {
                // There are some bugs in the animations. Sometimes TrainController returns speed 0, even though we are
                // still moving. We will accept Epsilon as the maximum difference to stop time.
                if (trainCtrl.TrainSpeed - Epsilon <= 0)
                    CurrentState = TrainState.Stopped;
            }
            else if (time - TrackEventsTime[stationIndex] > Epsilon && time - TrackEventsTime[stationIndex] < 0.5f) // a bit arbitrary
            {
                // Passed the event without stopping; the 0.5 bound keeps a wrapped nearTime from
                // firing this.
                CurrentState = TrainState.Departing;
            }
        }
        else if (CurrentState == TrainState.Stopped)
        {
            // Just changed state
            if (PreviousState != CurrentState) {
                PreviousState = CurrentState;

                // Tell dependent objects that the train came to a stop: track gui, camera control etc.
                Messenger.postMessage(MessageType.OnStoppedStation);

                if (tec)
                    tec.Stopped();
            }

            // Transitions
            if (time > TrackEventsTime[stationIndex] + Epsilon || trainCtrl.TrainSpeed > 0)
                CurrentState = TrainState.Departing;
        }
        else if (CurrentState == TrainState.Departing)
        {
            // Just changed state
            if (PreviousState != CurrentState)
            {
                PreviousState = CurrentState;

                // Tell dependent objects that it's time to leave our beloved station :)
                Messenger<int, TrackEventType>.postMessage(MessageType.OnLeavingStation, stationIndex, TrackEventsType[stationIndex]);

                if (tec)
                    tec.Departing();
            }

            // Transitions
            if (time > TrackEventsTime[stationIndex] + DepartureTime)
            {
                // DepartureTime defaults to 0, so the state moves on as soon as time is past the
                // event.
                CurrentState = TrainState.Inbetween;

                ++stationIndex;
                // Wraps to the first event for the next loop.
                if (stationIndex >= TrackEventsTime.Count)
                    stationIndex = 0;
            }
        }
    }

}
