/*
 * Places a menu button on screen and animates its release after a press. MainMenue shrinks the
 * button with an iTween that reports back to this object, so ScaleToOriginal runs here. It
 * restores the scale saved in Start and, when that tween ends, hands the button to
 * MainMenue.StartProduct.
 */
using UnityEngine;
using System.Collections;

public class ButtonClicker : MonoBehaviour {

	private GameObject myGameObject;
	private Transform myTransform;
	
	private Vector3 originalScale;
	WWW www;

	// Use this for initialization
	void Start () {
		myGameObject = gameObject;
		myTransform = transform;
		// The scale is captured once, before any press tween, so every release returns to the same
		// size.
		originalScale = transform.localScale;
		
		if(gameObject.name.Contains("options")){
			PutButtonLeftTopCorner();
		}
	}
	
	private IEnumerator GetButtonTexture() {
		AutoAdjustPosition();
		www = new WWW("http://promo.example/crosspromo/creativecorner/icon0.png");
		yield return www;
		if ((www.error == null))
		{
			myGameObject.renderer.material.mainTexture.wrapMode=TextureWrapMode.Clamp;
		}
	}
	
	// Put button top left of screen. 
	void PutButtonLeftTopCorner(){
		float buttonWidth = myGameObject.renderer.bounds.max.x - myGameObject.renderer.bounds.min.x;
		// Screen y equals Screen.height at the top of the screen, so this is the top-left corner;
		// only x is copied below, and the button keeps its height.
		Vector3 topLeft = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f));
		// Inset by half the button's width from the screen's left edge, so the whole button stays
		// inside the screen.
		topLeft.x += buttonWidth * 0.5f;
		Vector3 temp = myTransform.position;
		temp.x = topLeft.x;
		myTransform.position = temp;
	}
	
	private void AutoAdjustPosition() {
		Transform transformParent = myTransform.parent;
		myTransform.parent=null;
		// The x value is the screen's right edge minus half the button width, and the y value is
		// the bottom edge plus half its height, so the button sits fully inside the bottom-right
		// corner.
		myTransform.position = new Vector3((Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x) - ((myGameObject.renderer.bounds.max.x-myGameObject.renderer.bounds.min.x) * 0.5f), (Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y) + ((myGameObject.renderer.bounds.max.y - myGameObject.renderer.bounds.min.y) * 0.5f), myTransform.position.z);
		myTransform.parent=transformParent;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void ScaleToOriginal(){
		// iTween calls StartProduct on this object once the 0.15-second restore finishes.
		iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x, "y", originalScale.y, "z", originalScale.z, "time", 0.15f, "easetype", iTween.EaseType.linear, "onComplete", "StartProduct"));
	}
	
	void StartProduct(){
		Camera.main.gameObject.GetComponent<MainMenue>().StartProduct(myGameObject);
	}
}
