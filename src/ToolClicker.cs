using UnityEngine;

/// <summary>
/// One tool or colour of the paint GUI. A selected one is shown 20 % larger than its prefab size.
/// </summary>
public class ToolClicker : MonoBehaviour {
	
	private float large = 1.2f;
	
	private Vector3 originalScale;
	
	public bool selected;
	
	void Awake()
	{
		originalScale = transform.localScale;
	}
	
	public void Click()
	{
		selected = true;
		ScaleTo(large);
	}
	
	public void ScaleToOriginal()
	{
		selected = false;
		ScaleTo(1.0f);
	}
	
	void ScaleTo(float factor)
	{
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"x",		originalScale.x*factor,
				"y",		originalScale.y*factor,
				"z",		originalScale.z*factor,
				"time",		0.15f,
				"easetype", iTween.EaseType.easeOutSine
				)
		);
	}
	
	// Without a tween, for the photo.
	public void SetToOriginalScale()
	{
		selected = false;
		
		iTween.Stop(gameObject);
		transform.localScale = originalScale;
	}
}
