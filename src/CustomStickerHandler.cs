using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps every custom sticker, both new ones and those from earlier pictures, and places and stacks
/// them in the shelf container.
/// </summary>
public class CustomStickerHandler : MonoBehaviour {
	//handles new incoming custom (and old) created stickers

	//save all arrivals in container
	ArrayList customStickers;

	//stickershelf
	GameObject stickerShelf;
	float positionSizeInPixels;
	float worldPositionSize;

	Vector3 currentOpenPosition;

	GameObject customContainer;

	// Use this for initialization
	void Start () {

		// The list is shared with Main, so stickers persist when another picture is loaded.
		if(Camera.main.gameObject.GetComponent<Main>().customStickers != null) {
			customStickers = Camera.main.gameObject.GetComponent<Main>().customStickers;
		}
		else {
			customStickers = new ArrayList();
		}

		//get container: if not created, create another one with ccScript
		customContainer = GameObject.Find("CustomContainer");
		if(customContainer == null) {
			customContainer = new GameObject("CustomContainer");
			customContainer.AddComponent<StickerGroup>();
		}
		//worldposition of customContainer to 0,0,0
		customContainer.transform.position = Vector3.zero;

		//get stickershelf
		//setup sticker positions. width of one sticker in pixels
		stickerShelf = GameObject.Find("ShelfOutline");
		// Usable shelf width is 80% of its bounds, measured in pixels here and in world units on
		// the next line. InsideStickerShelfScale fits each sticker to the pixel width.
		positionSizeInPixels = Camera.main.WorldToScreenPoint(new Vector3(stickerShelf.renderer.bounds.max.x * 0.8f,0,Camera.main.near)).x - Camera.main.WorldToScreenPoint(new Vector3(stickerShelf.renderer.bounds.min.x * 0.8f,0,Camera.main.near)).x;
		//... and in worldSpace
		worldPositionSize = (stickerShelf.renderer.bounds.max.x * 0.8f) - (stickerShelf.renderer.bounds.min.x * 0.8f);

		//first, place all existing stickers into stickershelf container
		PlaceAllExistingCustomStickers();

		//lets animate them
		SetupAllCustomStickers();
	}

	void SetupAllCustomStickers() {
		//remove all DragStartScripts from customstickers
		RemoveAllStickerScripts();

		//Give all customStickers the damn CCScrips
		GiveCutModeStickerScriptToAll();
	}

	void GiveCutModeStickerScriptToAll() {

		for(int i=0;i < customStickers.Count;i++) {
			GameObject g = (GameObject)customStickers[i];
			if(g.GetComponent<CutModeSliderStickerScript>() == null)
				g.AddComponent<CutModeSliderStickerScript>();
		}
	}

	public void PlaceAllExistingCustomStickers() {
		//place all CustomStickers in right position/scale
		
		for(int i=0;i < customStickers.Count;i++) {
			GameObject g = (GameObject)customStickers[i];
	
			// A destroyed sticker is dropped from the list shared with Main, so the layout below
			// never reads it.
			if(g != null)
				g.transform.parent = customContainer.transform;
			else
				customStickers.RemoveAt(i--);
		}

		SetLegacyPosition();
	}
	
	void ResetPositions (ArrayList cstickers) {
		Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(0 , Screen.height , Camera.main.near));
		newPos.y = stickerShelf.renderer.bounds.max.y;
		newPos.x = stickerShelf.transform.position.x;
		newPos.z = stickerShelf.transform.position.z;

