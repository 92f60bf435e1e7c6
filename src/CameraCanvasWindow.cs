/*
 * Shows a picture in a frame that grows from zero to its authored scale over a darkened
 * full-screen quad, and shrinks away when the user clicks its exit control or anywhere outside it.
 * Awake adds box colliders to children whose names contain "Button" or "Bg", records the authored
 * scale, collapses the window to zero with those colliders off, and builds the dim quad. Update
 * reissues the opening tweens each frame until the IsInMiddleOfScreen callback clears
 * goToMiddleOfScreen and turns the colliders on. After that, lerpRemove drives the closing tweens,
 * whose Removewindow callback destroys the window, and OnDestroy releases the texture and
 * companion objects.
 */
using System;
using UnityEngine;

/// <summary>
/// Camera canvas window.
/// shows the finished picture in a frame with exit and share buttons
/// </summary>
public class CameraCanvasWindow : MonoBehaviour
{
	private Transform myTransform;
	private GameObject myGameObject;

	private GameObject fadePlane;
	private Vector3 originalScale;
	private Vector3 originalPosition;
	public string product;
	private bool goToMiddleOfScreen;
	public bool lerpRemove;
	private Color fadeInColor;
	/// <summary>
	/// When true, OnDestroy keeps the picture texture and Removewindow leaves the canvas and dim
	/// quad alone, though OnDestroy still destroys those two.
	/// </summary>
	public bool dontRemove;
	private Texture2D myTexture;
	public GameObject pCanvas;
	/// <summary>
	/// Limits sharing to one post per window: it is set after the first share click and never
	/// reset.
	/// </summary>
	private bool once;
	private void Awake()
	{
		SetupScriptReferences();
		// AddCollidersOnFamily must run before SetOriginalPositionAndScale, whose TurnColliders
		// call fetches a Collider from each matching child and would get null for a child without
		// one.
		AddCollidersOnFamily();
		SetOriginalPositionAndScale();
		goToMiddleOfScreen = true;
		CreateFadePlane();
		// Without the community setting, the share logo and its corner background are hidden.
		if(!Config.COMMUNITY)
		{
			myTransform.FindChild("PictureFrameFBlogo").gameObject.renderer.enabled = false;
			myTransform.FindChild("PictureFrameCornerBG").gameObject.renderer.enabled = false;
		}
	}

	private void SetupScriptReferences()
	{
		myGameObject = gameObject;
		myTransform = transform;
		Vector3 p = myTransform.position;
		// Fixes the window at z = -9, and CreateFadePlane derives the quad's depth from this, so
		// it has to run after this method.
		p.z = -9;
		myTransform.position = p;
		pCanvas = myTransform.FindChild("PictureFrameCanvas").gameObject;
	}

	public void SendToFront()
	{
		// Render queues are set in ascending order so the dim plane draws first, then the shadow,
		// and each frame part draws over the previous one.
		fadePlane.renderer.material.renderQueue = 31000;
		myTransform.FindChild("PictureFrame").renderer.material.renderQueue = 31002;
		myTransform.FindChild("PictureFrameCanvas").renderer.material.renderQueue = 31003;
		myTransform.FindChild("PictureFrameCornerBG").renderer.material.renderQueue = 31004;
		myTransform.FindChild("PictureFrameExitButton").renderer.material.renderQueue = 31005;
		myTransform.FindChild("PictureFrameFBlogo").renderer.material.renderQueue = 31006;
		myTransform.FindChild("PictureFrameShadow").renderer.material.renderQueue = 31001;
	}
	
