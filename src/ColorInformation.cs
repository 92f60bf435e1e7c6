using UnityEngine;

// ColorInformation implemented on coloractsas.
// In case a hit occurs with a color actor, this script will need to look at the parent gameobject.
// Normally, this script need to call a function to tell the parent what color it has.
// It cant just say this color is green, has to be a function or interface etc. 

public class ColorInformation : MonoBehaviour 
{
	private Color mainColor;
	
	public void SetColor (Color color) 
	{
		mainColor = color;
	}
	
	/// <summary>
	/// Read-only; the only way to change the colour is SetColor.
	/// </summary>
	public Color MainColor 
	{
		get {
			return mainColor;
		}
	}
}
