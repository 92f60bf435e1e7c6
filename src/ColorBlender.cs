/*
 * Tints this object with the average of the last four colors passed to MixColor. The average sits
 * in a four-slot ring buffer that starts all white, so early mixes lean toward white. Click plays
 * a sound and scales this object and its sibling MixingCup up. ScaleToOrgiginal tweens both back,
 * using this object's original scale as the base for both.
 */
using UnityEngine;

public class ColorBlender : MonoBehaviour {
	private Color c1 = Color.white;
	private Color c2 = Color.white;
	private Color c3 = Color.white;
	private Color c4 = Color.white;
	
	private Color[]	colorMixer;
	private int		colorIterator;
	
	public bool clicked;
	
	private GameObject cup;
	
	private GameObject myGameObject;
	private Transform  myTransform;
	
	private float small = 0.8f;
	private float large = 1.2f;
	
	private Vector3 originalScale;
	
	public Color colorMemory;
	
	void Awake () {
		
		myGameObject = gameObject;
		myTransform = transform;
		
		// Requires a parent that has a child named MixingCup.
		cup = myTransform.parent.FindChild("MixingCup").gameObject;
		
		originalScale = myTransform.localScale;
		
		colorMixer = new Color[4];
		
		colorMixer[0] = Color.white;
		colorMixer[1] = Color.white;
		colorMixer[2] = Color.white;
		colorMixer[3] = Color.white;
		
	}
	
	public void MixColor (Color c) {
		
		colorMemory = c;
		
		// Ring buffer: the index wraps from 3 to 0, so each new color replaces the oldest.
		colorMixer[colorIterator] = c;
		
		colorIterator++;
		
		if (colorIterator == colorMixer.Length) {
			colorIterator = 0;
		}
		
		gameObject.renderer.material.color = GetMixedColor ();
	}
	
	Color GetMixedColor () {
		
		Color c;
		
		// Equal quarter weights: one red (1, 0, 0) plus three white gives (1, 0.75, 0.75). Alpha
		// is then forced opaque.
		c = (colorMixer[0]*0.25f) + (colorMixer[1]*0.25f) + (colorMixer[2]*0.25f) + (colorMixer[3]*0.25f);
		c.a = 1.0f;
		
		return c;
		
	}
	
	public void Click () {
		
		Camera.main.gameObject.GetComponent<SoundSystem>().PlayRandomProductSoundSometimes();
		
		ScaleToLarger();
		
	}
	
	public void ScaleToLarger () {
		
		iTween.ScaleTo(
				myGameObject,
				iTween.Hash(
					"x",		originalScale.x*large,
					"y",		originalScale.y*large,
					"z",		originalScale.z*large,
					"time",		0.15f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
		
		// The cup's target is derived from this object's original scale, not the cup's own.
		iTween.ScaleTo(
				cup,
				iTween.Hash(
					"x",		originalScale.x*large,
					"y",		originalScale.y*large,
					"z",		originalScale.z*large,
					"time",		0.15f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
	}
	
	public void ScaleToOrgiginal () {
		
		iTween.ScaleTo(
			myGameObject,
			iTween.Hash(
				"x",		originalScale.x,
				"y",		originalScale.y,
				"z",		originalScale.z,
				"time",		0.15f,
				"easetype", iTween.EaseType.easeOutSine
				)
		);
		
		iTween.ScaleTo(
			cup,
			iTween.Hash(
				"x",		originalScale.x,
				"y",		originalScale.y,
				"z",		originalScale.z,
				"time",		0.15f,
				"easetype", iTween.EaseType.easeOutSine
				)
		);
	}
	
}
