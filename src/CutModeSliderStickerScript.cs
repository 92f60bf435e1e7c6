/*
 * Lets a custom sticker on a sliding shelf be dragged with the mouse. While the pointer stays less
 * than 11 world units right of the sticker's stored x, dragging moves the parent shelf up and
 * down. Past that line the sticker leaves the shelf, grows and follows the pointer. On release it
 * is destroyed if it is over the group's trash bin; otherwise it either calls EnvelopPositions on
 * the group or tweens back to its stored place and scale. CutMain actions are paused while a grab
 * runs and unpaused on release, and the fields clicked, notInSliderPhase and setPositionBool carry
 * the drag state from frame to frame.
 */
using System.Collections.Generic;

using UnityEngine;



public class CutModeSliderStickerScript : MonoBehaviour
{
	private GameObject myGameObject;
	private Transform myTransform;

	/// <summary>
	/// Where a return tween sends the sticker, first taken in Awake and taken again at the moment
	/// the sticker leaves the shelf.
	/// </summary>
	private Vector3 originalPosition;
	private Vector3 originalScale;
	/// <summary>
	/// Restored in TravleIsComplete after ScaleUpToLarger raises the queue to 32217 for the drag.
	/// </summary>
	private int originalRenderQueue;

	/// <summary>
	/// True means the next grab records a fresh shelf-to-pointer offset; it is reset on every frame
	/// the button is up.
	/// </summary>
	private bool setPositionBool = true;

	private bool clicked;
    private StickerGroup stickerGroup;

	public bool IsClicked() { return clicked; }

	private bool IsAStickerClicked()
	{ return stickerGroup.IsAStickerClicked(); }

	void Awake()
	{
		// Stickers are placed before this sticker caches its position, so the cached values
		// reflect where placement put it.
		Camera.main.gameObject.GetComponent<CustomStickerHandler>().PlaceAllExistingCustomStickers();
		stickerGroup = this.transform.parent.gameObject.GetComponent<StickerGroup>();

		myTransform = this.transform;
		myGameObject = this.gameObject;
		originalPosition = myTransform.position;
		originalScale = this.transform.localScale;
		originalRenderQueue = myGameObject.renderer.material.renderQueue;

		// Passes this sticker's world y so the group can scroll to it.
		myTransform.parent.gameObject.GetComponent<StickerGroup>().SlideToLatestPiceInsertedToTheCustomStickerGroup(this.transform.position.y);
	}

	/// <summary>
	/// Re-captures the same cached values as Awake, without placing stickers or sliding the group.
	/// </summary>
	public void SetUpdatedVariablesFromCustomStickerHandler()
	{
		myTransform = this.transform;
		myGameObject = this.gameObject;
		originalPosition = myTransform.position;
		originalScale = this.transform.localScale;
		originalRenderQueue = myGameObject.renderer.material.renderQueue;
	}

	public bool Clicked()
	{
		bool clicked = false;

		if(this.clicked)
		{
			clicked = true;
		}
		else
		{
			clicked = false;
		}

		return clicked;
	}

	private float lastY;
	private Vector3 lastPosition;
	bool notInSliderPhase;
	private Vector3 positionOffset;

	void Update()
	{
		if(Input.GetMouseButton(0))
		{
			RaycastHit clickRay;
			// A grab starts only if the first hit within 1000 units is this sticker, no sticker in
			// the group is already clicked, and this one is not already held.
			if( Physics.Raycast( Camera.main.ScreenPointToRay( Input.mousePosition ), out clickRay, 1000.0f) && clickRay.collider.gameObject == this.myGameObject && !IsAStickerClicked() && !clicked)
			{
				Camera.main.gameObject.GetComponent<CutMain>().PauseAllCutMainActions();

				if(setPositionBool == true)
				{
					// Measured at the camera's near plane and only once per press, so the shelf
					// keeps its distance from the pointer instead of snapping its pivot to it.
					positionOffset = myTransform.parent.position - Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x,Input.mousePosition.y, Camera.mainCamera.near));
					setPositionBool = false;
				}

				lastY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
				lastPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				clicked = true;
			}

