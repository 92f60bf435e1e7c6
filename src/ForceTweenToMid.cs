/*
 * Moves this object to the camera's x and y (keeping its own z), zeroes its rotation and scales it
 * by 2.3, all over 0.7 seconds. iTween calls WhenInMid when the move completes. That call shows a
 * one-time hand hint, destroys the paper pile object, removes this script and hands the object to
 * CutMain for cutting.
 */
using UnityEngine;

public class ForceTweenToMid : MonoBehaviour
{
	/// <summary>
	/// Must be set before the move finishes, because WhenInMid destroys its game object.
	/// </summary>
	public PaperPile pp;
	
	private Vector3 originalScale;
	private GameObject handIndicator;
	
    void Start()
	{
		originalScale=transform.localScale;
		Vector3 pos=Camera.main.transform.position;
		pos.z=transform.position.z;
		iTween.MoveTo(gameObject,iTween.Hash("x",pos.x,"y",pos.y,"z",pos.z,"time",0.7f,"easetype",iTween.EaseType.easeOutSine,"onComplete","WhenInMid"));
		iTween.RotateTo(gameObject,iTween.Hash("x",0,"y",0,"z",0,"time",0.7f,"easetype",iTween.EaseType.easeOutSine));
		// A scale of 1 ends at 2.3, and the same 0.7 seconds keeps it in step with the move that
		// triggers the callback.
		iTween.ScaleTo(gameObject,iTween.Hash("x",originalScale.x*2.3f,"y",originalScale.y*2.3f,"z",originalScale.z*2.3f,"time",0.7f,"easetype",iTween.EaseType.easeOutSine));
	}

	/// <summary>
	/// Runs only while the pref reads 1 and resets it to 0, so later calls return early; a missing
	/// key reads as 0, so the hint then never shows. All hint positions are taken from this
	/// object's bounds after the tween.
	/// </summary>
	private void SpawnHandIndicator()
	{
		//we want to show this only for the very first time the app is started
		if(PlayerPrefs.GetInt("ShowHandIndicator")==1){ PlayerPrefs.SetInt("ShowHandIndicator",0); }
		else{ return; }
		
		//instantiate hand indicator, set material and so on
		handIndicator=Instantiate(Resources.Load("CutterGui/HandIndicator")) as GameObject;
		Vector3 centre=this.transform.position;
		centre.z=this.gameObject.renderer.bounds.max.z;
		
		Vector3 rightStart=centre;
		rightStart.y-=((handIndicator.renderer.bounds.max.y-handIndicator.renderer.bounds.min.y)*0.36f);
		HandIndicator hi=handIndicator.AddComponent<HandIndicator>();
		// The start point is one hand width beyond the right edge and 36% of the hand's height
		// below the centre; the left end mirrors it.
		rightStart.x=this.gameObject.renderer.bounds.max.x+(handIndicator.renderer.bounds.max.x-handIndicator.renderer.bounds.min.x);
		hi.startPosition1=rightStart;
		handIndicator.transform.position=rightStart;
		handIndicator.renderer.material.renderQueue=31020;

		Vector3 leftEnd=centre;
		leftEnd.x=this.gameObject.renderer.bounds.min.x-(handIndicator.renderer.bounds.max.x-handIndicator.renderer.bounds.min.x);
		leftEnd.y-=((handIndicator.renderer.bounds.max.y-handIndicator.renderer.bounds.min.y)*0.36f);
		hi.endPosition1=leftEnd;
		
		Vector3 bottomOutOfScreen=centre;
		// The second path runs from half a hand height above the top to one hand height below the
		// bottom, shifted right by 26% of the hand's width.
		bottomOutOfScreen.y=this.gameObject.renderer.bounds.min.y-(handIndicator.renderer.bounds.max.y-handIndicator.renderer.bounds.min.y);
		bottomOutOfScreen.x=bottomOutOfScreen.x+((handIndicator.renderer.bounds.max.x-handIndicator.renderer.bounds.min.x)*0.26f);
		hi.endPosition2=bottomOutOfScreen;
		
		Vector3 topOutOfScreen=centre;
		topOutOfScreen.y=this.gameObject.renderer.bounds.max.y+((handIndicator.renderer.bounds.max.y-handIndicator.renderer.bounds.min.y)*0.5f);
		topOutOfScreen.x=topOutOfScreen.x+((handIndicator.renderer.bounds.max.x-handIndicator.renderer.bounds.min.x)*0.26f);
		hi.startPosition2=topOutOfScreen;

		hi.centerPosition=centre;
	}
	
	void WhenInMid()
	{
		// The hint is spawned first, while this object's bounds are at their final place.
		SpawnHandIndicator();
		
		//we just forceTween so we want to make sure there is no PaperPile representing us
		Destroy(pp.gameObject);
		//Destroy this script since we aren´t used anymore
		Destroy(this);
		//start the cut out procedure (cutting + puzzling + vinylStickering)
		CutMain cm=Camera.main.gameObject.GetComponent<CutMain>();
		cm.CreateCutOutPieceOfPilePiece(this.gameObject);
	}
	
	void Update()
	{
	}
}
