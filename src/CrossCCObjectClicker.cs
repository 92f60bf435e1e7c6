/*
 * Makes one promo icon drift around its start position. When pressed it plays a button sound, asks
 * the parent's CrossCCPromoManager to open its url, and pulses smaller and back. The tweens chain
 * through iTween onComplete messages: Shrink leads to Grow, which restarts CloudedMovement, which
 * keeps scheduling itself.
 */
using UnityEngine;

public class CrossCCObjectClicker : MonoBehaviour {

	public string url;
	
	private GameObject _gameObject;
	private Transform _transform;
	
	private Vector3 originalPosition;
	private Vector3 originalScale;
	
	void Start () {
		
		_gameObject = gameObject;
		_transform = transform;
		
		originalPosition = _transform.position;
		originalScale = _transform.localScale;
		
		if (_gameObject.GetComponent<Collider>() == null)
			_gameObject.AddComponent<BoxCollider>();
		
		_gameObject.renderer.material.mainTexture.wrapMode = TextureWrapMode.Clamp;
		
		CloudedMovement();
		
	}
	
	/// <summary>
	/// Set by Click and cleared only when the button is up, so holding the press fires Click once.
	/// </summary>
	bool clicklean;
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButton(0)) 
		{
			RaycastHit rhit;
			// Physics.Raycast reports only the nearest hit, so any collider in front of this icon
			// takes the press.
			if (!clicklean && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out rhit, 1000)) 
			{
				if (rhit.collider.gameObject == _gameObject)
					Click();
			}
		} else {
			clicklean = false;
		}
		
	}
	
	void Click () 
	
	{
		if (Camera.main.gameObject.GetComponent<SoundSystem>() != null)
			Camera.main.gameObject.GetComponent<SoundSystem>().PlayButtonPress();
		
		OpenCrossPromoWebPage();
		clicklean = true;
		Shrink();
	}
	
	void Shrink () {
		// Shrinks x and y to 80% in 0.1 s, then Grow restores them over 0.2 s; z stays as it is.
		iTween.ScaleTo(
				_gameObject,
				iTween.Hash(
					"x",		originalScale.x*0.8f,
					"y",		originalScale.y*0.8f,
					"z",		_transform.localScale.z,
					"time",		0.1f,
					"easetype", iTween.EaseType.easeOutSine,
					"onComplete", "Grow"
				)
			);
	}
	
	void Grow () {
		iTween.ScaleTo(
				_gameObject,
				iTween.Hash(
					"x",		originalScale.x,
					"y",		originalScale.y,
					"z",		_transform.localScale.z,
					"time",		0.2f,
					"easetype", iTween.EaseType.easeInOutSine,
					"onComplete", "CloudedMovement"
				)
			);
	}
	
	void CloudedMovement () {
		// Each leg picks a new target within 2 units of the original x and y and a duration of 0.8
		// to 7.7 s, then calls itself again on completion.
		iTween.MoveTo(
				_gameObject,
				iTween.Hash(
					"x", originalPosition.x+UnityEngine.Random.Range(-2f,2f),
					"y", originalPosition.y+UnityEngine.Random.Range(-2f,2f),
					"z", _transform.position.z,
					"time", UnityEngine.Random.Range(0.8f, 7.7f),
					"easetype", iTween.EaseType.easeInOutSine,
					"onComplete", "CloudedMovement"
				)
			);
	}
	
	void OpenCrossPromoWebPage () {
		_transform.parent.gameObject.GetComponent<CrossCCPromoManager>().OpenPromoSite(url);
	}
	
}