			if(clicked)
			{
				Vector3 v;

				v = this.transform.position;
				v = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		
				if(notInSliderPhase == false)
				{
					// Example: with a stored x of 2, the shelf keeps sliding while the pointer's
					// world x is below 13.
					if(v.x < originalPosition.x + 11f)
					{
						Vector3 inputMouseChangedPositionToWorld = new Vector3(Input.mousePosition.x,Input.mousePosition.y, Camera.mainCamera.near);

						Vector3 newPos = Camera.mainCamera.ScreenToWorldPoint(inputMouseChangedPositionToWorld) + positionOffset;
						// Only y follows the pointer, so the shelf moves straight up or down.
						newPos.x = myTransform.parent.position.x;
						newPos.z = myTransform.parent.position.z;
						myTransform.parent.position = newPos;
					}
					else
					{
						// Taken before the sticker moves, so a later return lands where the
						// sticker sat on the shelf at tear-off time.
						originalPosition = myTransform.position;
						notInSliderPhase = true;
						ScaleUpToLarger();
						// Input.mousePosition has z 0, so v lies at the camera's depth; adding 10
						// moves the sticker along z from there.
						v.z += 10f;
						this.transform.position = v;
					}
				}
				else
				{
					// Runs on every frame of an off-shelf drag, not only when the sticker first
					// leaves the shelf.
					ScaleUpToLarger();
					v.z += 10f;
					this.transform.position = v;
				}
			}
		}
		else
		{
			setPositionBool = true;

			if(notInSliderPhase == true)
			{
				notInSliderPhase = false;
			}

			if(clicked)
			{
				clicked = false;

				if(WasReleasedOverTrashBin() == true)
				{
					Destroy(myGameObject);

					Camera.main.gameObject.GetComponent<Main>().customStickers.Remove(myGameObject);
					GameObject.DestroyImmediate(Camera.main.gameObject.GetComponent<CustomStickerHandler>());
					Camera.main.gameObject.AddComponent<CustomStickerHandler>();
					Camera.main.gameObject.GetComponent<CutMain>().UnPauseAllCutMainActions();
				}
				else
				{
					Camera.main.gameObject.GetComponent<CutMain>().UnPauseAllCutMainActions();

					// Exact equality holds when only the parent moved, because shelf sliding never
					// changes x; a sticker that left the shelf is sent back instead.
					if(myTransform.position.x == originalPosition.x)
					{
						myTransform.parent.gameObject.GetComponent<StickerGroup>().EnvelopPositions();
					}
					else
					{
						ReturnToOriginalpositionAndScale();
					}
				}
			}
		}
	}

	/// <summary>
	/// RaycastAll is used so the bin is found even when the dragged sticker lies in front of it
	/// along the ray.
	/// </summary>
	private bool WasReleasedOverTrashBin()
	{
		bool wasReleased = false;

		RaycastHit[] inputRays = Physics.RaycastAll( Camera.main.ScreenPointToRay( Input.mousePosition), 1000.0f);

		foreach(RaycastHit hit in inputRays)
		{
			if(hit.collider.gameObject == myTransform.parent.gameObject.GetComponent<StickerGroup>().TrashBin())
			{
				wasReleased = true;
			}
		}

		return wasReleased;
	}





	/// <summary>
	/// Scales to 1.3 times the stored scale over 0.7 seconds, with the render queue raised for the
	/// drag.
	/// </summary>
	private void ScaleUpToLarger()
	{
		Camera.main.gameObject.GetComponent<CutMain>().PauseAllCutMainActions();
		myGameObject.renderer.material.renderQueue = 32217;

		iTween.ScaleTo(myGameObject, iTween.Hash
		("x",originalScale.x * 1.3f, "y", originalScale.y * 1.3f, "z", originalScale.z * 1.3f,
		 "time",0.7f, "easetype", iTween.EaseType.easeOutSine));
	}

	/// <summary>
	/// The scale and move tweens both last 0.7 seconds, and the move's onComplete calls
	/// TravleIsComplete by name.
	/// </summary>
	private void ReturnToOriginalpositionAndScale()
	{
		Camera.main.gameObject.GetComponent<CutMain>().UnPauseAllCutMainActions();
		ScaleToStickerShelf();
		PositionInStickerShelf();
	}

	private void ScaleToStickerShelf()
	{
		iTween.ScaleTo(myGameObject, iTween.Hash
		("x",originalScale.x, "y", originalScale.y, "z", originalScale.z,
		 "time",0.7f, "easetype", iTween.EaseType.easeOutSine));
	}

	private void PositionInStickerShelf()
	{
		iTween.MoveTo(myGameObject, iTween.Hash
		("x",originalPosition.x, "y", originalPosition.y, "z", originalPosition.z,
		 "time",0.7f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "TravleIsComplete"));
	}

	private void TravleIsComplete()
	{

		// The handler may have been removed, so re-placing is skipped when the component is
		// missing.
		if(Camera.main.gameObject.GetComponent<CustomStickerHandler>())
		{
			Camera.main.gameObject.GetComponent<CustomStickerHandler>().PlaceAllExistingCustomStickers();
		}

		// A zero slide lets the group settle its positions without scrolling, and the render queue
		// is then restored.
		myTransform.parent.gameObject.GetComponent<StickerGroup>().Slide(Vector2.zero);
		myGameObject.renderer.material.renderQueue = originalRenderQueue;
	}

	protected void OnDestroy() {
	}
}
