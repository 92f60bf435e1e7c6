/*
 * Switches the cab between a detailed and a simple cockpit model and shows or hides the wagons
 * when the active camera changes. The cockpit swaps with SetActiveRecursively. Wagons are hidden
 * by disabling their renderers, so their objects stay active.
 */
using UnityEngine;

public class CabinController : MonoBehaviour {
	public GameObject CabinHiFi;
	public GameObject CabinLoFi;
	private CargoControl TrainCargo;
	private TrainController tc;
	
	void Awake(){
		TrainCargo = GameObject.Find("TrainCargo").GetComponent<CargoControl>();
		tc = GameObject.Find("/Train").GetComponent<TrainController>();
		Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
	}
	
	private void OnActiveCameraChanged( string cameraType )
	{
		// Third-person and fixed views get the simple cockpit with wagons shown. First-person gets
		// the detailed cockpit with wagons hidden. Any other camera name changes nothing.
		if( cameraType == "3rdPersonCamera" || cameraType == "FixedCamera" )
		{
			SwitchToLowFidelity();
		}
		else if( cameraType == "1stPersonCamera" )
		{
			SwitchToHighFidelity();
		}	
	}

	void SwitchToHighFidelity()
	{
		// cockpit is highFi
		CabinHiFi.SetActiveRecursively(true);
		CabinLoFi.SetActiveRecursively(false);
		
		// wagons are hidden
		transform.Find("Locomotive/locomotive_wheels").gameObject.active=true;
		turnOffWagons();
	}
	
	void SwitchToLowFidelity()
	{
		// cockpit is lowFi
		CabinHiFi.SetActiveRecursively(false);
		CabinLoFi.SetActiveRecursively(true);
		
		turnOnWagons();
	}
	
	// Toggles on/off the wagons (except for the cargo)
	void turnOffWagons(){
		// Only renderers are disabled, not the wagon objects, so the wagons keep moving and
		// colliding while unseen.
		GameObject wagons = (transform.Find("cole_wagon_joint")).gameObject;
		Renderer[] renderers = wagons.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers) {
            renderer.enabled = false;
        }
	}
	void turnOnWagons(){
		GameObject wagons = (transform.Find("cole_wagon_joint")).gameObject;
		Renderer[] renderers = wagons.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers) {
            renderer.enabled = true;
        }
		
		// Re-enabling every renderer above also turns on the current cargo's renderer if it sits
		// under the wagon joint. When the train carries no cargo, that renderer is switched back
		// off.
		if (!tc.HasCargo){
			if (TrainCargo.currentCargo) {
				TrainCargo.currentCargo.renderer.enabled = false;
			}
		}
	}
}
