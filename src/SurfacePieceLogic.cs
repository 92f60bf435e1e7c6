using UnityEngine;

/// <summary>
/// Sits on every live paper piece in the cutter. It gives the piece its collider and a render queue
/// above the GUI, slides it to initialTravlePosition, and hands it to CutMain as the piece to cut:
/// a directly chosen piece by itself, one of two halves when it is tapped. CutMain keeps the
/// current piece's logic disabled except while the piece is dragged.
/// </summary>
public class SurfacePieceLogic : MonoBehaviour
{
	public Vector3 initialTravlePosition;
	public bool directlyChoosen = false;
	public bool pieceIsToSmall = false;
	public GameObject myOtherHalf;

	private GameObject myGameObject;
	private Transform myTransform;
	private bool isChoosen = false;
	private bool isRemoved = false;
	private bool dragged = false;

	/// <summary>
	/// Collider and render queue are set in Awake: the current piece's logic is disabled by CutMain
	/// at once, and Start only runs once it is enabled for a drag.
	/// </summary>
	void Awake()
	{
		myGameObject = gameObject;
		myTransform = transform;

		RenewCollider();
		// Pieces are drawn in the same band as the first sheet (30013, outline 30012), above the
		// GUI (10000 and up).
		myGameObject.renderer.material.renderQueue = 30013;
		myGameObject.GetComponent<CutoutPiece>().GetOutLine().renderer.material.renderQueue = 30012;
	}

	/// <summary>
	/// A directly chosen piece that already lies in the middle is the sheet CutMain cuts from; any
	/// other piece first slides to initialTravlePosition.
	/// </summary>
	void Start()
	{
		Vector3 middle = Camera.main.transform.position;
		if (directlyChoosen && IsAt(initialTravlePosition) && IsAt(middle))
		{
			isChoosen = true;
			return;
		}
		TravleTo(initialTravlePosition, "WhenInInitialPosition");
	}

	private bool IsAt(Vector3 position)
	{
		return Mathf.Abs(myTransform.position.x - position.x) < 0.01f && Mathf.Abs(myTransform.position.y - position.y) < 0.01f;
	}

	/// <summary>
	/// The collider follows the mesh, so it is made again whenever CutoutPiece gets a new mesh.
	/// </summary>
	private void RenewCollider()
	{
		if (myGameObject.GetComponent<Collider>() != null)
		{
			DestroyImmediate(myGameObject.GetComponent<Collider>());
		}
		MeshCollider meshCollider = myGameObject.AddComponent<MeshCollider>();
		meshCollider.sharedMesh = myGameObject.GetComponent<MeshFilter>().sharedMesh;
	}

	/// <summary>
	/// Only x and y are taken; the piece keeps its own z (the positions CutMain gives carry the
	/// camera's z).
	/// </summary>
	private void TravleTo(Vector3 position, string onComplete)
	{
		System.Collections.Hashtable hash = iTween.Hash("x", position.x, "y", position.y, "z", myTransform.position.z, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine);
		if (onComplete != null)
		{
			hash.Add("onComplete", onComplete);
		}
		iTween.MoveTo(myGameObject, hash);
	}

	private void WhenInInitialPosition()
	{
		if (directlyChoosen && !isChoosen)
		{
			ChooseThisPiece();
		}
	}

	/// <summary>
	/// The cut points are taken relative to the camera, so the piece is cut only once it is back
	/// in the middle of the screen.
	/// </summary>
	private void ChooseThisPiece()
	{
		isChoosen = true;
		StopOutlineFade();
		Vector3 middle = Camera.main.transform.position;
		TravleTo(middle, "WhenInMiddle");
	}

	private void WhenInMiddle()
	{
		if (isRemoved)
		{
			return;
		}
		Camera.main.gameObject.GetComponent<CutMain>().SetCutoutPiece(myGameObject);
		RenewCollider();
	}

	private void StopOutlineFade()
	{
		GameObject outline = myGameObject.GetComponent<CutoutPiece>().GetOutLine();
		if (outline.GetComponent<OutlineColorFade>() != null)
		{
			Destroy(outline.GetComponent<OutlineColorFade>());
			iTween.Stop(outline);
			outline.renderer.material.color = new Color(0, 0, 0, 0.5f);
		}
	}

	/// <summary>
	/// A tapped half becomes the piece to cut; the other half leaves, to the custom sticker shelf
	/// if it is too small, otherwise off the screen.
	/// </summary>
	private void ChooseThisHalf()
	{
		if (myOtherHalf != null)
		{
			SurfacePieceLogic other = myOtherHalf.GetComponent<SurfacePieceLogic>();
			if (other != null && other.pieceIsToSmall)
			{
				DestroyImmediate(myOtherHalf.GetComponent<Collider>());
				Destroy(other);
				myOtherHalf.renderer.material.renderQueue = 30017;
				myOtherHalf.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30016;
				Camera.main.gameObject.GetComponent<CustomStickerHandler>().SaveStickerDoNotCreatePile(myOtherHalf);
			}
			else if (other != null)
			{
				other.RemoveMeWithEase();
			}
			myOtherHalf = null;
		}
		ChooseThisPiece();
	}

	/// <summary>
	/// While the current piece is dragged (CutMain enables this only then) it slides back to the
	/// middle on release; a half waiting to be chosen is chosen by a tap.
	/// </summary>
	void Update()
	{
		if (isRemoved)
		{
			return;
		}
		if (isChoosen)
		{
			if (Input.GetMouseButton(0))
			{
				dragged = true;
			}
			else if (dragged)
			{
				dragged = false;
				TravleTo(Camera.main.transform.position, null);
			}
			return;
		}
		if (directlyChoosen)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
			{
				if (hit.collider.gameObject == myGameObject)
				{
					ChooseThisHalf();
				}
			}
		}
	}

	/// <summary>
	/// Slides the piece down out of the screen and destroys it there.
	/// </summary>
	public void RemoveMeWithEase()
	{
		isRemoved = true;
		if (myGameObject.GetComponent<Collider>() != null)
		{
			myGameObject.GetComponent<Collider>().enabled = false;
		}
		float bottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, Camera.main.near)).y;
		float height = myGameObject.renderer.bounds.size.y;
		iTween.MoveTo(myGameObject, iTween.Hash("x", myTransform.position.x, "y", bottom - height, "z", myTransform.position.z, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "RemoveMe"));
	}

	private void RemoveMe()
	{
		Destroy(myGameObject);
	}
}
