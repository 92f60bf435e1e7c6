using UnityEngine;

/// <summary>
/// The cargo wagon's load: currentCargo is the box on the wagon, whose renderer shows only while
/// the train has cargo (TrainController.HasCargo).
/// </summary>
public class CargoControl : MonoBehaviour {
	public GameObject currentCargo;
}
