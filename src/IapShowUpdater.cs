using UnityEngine;
public class IapShowUpdater : MonoBehaviour 
{
	private bool locked;
	private GameObject myGameObject;
	// Use this for initialization
	void Start () 
	{
	
		myGameObject = gameObject;	
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		
	}
}