		for(int i=0;i<cstickers.Count;i++) {
			GameObject ts = (GameObject)cstickers[i];
		}
	}

	void SortPlacementOnStickers (ArrayList allStickers) {

		//get Ymax position
		float screenSpaceTop = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, Camera.mainCamera.near)).y;
		float screenSpacleLeft = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, Camera.mainCamera.near)).x;

		//Order all in one line
		for(int i=0;i<allStickers.Count;i++) {

			GameObject ts = (GameObject)allStickers[i];
			ts.transform.position = Vector3.zero;
			ts.transform.localPosition = Vector3.zero;

			//remember last y position of last element in list
			Vector3 newPos = Vector3.zero;

			if(i != 0) {
				//use ymin of last sticker element 
				GameObject lastSticker = (GameObject)allStickers[i-1];
				newPos.y = lastSticker.gameObject.GetComponent<BoxCollider>().bounds.min.y;
				//add -ysize of new sticker to get anchor at top
				newPos.y -= ts.GetComponent<BoxCollider>().bounds.extents.y;
			}
			else {
				newPos.y = screenSpaceTop - ts.GetComponent<BoxCollider>().bounds.extents.y;
			}

			ts.transform.position = newPos;

		}
	}

	void ManualyAdjustStickerPlacementInToStickerShelf () {

		//now place all elements into stickerShelf
		GameObject sc = customContainer;
		Vector3 originalPos = stickerShelf.transform.position;
		sc.transform.parent = stickerShelf.transform;
		originalPos = Vector3.zero;
		originalPos.y = -0.04384315f;

		sc.transform.position = Vector3.zero;
		sc.transform.localPosition = originalPos;
	}

	/// <summary>
	/// Names are "aaa" plus the list count, so the first sticker is "aaa1"; the names control sort
	/// order.
	/// </summary>
	public void SaveSticker(GameObject g) {

		customStickers.Add(g);
		//give right naming: customstickers are sorted by names
		g.name = "aaa" + customStickers.Count;

		if(stickerShelf == null) {
			stickerShelf = GameObject.Find("ShelfOutline");
		}

		//give new sticker needed components
		Destroy(g.GetComponent<CutoutPiece>());
		CustomSticker stickerScript = g.AddComponent<CustomSticker>();
		//set sticker specific variables in scripts
		stickerScript.iScale = InsideStickerShelfScale(g);
		// Must run after the Add, because GetCurrentOpenPosition treats the last entry as g and
		// the one before it as the previous sticker.
		stickerScript.iPosition = GetCurrentOpenPosition(g);
		//set renderqueue so that it doesnt get messed up by Plane.CLippingScript
		stickerScript.iRenderQueue = stickerShelf.renderer.material.renderQueue-1;

		//only used once while running, save to main to keep in other loaded pictures
		Camera.main.gameObject.GetComponent<Main>().customStickers = customStickers;

		//set it in sticker container
		g.transform.parent = customContainer.transform;
	}

	/// <summary>
	/// Same as SaveSticker, except the sticker never creates the paper pile.
	/// </summary>
	public void SaveStickerDoNotCreatePile(GameObject g) {
		
		customStickers.Add(g);
		//give right naming: customstickers are sorted by names
		g.name = "aaa" + customStickers.Count;
		
		if(stickerShelf == null) {
			stickerShelf = GameObject.Find("ShelfOutline");
		}
		
		//give new sticker needed components
		Destroy(g.GetComponent<CutoutPiece>());
		CustomSticker stickerScript = g.AddComponent<CustomSticker>();
		stickerScript.noPile = true;
		//set sticker specific variables in scripts
		stickerScript.iScale = InsideStickerShelfScale(g);
		stickerScript.iPosition = GetCurrentOpenPosition(g);
		//set renderqueue so that it doesnt get messed up by Plane.CLippingScript
		stickerScript.iRenderQueue = stickerShelf.renderer.material.renderQueue-1;
		
		//only used once while running, save to main to keep in other loaded pictures
		Camera.main.gameObject.GetComponent<Main>().customStickers = customStickers;
		
		//set it in sticker container
		g.transform.parent = customContainer.transform;
	}

	/// <summary>
	/// Assumes g is already the last entry. The first sticker sits at a fixed local y of 60.5; each
	/// later one sits 0.55 of the two stickers' combined heights below the previous one.
	/// </summary>
	public Vector3 GetCurrentOpenPosition(GameObject g) {
		//save original scale
		Vector3 scale = g.transform.localScale;
		//set new scale to get updated bounds, even if localScale is (0,0,0)
		if(g.GetComponent<CustomSticker>() != null) {
		// Bounds are read at the target shelf scale, then the original scale is restored below.
		g.transform.localScale = g.GetComponent<CustomSticker>().iScale;
		}
		Bounds bounds = g.renderer.bounds;

		//calculate new y position
		Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(0 , Screen.height , Camera.main.near));
		//match newPos with middle of stickershelf
		newPos.x = stickerShelf.transform.position.x;
		newPos.z = stickerShelf.transform.position.z;
		//needs own method, because of static container rotation
		if(customStickers.Count == 1) {
			newPos.y = 60.5f;
		}
		else {
			GameObject lastSticker = (GameObject)customStickers[customStickers.Count-2];
			//get last sticker this is not getting destroyed by any chance
			if(lastSticker == null) {
				// A destroyed previous sticker is dropped, and newPos.y keeps its screen-top value
				// for this call.
				customStickers.RemoveAt(customStickers.Count-2);
			}
			else {
			newPos.y = lastSticker.transform.localPosition.y + (customContainer.transform.position.y - (lastSticker.renderer.bounds.max.y - lastSticker.renderer.bounds.min.y + (g.renderer.bounds.max.y - g.renderer.bounds.min.y)) * 0.55f);
			}
		}
		g.transform.localScale = scale;

		return newPos;
	}

	//parent needs to be container
	void SetLegacyPosition() {
		//calculate new y position
		Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(0 , Screen.height , Camera.main.near));
		//match newPos with middle of stickershelf
		newPos.x = stickerShelf.transform.position.x;
		newPos.z = stickerShelf.transform.position.z;

		for(int i=0;i < customStickers.Count;i++) {

			GameObject g = (GameObject)customStickers[i];

			if(i==0) {
				//needs own method, because of static container rotation
				newPos.y = 60.5f;
				g.transform.localPosition = newPos;
			}
			else {
				GameObject lastSticker = (GameObject)customStickers[i-1];
				// Example: two stickers 2 units tall gives a step of (2+2)*0.55 = 2.2, so the gaps
				// overlap by 10% more than touching.
				newPos.y = lastSticker.transform.localPosition.y - (lastSticker.renderer.bounds.max.y - lastSticker.renderer.bounds.min.y + (g.renderer.bounds.max.y - g.renderer.bounds.min.y)) * 0.55f;
				g.transform.localPosition = newPos;
			}
			if(g.GetComponent<CutModeSliderStickerScript>() != null) {
				g.GetComponent<CutModeSliderStickerScript>().SetUpdatedVariablesFromCustomStickerHandler();
			}
		}	
	}

	/// <summary>
	/// Returns a uniform scale that fits the sticker's larger on-screen side to the shelf width,
	/// measured at scale 1. The sticker's own scale is left unchanged.
	/// </summary>
	public Vector3 InsideStickerShelfScale(GameObject g) {
		//sets scale fo given gameobject to fit in stickershelf with local scale (0,0,0) if needed
		
		Transform transform = g.transform;
		//save original scale
		Vector3 originalScale = transform.localScale;
		//set scale to 1 for correct size
		transform.localScale = new Vector3(1f,1f,1f);
		//calculate new scale for width and height to get one
		//resize sticker to short side of stickershelf
		Bounds bounds = g.renderer.bounds;
		
		Vector3 newScale = Vector3.zero;
		

		float xRatio = positionSizeInPixels / (Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x,bounds.center.y, Camera.main.near)).x
			- Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x,bounds.center.y, Camera.main.near)).x);
		float yRatio = positionSizeInPixels / (Camera.main.WorldToScreenPoint(new Vector3(bounds.center.x,bounds.max.y, Camera.main.near)).y
			- Camera.main.WorldToScreenPoint(new Vector3(bounds.center.x,bounds.min.y, Camera.main.near)).y);
		
	
		//y scale needs to be local scale/calculationScale... depends on rotation of container!
		//too small boundsSize with great real size will result in.. TOO BIG scale!!
		
		if(xRatio > yRatio) {
			newScale.x = yRatio;
			newScale.y = yRatio;
			newScale.z = yRatio;
		}
		else {
			newScale.x = xRatio;
			newScale.y = xRatio;
			newScale.z = xRatio;
		}
		
		transform.localScale = originalScale;

		return newScale;
	}
		
	void Update () {
	}

	void RemoveAllStickerScripts() {
		for(int i=0;i < customStickers.Count;i++) {
			GameObject g = (GameObject)customStickers[i];
			if(g != null && g.GetComponent<StickerScript>() != null) {
				Destroy(g.GetComponent<StickerScript>());
			}
		}
	}

	/// <summary>
	/// Removes StickerScripts when the handler goes away, so stickers kept in Main don't carry them
	/// into the next scene.
	/// </summary>
	protected void OnDestroy() {
		RemoveAllStickerScripts();
	}
}
