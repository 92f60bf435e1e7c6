/*
 * Animates the passenger car's two doors and reports touches on the car to its PassengerGui. Door
 * objects are found by name among the children of the scene object looked up in Awake. They slide
 * along local z with iTween tweens named "enterDoor" on each door object, so a new open or close
 * stops the one in progress. Touches arrive only between Activate and Deactivate, and a finger
 * lifted over the car notifies PassengerGui.
 */
using System.Collections;
using UnityEngine;

public class PassengerCar : MonoBehaviour
{	
	public bool enterDoorIsOpen = false;
	public bool exitDoorIsOpen = false;
	
	private GameObject pg;
	
	bool initiated = false;
	
	void Awake()
	{
		// The flag keeps the CloseDoor listener from being added a second time if Awake runs
		// again.
		if (!initiated)
		{
			pg = GameObject.Find("PassengerCarageGroup");
			
			// A CloseDoor message moves only the enter door; the exit door stays as it is.
			Messenger.addListener(MessageType.CloseDoor, closeEnterDoorOnly);
			
			
			initiated = true;
		}
	}
	
	public void Activate()
	{
		TouchManager.AddListener((int)TouchPriority.GUIControls, this);
	}
	
	public void Deactivate()
	{
		TouchManager.RemoveListener(this);
	}
	
	public bool OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		
		GameObject obj = Utils.PickObject(fingerPos);
		
		//Prevent black calibration screen from erroring
		if (gameObject == null)
		return false;
		
		// The car claims the touch only when it is the first collider hit; a hit on a child's
		// collider is a different object and returns false.
		if (obj == gameObject)
		{
			return true;
		}
		
		return false;
	}
	
	public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
	    GameObject obj = Utils.PickObject(fingerPos);
		if (obj == gameObject)
		{
			
			GetComponentInChildren<PassengerGui>().carWasTouched();
			return true;
		}
		
		return false;
	}
	
	public void openEnterDoor()
	{
		GameObject go = getChildByName(pg, "passanger_carage_door1");
		
		iTween.StopByName(go, "enterDoor");
		Hashtable args = new Hashtable();
		
		// The enter door opens to local z 2.17, the exit door to -2.17, and both close at 0.
		args.Add("z", 2.17f);
		args.Add("isLocal", true);
		args.Add("time", 1.2f);
		args.Add("name", "enterDoor");
		args.Add("easeType", "easeInOutSine");
		
		iTween.MoveTo(go, args);
	
		enterDoorIsOpen = true;

		
		// The clip is loaded on each call; if it is missing, the door still moves and only a log
		// line is written.
		AudioClip doorsOpenWavFile = Resources.Load("Sounds/passengerCar_door_opening") as AudioClip;
		if (doorsOpenWavFile != null)
		{
			this.gameObject.audio.PlayOneShot(doorsOpenWavFile);
		}
		else
		{
			Debug.Log("No sound with the name Sounds/passengerCar_door_opening was found");
		}
		
	}
	
	public void closeEnterDoorOnly()
	{
		float closeTime = 1.2f;
		
		GameObject go = getChildByName(pg, "passanger_carage_door1");
		
		iTween.StopByName(go, "enterDoor");
		Hashtable args = new Hashtable();
		
		args.Add("z", 0f);
		args.Add("isLocal", true);
		args.Add("time", closeTime);
		args.Add("name", "enterDoor");
		args.Add("easeType", "easeInOutSine");
		
		iTween.MoveTo(go, args);
		enterDoorIsOpen = false;
		
		AudioClip doorsClosingWavFile = Resources.Load("Sounds/passengerCar_door_closing") as AudioClip;
		if (doorsClosingWavFile != null)
		{
			this.gameObject.audio.PlayOneShot(doorsClosingWavFile);
		}
		else
		{
			Debug.Log("No sound with the name Sounds/passengerCar_door_closing was found");
		}
		
	}

	
	public void closeEnterDoor()
	{
		float closeTime = 1.2f;
		
		// This zero-length MoveTo on the car itself works as a timer: after the same 1.2 s the
		// close animation takes, oncomplete calls enterDoorWasClosed, which tells PassengerGui.
		Hashtable args = new Hashtable();
		args.Add("delay", closeTime);
		args.Add("time", 0f);
		args.Add("name", "enterDoorClosed");
		args.Add("oncomplete", "enterDoorWasClosed");
		
		iTween.MoveTo(gameObject, args);
		
		
		
	}
	
	private void enterDoorWasClosed(){
		this.GetComponentInChildren<PassengerGui>().carEnterDoorWasClosed();
	}
	
	public void openExitDoor()
	{
		GameObject go = getChildByName(pg, "passanger_carage_door2");
		
		// The shared tween name is safe here because StopByName is scoped to this door object.
		iTween.StopByName(go, "enterDoor");
		Hashtable args = new Hashtable();
		
		args.Add("z", -2.17f);
		args.Add("isLocal", true);
		args.Add("time", 1.2f);
		args.Add("name", "enterDoor");
		args.Add("easeType", "easeInOutSine");
		
		iTween.MoveTo(go, args);

		exitDoorIsOpen = true;

		AudioClip doorsOpenWavFile = Resources.Load("Sounds/passengerCar_door_opening") as AudioClip;
		if (doorsOpenWavFile != null)
		{
			this.gameObject.audio.PlayOneShot(doorsOpenWavFile);
		}
		else
		{
			Debug.Log("No sound with the name Sounds/passengerCar_door_opening was found");
		}
	}
	
	public void closeExitDoor()
	{
		GameObject go = getChildByName(pg, "passanger_carage_door2");
		
		iTween.StopByName(go, "enterDoor");
		Hashtable args = new Hashtable();
		
		args.Add("z", 0f);
		args.Add("isLocal", true);
		args.Add("time", 1.2f);
		args.Add("name", "enterDoor");
		args.Add("easeType", "easeInOutSine");
		
		iTween.MoveTo(go, args);
		exitDoorIsOpen = false;
		
		AudioClip doorsClosingWavFile = Resources.Load("Sounds/passengerCar_door_closing") as AudioClip;
		if (doorsClosingWavFile != null)
		{
			this.gameObject.audio.PlayOneShot(doorsClosingWavFile);
		}
		else
		{
			Debug.Log("No sound with the name Sounds/passengerCar_door_closing was found");
		}
	}
	
	/// <summary>
	/// Stops both door tweens and snaps the doors to local zero with no sound, so the open flags
	/// match what is shown.
	/// </summary>
	public void instantCloseDoors()
	{
		GameObject go = getChildByName(pg, "passanger_carage_door1");
		iTween.StopByName(go, "enterDoor");
		
		go = getChildByName(pg, "passanger_carage_door2");
		iTween.StopByName(go, "enterDoor");
		
		GameObject goEnter = getChildByName(pg, "passanger_carage_door1");
		goEnter.transform.localPosition = Vector3.zero;
		
		GameObject goExit = getChildByName(pg, "passanger_carage_door2");
		goExit.transform.localPosition = Vector3.zero;
		
		exitDoorIsOpen = false;
		enterDoorIsOpen = false;
		
	}
	
	/// <summary>
	/// Only direct children are searched; the first name match is returned, or null when none
	/// matches.
	/// </summary>
	private GameObject getChildByName(GameObject go, string name_)
    {
        Transform t = go.GetComponent<Transform>();
        foreach (Transform t_ in t)
        {
            if (t_.gameObject.name == name_)
            {
                return t_.gameObject;
            }
        }
        return null;
    }

}
