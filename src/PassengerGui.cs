/*
 * Runs the passenger side of a station stop. It places a passenger prefab at the next passenger
 * station and shows four seat buttons when the train stops. It moves passengers into or out of the
 * car when seats, the waiting passenger or the car are touched. Each seat button under
 * passenger_buttons carries a SeatButton whose state (vacant, willBeOccupied, occupied,
 * willBeVacant) records what happens at that seat. Boarding runs letPassengerEnterCar, then the
 * public callbacks passengerDidEnterTheCar and carEnterDoorWasClosed. Exits go through a FIFO
 * queue one passenger at a time, and trainArrivedAtStation must precede trainIsLeavingStation,
 * which settles pending states and empties the car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PassengerGui : MonoBehaviour {
    /// <summary>
    /// True from placing a passenger on a platform until that passenger boards; it lets vacant
    /// seats accept a press and keeps checkIfNothingToDo from cueing departure.
    /// </summary>
    private bool passengerIsWaitingOnPlatform = false;
    /// <summary>
    /// True while an exit chain runs, so a later queued exit waits for passengerGotOutFromCar
    /// instead of starting a second chain.
    /// </summary>
    private bool isEmptyingQueue = false;
    /// <summary>
    /// Set between trainArrivedAtStation and trainIsLeavingStation; outside that window showGui and
    /// trainIsLeavingStation do nothing.
    /// </summary>
    private bool trainEnteredStation = false;

    /// <summary>
    /// Ties the button holders button1..button4, the seat numbers 0..3 and the prefabs
    /// Passenger1Button..Passenger4Button together.
    /// </summary>
    private int numberOfSeats = 4;
    private List<string> seats = new List<string>();
    /// <summary>
    /// Occupied seats chosen to empty, in press order; the front entry leaves first.
    /// </summary>
    private List<SeatButton> exitQueue = new List<SeatButton>();

    private GameObject gui;
    /// <summary>
    /// Spawner of the station most recently given a passenger; arrival, leaving and every spawned
    /// passenger prefab use this one.
    /// </summary>
    private PassengerSpawner passengerSpawner;
    /// <summary>
    /// The passenger most recently placed on a platform; boarding, car touches and the door-closed
    /// cleanup act on it.
    /// </summary>
    private Passenger currentPassenger;
    private PassengerCar passengerCar;

    MusicController music;

    void Start() {
        init();
    }
    /// <summary>
    /// Passenger stations are numbered 1 to this value and wrap around in both directions.
    /// </summary>
    private static int numberOfPassengerStations = 3;

    void test() {
    }

    void Update() {
    }

    /// <summary>
    /// Must run before the other methods here, as it finds the button root and builds one
    /// SeatButton per seat; the buttons then start hidden.
    /// </summary>
    public void init() {
        gui = GameObject.Find("passenger_buttons");
        music = GameObject.Find("/MusicController").GetComponent<MusicController>();
        initGuiData();
        passengerCar = transform.parent.GetComponent<PassengerCar>();
        drawGui();
        hideGui();
    }

    public void removePassengerFromLastStation(GameObject station) {
        string passengerStationName = station.name;

        // The station number is the last character of the name, so it must be one digit from 1 to
        // numberOfPassengerStations; int.Parse throws if it is not a digit.
        string lastChar = passengerStationName.Substring(passengerStationName.Length - 1);
        int passengerStationIndex = int.Parse(lastChar);

        // Get the last passenger station from the current one.
        passengerStationIndex -= 1;
        // Wraps backwards, e.g. PassengerStation1 gives 0, which becomes 3.
        if (passengerStationIndex < 1) {
            passengerStationIndex = numberOfPassengerStations;
        }

        // Path: PassengerStationX/PassengerObject/PassengerSpawner
        GameObject stationSpawnObject = GameObject.Find("PassengerStation" + passengerStationIndex + "/PassengerObject/PassengerSpawner");
        // Only the first child is taken; its name goes back to the pool of available characters
        // before its object is destroyed.
        if (stationSpawnObject.transform.GetChildCount() > 0) {
            Transform passengerObj = stationSpawnObject.transform.GetChild(0);
            if (passengerObj) {
                gameObject.GetComponent<PassengerController>().addToAvailableCharacters(passengerObj.name);
                removePassenger(passengerObj.GetComponent<Passenger>());
            }
        }
    }

    public void placePassengerAtNextStation(GameObject station) {
        string passengerStationName = station.name;
        string lastChar = passengerStationName.Substring(passengerStationName.Length - 1);
        int passengerStationIndex = int.Parse(lastChar);

        // Get the next passenger station from the current one.
        passengerStationIndex += 1;
        // Wraps forwards, e.g. PassengerStation3 gives 4, which becomes 1.
        if (passengerStationIndex > numberOfPassengerStations) {
            passengerStationIndex = 1;
        }

        // Path: PassengerStationX/PassengerObject/PassengerSpawner
        GameObject stationSpawnObject = GameObject.Find("PassengerStation" + passengerStationIndex + "/PassengerObject/PassengerSpawner");

        placePassengerOnStation(stationSpawnObject);
    }

    public void placePassengerOnStation(GameObject stationSpawnObject) {
        // The spawner is added on the first visit only; later visits reuse it.
        passengerSpawner = stationSpawnObject.GetComponent<PassengerSpawner>();
        if (!passengerSpawner) {
            passengerSpawner = stationSpawnObject.AddComponent<PassengerSpawner>();
        }

        PassengerController passengerController = gameObject.GetComponent<PassengerController>();
        // The name picks both the Resources prefab and the object's name, which later selects the
        // matching seat button prefab.
        string passengerName = passengerController.GetAvailableCharacterName();
        currentPassenger = placePassenger(passengerName);

        currentPassenger.initOnPlatform();
        // From here vacant seats accept presses and the car cannot be cued to leave until this
        // passenger boards.
        passengerIsWaitingOnPlatform = true;
    }

    /// <summary>
    /// trainEnteredStation is set first because showGui returns early without it; then the entry
    /// door opens and touches on the waiting passenger and the car are turned on.
    /// </summary>
    public void trainArrivedAtStation() {
        trainEnteredStation = true;
        showGui();
        passengerCar.openEnterDoor();
        passengerSpawner.Activate();
        passengerCar.Activate();
    }

    /// <summary>
    /// Runs only after a stop. hideGui turns queued willBeVacant seats vacant, so those exits are
    /// dropped and their names return to the pool; passenger objects with a seat number are
    /// destroyed and all touch is turned off.
    /// </summary>
    public void trainIsLeavingStation() {
        if (trainEnteredStation) {
            trainEnteredStation = false;
            hideGui();

            emptyExitQueue();
            removePassengers();

            passengerSpawner.Deactivate();

            isEmptyingQueue = false;
            passengerCar.instantCloseDoors();

            passengerCar.Deactivate();

            music.trainLeaves();
        }
    }

    /// <summary>
    /// Fills seats with one empty entry per seat.
    /// </summary>
    void initGuiData() {
        seats.Clear();

        for (int i = 0; i < numberOfSeats; i++) {
            seats.Add(string.Empty);
        }
    }

    /// <summary>
    /// Gives seat i the prefab Passenger(i+1)Button, e.g. seat 0 gets Passenger1Button.
    /// </summary>
    void drawGui() {
        for (int i = 0; i < numberOfSeats; i++) {
            setPassengerButton("Passenger" + (i + 1), i);
        }
    }

    void showGui() {
        if (!trainEnteredStation) {
            return;
        }

        // Staggers the buttons by 0.2 seconds: button1 at 0, button4 at 0.6.
        float delay = 0.0f;

        for (int i = 1; i <= numberOfSeats; i++) {
            GameObject button = PassengerGui.getChildByName(gui, "button" + i);
            Transform buttonTransform = button.transform;

            SeatButton sb = buttonTransform.GetComponentInChildren<SeatButton>();
            sb.show(delay);

            delay += 0.2f;
        }
    }

    void hideGui() {
        // Returns if init has not yet found the button root.
        if (!gui) { return; }

        for (int i = 1; i <= numberOfSeats; i++) {
            GameObject button = PassengerGui.getChildByName(gui, "button" + i);
            Transform buttonTransform = button.transform;

            if (buttonTransform) {
                SeatButton sb = buttonTransform.GetChild(0).GetComponent<SeatButton>();

                if (sb) {
                    // Pending states finish at once: a seat mid-boarding counts as occupied, a
                    // seat waiting to empty counts as vacant.
                    if (sb.getState() == SeatButton.willBeOccupied) {
                        sb.setState(SeatButton.occupied);
                    } else if (sb.getState() == SeatButton.willBeVacant) {
                        sb.setState(SeatButton.vacant);
                    }

                    sb.Deactivate();
                    sb.hideQuick();
                }
            }
        }
    }

    void removePassengers() {
        List<GameObject> childrenToDelete = new List<GameObject>();
        foreach (Transform child in passengerSpawner.transform) {
            childrenToDelete.Add(child.gameObject);
        }

        // Keeps any child whose seatNumber is -1 and destroys the rest.
        for (int i = childrenToDelete.Count - 1; i >= 0; i--) {
            Passenger p = childrenToDelete[i].GetComponent<Passenger>();

            if (p.seatNumber != -1) {
                removePassenger(p);
            }
        }
    }

    /// <summary>
    /// Replaces whatever sits under the seat's holder with the prefab named after the passenger and
    /// returns its new SeatButton, set vacant.
    /// </summary>
    SeatButton setPassengerButton(string passengerName, int seatNumber) {
        GameObject button = PassengerGui.getChildByName(gui, "button" + (seatNumber + 1));
        Transform buttonTransform = button.transform;

        // The old SeatButton is deactivated before its object is destroyed.
        if (buttonTransform.GetChildCount() > 0) {
            buttonTransform.GetComponentInChildren<SeatButton>().Deactivate();
            PassengerGui.removeAllChildren(buttonTransform.gameObject);
        }

        string nameOfPrefab = passengerName + "Button";
        Object obj = Resources.Load(nameOfPrefab, typeof(GameObject));
        // Instantiate appends "(Clone)" to the object name, which getSeatButtonFromSeatNumber
        // relies on.
        GameObject buttonClone = Object.Instantiate(obj, buttonTransform.position, buttonTransform.rotation) as GameObject;
        buttonClone.transform.parent = buttonTransform;

        buttonClone.AddComponent<SeatButton>();
        SeatButton sb = buttonClone.GetComponent<SeatButton>();
        sb.passengerName = passengerName;
        sb.seatNumber = seatNumber;
        // silent keeps the first vacant state from playing the flip sound; clearing it lets later
        // changes play it.
        sb.silent = true;
        sb.setState(SeatButton.vacant);
        sb.silent = false;

        return sb;
    }

    public void SeatButtonPressed(SeatButton sb) {
        // A vacant seat does nothing unless someone waits; only an occupied seat is queued for
        // exit, so one already pending is left alone.
        if (sb.isVacant() && passengerIsWaitingOnPlatform) {
            letPassengerEnterCar(sb);
        } else if (sb.getState() == SeatButton.occupied) {
            addPassengerToExitQueue(sb);
        }
    }

    /// <summary>
    /// Picks evenly among vacant seats, e.g. with two vacant each has half the chance; returns null
    /// when no seat is vacant.
    /// </summary>
    SeatButton getVacantSeat() {
        List<SeatButton> vacantSeats = new List<SeatButton>();

        for (int i = 0; i < numberOfSeats; i++) {
            GameObject button = PassengerGui.getChildByName(gui, "button" + (i + 1));
            Transform buttonTransform = button.transform;

            if (buttonTransform.GetChild(0).GetComponent<SeatButton>().isVacant()) {
                vacantSeats.Add(buttonTransform.GetChild(0).GetComponent<SeatButton>());
            }
        }

        if (vacantSeats.Count > 0) {
            // The integer Range excludes its maximum, so the index stays inside the list.
            int randomIndex = UnityEngine.Random.Range(0, vacantSeats.Count);
            return vacantSeats[randomIndex];
        } else {
            return null;
        }
    }

    SeatButton getSeatButtonFromSeatNumber(int seatNumber, string passengerName) {
        GameObject button = PassengerGui.getChildByName(gui, "button" + (seatNumber + 1));
        // Looks up the seat by the passenger's name plus "Button(Clone)", so the seat must still
        // show that passenger's prefab.
        return PassengerGui.getChildByName(button, passengerName + "Button(Clone)").GetComponent<SeatButton>();
    }

    /// <summary>
    /// Spawns the named prefab at the current spawner as its child, renames it to the plain name
    /// and adds a Passenger component.
    /// </summary>
    Passenger placePassenger(string passengerName) {
        Object obj = Resources.Load(passengerName, typeof(GameObject));
        GameObject passengerClone = Object.Instantiate(obj, passengerSpawner.transform.position, passengerSpawner.transform.rotation) as GameObject;
        passengerClone.transform.parent = passengerSpawner.transform;
        passengerClone.name = passengerName;

        passengerClone.AddComponent<Passenger>();

        return passengerClone.GetComponent<Passenger>();
    }

    /// <summary>
    /// With no vacant seat the passenger is told there is no space; letPassengerEnterCar still
    /// ignores the call if nobody waits.
    /// </summary>
    public void passengerWasTouched(Passenger passenger) {
        SeatButton sb = getVacantSeat();

        if (sb) {
            letPassengerEnterCar(sb);
        } else {
            passenger.noSpace();
        }
    }

    public void carWasTouched() {
        passengerWasTouched(currentPassenger);
    }

    /// <summary>
    /// The waiting flag and spawner and car touch are turned off first, so a second touch cannot
    /// board the same passenger again.
    /// </summary>
    void letPassengerEnterCar(SeatButton sb) {
        if (passengerIsWaitingOnPlatform && sb != null) {
            passengerIsWaitingOnPlatform = false;
            passengerSpawner.Deactivate();
            passengerCar.Deactivate();

            // The seat now shows the boarding passenger's prefab; willBeOccupied locks it against
            // touches until passengerDidEnterTheCar.
            sb = setPassengerButton(currentPassenger.name, sb.seatNumber);
            sb.setState(SeatButton.willBeOccupied);

            currentPassenger.enterCar(sb.seatNumber);

            // Vacant seats are hidden once the only waiting passenger has boarded.
            hideVacantSeats();
        }
    }

    /// <summary>
    /// Ends boarding: the seat becomes occupied, which makes it touchable for an exit, and is
    /// hidden; then the entry door closes.
    /// </summary>
    public void passengerDidEnterTheCar(Passenger passenger) {
        SeatButton sb = getSeatButtonFromSeatNumber(passenger.seatNumber, passenger.gameObject.name);
        sb.setState(SeatButton.occupied);
        sb.hide(0.0f);

        passengerCar.closeEnterDoor();
    }

    void hideVacantSeats() {
        float delay = 0.0f;

        for (int i = 1; i <= numberOfSeats; i++) {
            GameObject button = PassengerGui.getChildByName(gui, "button" + i);
            SeatButton sb = button.GetComponentInChildren<SeatButton>();

            if (sb.getState() == SeatButton.vacant) {
                sb.hide(delay);
                delay += 0.15f;
            }
        }
    }

    /// <summary>
    /// Cues departure only while the fixed camera is in use.
    /// </summary>
    void timeToGo() {
        if (CameraController.currentCameraType != CameraType.Fixed) {
            // No whistle if the camera is controlled by the user!
            return;
        }
        
        // Range(0, 5) yields 0 to 4, so randomMethod is 1 to 5: three of five draws choose a sound
        // file, two honk the horn for 1.6 seconds.
        int randomMethod = Random.Range(0, 5) + 1;
        string soundFilePath = string.Empty;

        switch (randomMethod) {
            case 1:
                soundFilePath = "Sounds/whistle";
                break;
            case 2:
                soundFilePath = "Sounds/whistle_plus_driver";
                break;
            case 3:
                soundFilePath = "Sounds/driver_time_to_go";
                break;
            case 4:
            case 5:
                // The horn cases set no sound path.
                GameObject.Find("/Train").GetComponent<HornHandleController>().honkHornForTime(1.6f);
                break;
        }

        AudioClip sound = Resources.Load(soundFilePath) as AudioClip;
        if (sound != null) {
			GameObject.Find("/Train").audio.PlayOneShot(sound);
        } else {
            Debug.Log("Warning! No sound with the name '" + soundFilePath + "' was found!");
        }

        // PulseButton is posted after any cue, whether a clip was found or not.
        Messenger.postMessage(MessageType.PulseButton);
    }

    /// <summary>
    /// Once the entry door closes the boarded passenger's object is destroyed and departure is
    /// cued.
    /// </summary>
    public void carEnterDoorWasClosed() {
        removePassenger(currentPassenger);
        timeToGo();
    }

    /// <summary>
    /// willBeVacant removes the seat's touch listener, so it cannot be queued twice; a chain starts
    /// only if none is running.
    /// </summary>
    void addPassengerToExitQueue(SeatButton sb) {
        sb.setState(SeatButton.willBeVacant);

        exitQueue.Add(sb);

        if (!isEmptyingQueue) {
            isEmptyingQueue = true;
            takeNextInExitQueue();
        }
    }

    /// <summary>
    /// Each finished exit frees its seat and hides it unless a passenger waits, who may still take
    /// it. It then starts the next queued exit and checks whether the train can go.
    /// </summary>
    public void passengerGotOutFromCar(Passenger passenger) {
        SeatButton sb = getSeatButtonFromSeatNumber(passenger.seatNumber, passenger.gameObject.name);
        sb.setState(SeatButton.vacant);

        if (!passengerIsWaitingOnPlatform) {
            sb.hide(0.0f);
        }

        takeNextInExitQueue();
        checkIfNothingToDo();
    }

    void checkIfNothingToDo() {
        if (passengerCarIsEmpty() && !passengerIsWaitingOnPlatform) {
            timeToGo();
        }
    }

    /// <summary>
    /// A seat pending in either direction counts as not empty.
    /// </summary>
    bool passengerCarIsEmpty() {
        for (int i = 1; i <= numberOfSeats; i++) {
            GameObject button = PassengerGui.getChildByName(gui, "button" + i);
            SeatButton sb = button.GetComponentInChildren<SeatButton>();

            if (sb.getState() != SeatButton.vacant) {
                return false;
            }
        }

        return true;
    }

    public void takeNextInExitQueue() {
        if (exitQueue.Count > 0) {
            // A new exit cancels a pending door close, so the exit door stays open between queued
            // exits.
            iTween.StopByName(gameObject, "delayedCloseDoor");

            SeatButton sb = exitQueue[0];
            exitQueue.RemoveAt(0);

            if (!passengerCar.exitDoorIsOpen) {
                passengerCar.openExitDoor();
            }

            letPassengerExitCar(sb);
        } else {
            // With the queue empty, a ScaleBy tween named delayedCloseDoor, delayed 0.5 seconds,
            // calls closeDoor when it completes; the branch above stops it by that name.
            isEmptyingQueue = false;

            Hashtable args = new Hashtable();
            args.Add("delay", 0.5f);
            args.Add("oncomplete", "closeDoor");
            args.Add("name", "delayedCloseDoor");
            iTween.ScaleBy(gameObject, args);
        }
    }

    /// <summary>
    /// The count is read first because each pass shrinks the list; every queued name returns to the
    /// character pool.
    /// </summary>
    void emptyExitQueue() {
        int numberOfPassengersInExitQueue = exitQueue.Count;

        for (int counter = 0; counter < numberOfPassengersInExitQueue; counter++) {
            SeatButton sb = exitQueue[0];
            exitQueue.RemoveAt(0);

            gameObject.GetComponent<PassengerController>().addToAvailableCharacters(sb.passengerName);
        }
    }

    void closeDoor() {
        passengerCar.closeExitDoor();
    }

    /// <summary>
    /// The exiting passenger is spawned at the platform spawner, started in the given seat and sent
    /// out; its name returns to the pool at once, before it has left.
    /// </summary>
    void letPassengerExitCar(SeatButton sb) {
        Passenger p = placePassenger(sb.passengerName);
        p.initInCar(sb.seatNumber);
        p.exitCar();

        gameObject.GetComponent<PassengerController>().addToAvailableCharacters(p.name);
    }

    public void passengerDidExitTheCar(Passenger passenger) {
        removePassenger(passenger);
    }

    void removePassenger(Passenger passenger) {
        Object.Destroy(passenger.gameObject);
    }

    /// <summary>
    /// Searches direct children only and returns the first name match, or null.
    /// </summary>
    static GameObject getChildByName(GameObject go, string name) {
        Transform ts = go.GetComponent<Transform>();

        foreach (Transform t in ts) {
            if (t.gameObject.name == name) {
                return t.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Destroys each direct child.
    /// </summary>
    static void removeAllChildren(GameObject go) {
        Transform ts = go.GetComponent<Transform>();

        foreach (Transform t in ts) {
            Object.Destroy(t.gameObject);
        }
    }
}
