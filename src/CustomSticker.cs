using UnityEngine;
using ComplexA5.PolyBoolean;

/// <summary>
/// Animates a newly saved sticker into the shelf, then swaps itself for CutModeSliderStickerScript.
/// The handler must set iScale, iPosition and iRenderQueue before Start runs.
/// </summary>
public class CustomSticker : MonoBehaviour {

	GameObject myGameObject;
	Transform myTransform;

	public Vector3 iScale;
	public Vector3 iPosition;
	public int iRenderQueue;

	public CustomStickerHandler customStickerHandler;

	bool scaleDone = false;
	bool posDone = false;

	public bool noPile = false;

	// Use this for initialization
	void Start () {

		myTransform = transform;
		myGameObject = gameObject;
		ScaleToStickerShelf();
		PositionInStickerShelf();


		// Any old collider is replaced with a box collider; the shelf layout reads BoxCollider
		// bounds.
		if(myGameObject.GetComponent<Collider>() != null) {

			Destroy(myGameObject.GetComponent<Collider>());
			myGameObject.AddComponent<BoxCollider>();
		}
		else {
			myGameObject.AddComponent<BoxCollider>();
		}
	}

	void ScaleToStickerShelf() {
		iTween.ScaleTo(myGameObject, iTween.Hash("x", iScale.x, "y", iScale.y, "z", iScale.z, "time", 0.7f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "ISCALEDONE"));
	}

	void PositionInStickerShelf() {
		// The move takes 0.6 s and the scale 0.7 s, so the scale callback runs last and can read
		// the settled position.
		iTween.MoveTo(myGameObject, iTween.Hash("x", iPosition.x, "y", iPosition.y, "z", iPosition.z, "time", 0.6f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "IPOSDONE"));
	}

	//animation callbacks
	void ISCALEDONE() {
		// This callback ends the animation: it sets the render queue, creates the paper pile if
		// one is needed, hands over to the shelf script and removes this component.
		scaleDone = true;

		//set renderqueue
		myGameObject.renderer.material.renderQueue = iRenderQueue;

		//set final StickerShelf position
		iPosition = myGameObject.transform.position;

		//if papierpile is not existing, create it and sort and transform
		if(!Camera.main.GetComponent<CutMain>().DoesPaperPileExist() && !noPile) {
			//handled lauched by script, be carefull
			Camera.main.gameObject.GetComponent<CutMain>().CreatePaperPile();
		}

		//add crappyScript(tm) for ShelfAnimation
		myGameObject.AddComponent<CutModeSliderStickerScript>();

		//destroy itself
		Destroy(this);
	}

	//animation callbacks
	void IPOSDONE() {
		posDone = true;
	}

	// Update is called once per frame
	void Update () {
	}
}
