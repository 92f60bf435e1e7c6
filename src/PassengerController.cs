using UnityEngine;
using System.Collections.Generic;

public class PassengerController : MonoBehaviour {
	
	private List<string> allCharacters; //names of the character groups, all names are unique.
	private List<string> availableCharacters; //names of the character groups which are available.

	private void initAvailableCharacters(){
		if(allCharacters == null){
			allCharacters = new List<string>();
		}
		
		// The full list is filled only once; every refill copies all eight names back into the
		// pool.
		if(allCharacters.Count == 0){
			allCharacters.Add("Passenger1");
			allCharacters.Add("Passenger2");
			allCharacters.Add("Passenger3");
			allCharacters.Add("Passenger4");
			allCharacters.Add("Passenger5");
			allCharacters.Add("Passenger6");
			allCharacters.Add("Passenger7");
			allCharacters.Add("Passenger8");
		}
		
		availableCharacters= new List<string>();
		
	}
	
	public string GetAvailableCharacterName(){
		
		//if we are empty fill up the pool
		if(allCharacters == null ||  availableCharacters.Count == 0){
			initAvailableCharacters();
			availableCharacters.AddRange(allCharacters);
		}
		
		int maxMovingRangeMax = availableCharacters.Count; //for the first 4
		// Picks only among the first four remaining names, e.g. with 6 available indices 0..3;
		// names returned through addToAvailableCharacters go to the end and wait longer.
		if(maxMovingRangeMax > 4){ maxMovingRangeMax = 4;}
		int randomItem = Random.Range(0, maxMovingRangeMax);
		
		//get character name
		string characterName = availableCharacters[randomItem];
		
		//remove that character
		availableCharacters.RemoveAt(randomItem);
		
		return characterName;
	}
	
	public void addToAvailableCharacters(string characterName){
		// Assumes GetAvailableCharacterName ran first, as the pool list is created there;
		// duplicates are not checked.
		availableCharacters.Add(characterName);
	}
}