	public void SetPictureTexture(Texture2D texture)
	{
		myTexture = texture;
		pCanvas.renderer.material.mainTexture = texture;
	}

	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f))
			{
				if(hit.collider.transform.IsChildOf(myTransform))
				{
					if(hit.collider.gameObject.name.Contains("Exit"))
					{
						lerpRemove = true;
						TurnColliders(false);
					}
					// Sharing needs a hit on the logo, the community setting on, and no earlier
					// post from this window.
					if (hit.collider.gameObject.name.Contains("PictureFrameFBlogo") && Config.COMMUNITY && !once)
					{
						FacebookController.PostImage(this, myTexture, string.Empty);
						once = true;
					}
				}
				else
				{
					// A hit on anything that is not part of the window closes it, including the
					// dim quad, which carries its own collider.
					lerpRemove = true;
					TurnColliders(false);
				}
			}
			else
			{
				// A click that hits nothing within 1000 units also closes the window.
				lerpRemove = true;
				TurnColliders(false);
			}
		}
		
		// Opening takes priority, so a click during the opening only sets lerpRemove, and the
		// close starts after IsInMiddleOfScreen clears the flag. These tweens are issued every
		// frame while the flag holds, and the quad darkens toward alpha .65.
		if(goToMiddleOfScreen)
		{
			iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x, "y", originalScale.y, "z", originalScale.z, "time", .35f, "easetype", iTween.EaseType.easeInOutExpo, "onComplete", "IsInMiddleOfScreen"));
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g",fadeInColor.g,"b", fadeInColor.b,"a", .65f, "time", .35f, "easetype", iTween.EaseType.easeOutSine));
		}
		else if(lerpRemove)
		{
			// Shrinks to zero over .35s while the quad fades to alpha 0, and Removewindow runs on
			// completion.
			iTween.ScaleTo(myGameObject, iTween.Hash("x", Vector3.zero.x, "y", Vector3.zero.y, "z", Vector3.zero.z,"time", .35f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "Removewindow"));
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g",fadeInColor.g,"b", fadeInColor.b,"a", 0f, "time", .35f , "easetype", iTween.EaseType.easeOutSine));
		}
	}

	private void SetOriginalPositionAndScale()
	{
		// The authored scale is the opening tween's target, and the window starts at zero scale
		// with its colliders off, so it cannot be clicked mid-animation.
		originalScale = myTransform.localScale;
		myTransform.localScale = Vector3.zero;
		originalPosition = myTransform.position;
		TurnColliders(false);
	}

	public void TurnColliders(bool enable)
	{
		// Only direct children whose names contain "Button" or "Bg" are touched, and the match is
		// case-sensitive, so "BG" does not match. Each of those children must already have a
		// Collider.
		for(int i = 0; i< myTransform.GetChildCount();i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			if(go.name.Contains("Button") || go.name.Contains("Bg"))
			{
				go.GetComponent<Collider>().enabled = enable;
			}
		}
	}



	private void AddCollidersOnFamily()
	{
		for(int i = 0; i< myTransform.GetChildCount();i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			if(go.name.Contains("Button") || go.name.Contains("Bg"))
			{
				go.AddComponent<BoxCollider>();
			}
		}

	}

	private void CreateFadePlane()
	{
		fadePlane = new GameObject("FadePlane");
		fadePlane.AddComponent<MeshRenderer>();
		fadePlane.transform.position = Vector3.zero;
		MeshFilter filter= fadePlane.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		// The quad's corners are the screen's four corners mapped into world space at depth 0 from
		// the main camera, so Camera.main must exist when Awake runs.
		Vector3 bLCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 uLCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		Vector3 uRCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		Vector3 bRCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		mesh.vertices = new Vector3[] { bLCorner, uLCorner, uRCorner, bRCorner};
		// Two triangles cover the rectangle: bottom-left, upper-left, upper-right, and then
		// bottom-left, upper-right, bottom-right.
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3};
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), 
			new Vector2(1, 1), new Vector2(1, 0)}; // uv coords
		filter.mesh = mesh;
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		// With the window at z = -9 the quad goes to z = 39, then Translate moves it another 10 to
		// z = 49; its rotation is identity, so local z is world z.
		Vector3 pos = new Vector3(0, 0, myTransform.position.z + 48);
		fadePlane.transform.position = pos;
		// Doubles the quad's x and y extent about the x/y origin, and a z scale of 0 flattens it.
		fadePlane.transform.localScale = new Vector3(2, 2, 0);
		fadePlane.transform.Translate(0f, 0f, 10);
		fadePlane.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		// Starts fully transparent, and fadeInColor supplies the black that FadeTo moves toward,
		// with the alpha set by each tween call.
		fadePlane.gameObject.renderer.material.color = (new Color(0,0,0,0));
		fadeInColor = new Color(0,0,0,1);
		// The collider lets clicks beside the frame land on the quad, which Update treats as a
		// click outside the window.
		fadePlane.AddComponent<BoxCollider>();
	}


	private void IsInMiddleOfScreen()
	{
		// Colliders are turned on only here, so the buttons stay dead until the opening tween has
		// finished.
		goToMiddleOfScreen = false;
		TurnColliders(true);
		
	}
	
	private void Removewindow()
	{
		UnityEngine.Debug.Log("destroy Removewindow");
		
		// Destroying the window also triggers OnDestroy, which repeats these destroys behind null
		// checks.
		if(!dontRemove)
		{
			
			if(pCanvas != null)
				Destroy(pCanvas);
			
			if(fadePlane != null)
				Destroy(fadePlane);
		}
		
		if(myGameObject != null)
			Destroy(myGameObject);
		// GetTotalMemory(true) forces a garbage collection before reporting the managed heap size.
		UnityEngine.Debug.Log("System memory consumption: " + System.GC.GetTotalMemory(true));
	}
	
	protected void OnDestroy()
	{
		UnityEngine.Debug.Log("destroy OnDestroy");
		// The texture passed to SetPictureTexture is destroyed here unless dontRemove is set, and
		// UnloadUnusedAssets then frees assets that are no longer referenced.
		if(!dontRemove && myTexture != null)
		{
			Destroy(myTexture);
			Resources.UnloadUnusedAssets();
		}
		if(pCanvas != null)
			Destroy(pCanvas);
		
		if(fadePlane != null)
			Destroy(fadePlane);
		
		if(myGameObject != null)
			Destroy(myGameObject);
	}

	
}
