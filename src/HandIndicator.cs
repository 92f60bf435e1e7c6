/*
 * Plays a hint animation that ends when its last tween finishes or while the left mouse button is
 * held. After a 1.337 s wait, iTween moves the object to an end position over 2.337 s. WhenInMid
 * then jumps it to the other path's start, rotates a dotted-line prefab to match, and waits again.
 * Paths alternate until tweenCount reaches maxTweenCount, and KillFunction then destroys the
 * object and its lines.
 */
using UnityEngine;
using System.Collections;

public class HandIndicator : MonoBehaviour 
{
	private Transform _transform;
	private GameObject _gameObject;
	
	private Vector3 originalPosition;
	
	public Vector3 centerPosition;
	public Vector3 endPosition1;
	public Vector3 endPosition2;
	
	public Vector3 startPosition1;
	public Vector3 startPosition2;
	
	private Vector3 currentEndPosition;
	private Vector3 currentStartPosition;
	
	private int tweenCount;
	private int maxTweenCount = 2;
	
	private GameObject dottedLines;
	
	void Start () 
	{
		_transform = transform;
		_gameObject = gameObject;
		
		originalPosition = _transform.position;
		// The first path always starts at the object's own position, so any value already in
		// startPosition1 is replaced.
		startPosition1 = originalPosition;
		
		currentEndPosition = endPosition1;
		
		StartCoroutine(WaitTimeBeforeActivateTweenIndication(1.337f));
		
		dottedLines = Instantiate(Resources.Load("CutterGui/DottedLines")) as GameObject;
		// One queue below the hand's material, the dotted lines draw first and the hand is drawn
		// over them.
		dottedLines.renderer.material.renderQueue = _gameObject.renderer.material.renderQueue - 1;
		dottedLines.transform.position = centerPosition;
	}
	
	IEnumerator WaitTimeBeforeActivateTweenIndication(float t)
	{
		yield return new WaitForSeconds(t);
		ActivateTweenIndication();
	}
	
	//We run tween to this position
	void ActivateTweenIndication()
	{
		iTween.MoveTo(_gameObject, iTween.Hash("x", currentEndPosition.x, "y", currentEndPosition.y, "z", currentEndPosition.z, "time", 2.337f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "WhenInMid"));
	}
	
	void WhenInMid()
	{
		// Trace with maxTweenCount 2: tween to endPosition1, then count 0→1 to endPosition2, then
		// count 1→2 back to endPosition1, then count 2 destroys; three tweens in all.
		if (tweenCount != maxTweenCount)
		{
			if (currentEndPosition == endPosition1)
			{
				currentEndPosition = endPosition2;
				currentStartPosition = startPosition2;
			
				dottedLines.transform.rotation = Quaternion.Euler(0, 90, -90);
			}
			
			else 
			{
				currentEndPosition = endPosition1;
				currentStartPosition = startPosition1;
				
				dottedLines.transform.rotation = Quaternion.Euler(270, 0, 0);
			}
			
			tweenCount++;

			_transform.position = currentStartPosition;
			StartCoroutine(WaitTimeBeforeActivateTweenIndication(1.337f));
		}
		
		else
		{
			KillFunction();
		}
	}
	
	void KillFunction()
	{
		Destroy(_gameObject);
		Destroy(dottedLines);
	}
	
	void Update ()
	{
		if(Input.GetMouseButton(0))
		{
			KillFunction();
		}
	}
}
