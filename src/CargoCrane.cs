using UnityEngine;

/// <summary>
/// The crane of one cargo station (CargoStationN/CraneGroup/CargoCrane). Cargo waits on its
/// platform (the child "StationCargo") for the train; once the train has stopped, the crane button
/// (a direct child) or a tap on the crane's touch area loads that cargo onto the train, or unloads
/// the train's cargo here. As with passengers, one station holds cargo at a time: leaving a station
/// places cargo at the next one, and arriving clears what the last one still holds.
/// </summary>
public class CargoCrane : MonoBehaviour {
	/// <summary>
	/// Stations are named "CargoStation1".."CargoStation3"; the index wraps within this range.
	/// </summary>
	private static int numberOfCargoStations = 3;

	public bool hasCargo = false;

	private bool trainStopped = false;
	private TrainController trainCtrl;
	private CargoControl trainCargo;
	private MusicController music;

	void Awake() {
		trainCtrl = GameObject.Find("/Train").GetComponent<TrainController>();
		trainCargo = GameObject.Find("TrainCargo").GetComponent<CargoControl>();
		music = GameObject.Find("/MusicController").GetComponent<MusicController>();
	}

	public void placeCargoAtNextStation(GameObject station) {
		int next = stationNumber(station) + 1;
		if (next > numberOfCargoStations) {
			next = 1;
		}
		craneAt(next).setCargo(true);
	}

	public void arriving() {
		int last = stationNumber(transform.parent.parent.gameObject) - 1;
		if (last < 1) {
			last = numberOfCargoStations;
		}
		craneAt(last).setCargo(false);
	}

	public void stopped() {
		trainStopped = true;
		GetComponentInChildren<CargoCraneButton>().showButton();
		GetComponentInChildren<CraneTouchArea>().Activate();
		Messenger<CargoControl>.addListener(MessageType.CargoBoxTouched, OnCargoBoxTouched);
	}

	public void departed(GameObject station) {
		// As PassengerGui.trainIsLeavingStation: only a station the train stopped at has anything to
		// put away, and its station music gives way to the travel music.
		if (trainStopped) {
			trainStopped = false;
			GetComponentInChildren<CargoCraneButton>().hide(0f);
			GetComponentInChildren<CraneTouchArea>().Deactivate();
			Messenger<CargoControl>.removeListener(MessageType.CargoBoxTouched, OnCargoBoxTouched);
			music.trainLeaves();
		}
		placeCargoAtNextStation(station);
	}

	public void craneButtonPressed() {
		if (!trainStopped) {
			return;
		}
		if (trainCtrl.HasCargo) {
			trainCtrl.HasCargo = false;
			setCargo(true);
		} else if (hasCargo) {
			setCargo(false);
			trainCtrl.HasCargo = true;
		} else {
			return;
		}
		// In the cab view the wagons are hidden; CabinController shows the cargo again on leaving it.
		if (trainCargo.currentCargo && CameraController.currentCameraType != CameraType.FirstPerson) {
			trainCargo.currentCargo.renderer.enabled = trainCtrl.HasCargo;
		}
	}

	private void OnCargoBoxTouched(CargoControl cargo) {
		craneButtonPressed();
	}

	private void setCargo(bool cargo) {
		hasCargo = cargo;
		transform.Find("StationCargo").renderer.enabled = cargo;
	}

	private static int stationNumber(GameObject station) {
		// Only the last character is read, as for the passenger stations.
		return int.Parse(station.name.Substring(station.name.Length - 1));
	}

	private static CargoCrane craneAt(int stationNumber) {
		return GameObject.Find("CargoStation" + stationNumber + "/CraneGroup/CargoCrane").GetComponent<CargoCrane>();
	}
}
