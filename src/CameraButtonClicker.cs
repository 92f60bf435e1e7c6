using UnityEngine;

/// <summary>
/// The camera button of the paint GUI; Main counts the pictures taken with it.
/// </summary>
public class CameraButtonClicker : MonoBehaviour {
	
	public int amountOfClicks;
}
