/*
 * Runs a product upgrade popup. Start adds box colliders to children named with "Button" or "Bg",
 * then zeroes the scale with colliders off. It also builds a dark full-screen fade plane and fills
 * in localized texts for the product. While goToMiddleOfScreen is set, each frame scales the
 * window up and fades the plane in. The IsInMiddleOfScreen callback clears the flag and enables
 * the colliders. Clicking Exit, outside the window or on nothing sets lerpRemove, which shrinks
 * and fades everything before EndUpgradeWindow destroys it.
 */
using UnityEngine;
public class UpgradeWindowClicker : MonoBehaviour
{
	private Transform myTransform;
	private GameObject myGameObject;
	private GameObject fadePlane;
	
	private Vector3 originalScale;
	private Vector3 originalPosition;

	public string product;
	
	private bool goToMiddleOfScreen;
	private bool lerpRemove;
	
	private Color fadeInColor;
		
	// Use this for initialization
	void Start ()
	{
		SetupScriptReferences();
	
		AddCollidersOnFamily();
	
		// Must follow AddCollidersOnFamily: TurnColliders reads each matching child's Collider,
		// which would not exist yet.
		SetOriginalPositionAndScale();

		goToMiddleOfScreen = true;
		
		CreateFadePlane();
		
		SetupLocale();
	}
	
	void SetupLocale()
	{
		TextMesh headerText = myTransform.FindChild("HeaderText").gameObject.GetComponent<TextMesh>();
		TextMesh mainText = myTransform.FindChild("MainText").gameObject.GetComponent<TextMesh>();

		// Checks run in order, so the first matching keyword wins; a product matching none leaves
		// header and main text unchanged.
		if (product.Contains("streetart"))
		{
			headerText.text = Localized.GetLocalized("GRAFFITI");
			mainText.text = Localized.GetLocalized("GRAFFITIINFO");
		}
		else if (product.Contains("pippi"))
		{
			headerText.text = Localized.GetLocalized("PIPPI");
			mainText.text = Localized.GetLocalized("PIPPIINFO");
		}
		else if (product.Contains("pettson"))
		{
			headerText.text = Localized.GetLocalized("PETTSON");
			mainText.text = Localized.GetLocalized("PETTSONINFO");
		}
		
		TextMesh buy = myTransform.FindChild("BuyButton").FindChild("Buy").gameObject.GetComponent<TextMesh>();
		buy.text = Localized.GetLocalized("BUY");

		TextMesh buyInfo = myTransform.FindChild("BuyButton").FindChild("HoldText").gameObject.GetComponent<TextMesh>();
		buyInfo.text = Localized.GetLocalized("HOLD_DOWN_BUTTON_TEXT");
	}
	
	void SetupScriptReferences()
	{
		myGameObject = gameObject;
		myTransform = transform;
	}
	
	void Update() 
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hitInfo;
			if (Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000))
			{	
				// Only colliders under this window count as inside; anything else, including the
				// fade plane, closes the window.
				if (hitInfo.collider.transform.IsChildOf(myTransform))
				{
					if (hitInfo.collider.gameObject.name.Contains("Exit"))
					{
						Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
						lerpRemove = true;
						TurnColliders(false);
					}
					
					else if (hitInfo.collider.gameObject.name.Contains("Buy"))
					{
						Camera.main.gameObject.GetComponent<SoundSystem>().PlayButtonPress();
					}
				}
				
				else
				{
					Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
					lerpRemove = true;
					TurnColliders(false);
				}
			}
			
			else
			{
				Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
				lerpRemove = true;
				TurnColliders(false);
			}
		}
		
		// The iTween calls are reissued every frame while a flag holds. Because the branches are
		// exclusive, a close requested during opening waits until IsInMiddleOfScreen clears
		// goToMiddleOfScreen.
		if (goToMiddleOfScreen)
		{
			iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x, "y", originalScale.y, "z", originalScale.z, "time", 0.35f, "easetype", iTween.EaseType.easeInOutExpo, "onComplete", "IsInMiddleOfScreen"));	
		
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g", fadeInColor.g, "b", fadeInColor.b,"a", 0.65f, "time", 0.35f, "easetype", iTween.EaseType.easeOutSine));
		}
		
		else if (lerpRemove)
		{
			iTween.ScaleTo(myGameObject, iTween.Hash ("x", Vector3.zero.x, "y", Vector3.zero.y, "z", Vector3.zero.z, "time", 0.35f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "EndUpgradeWindow"));
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g", fadeInColor.g, "b", fadeInColor.b,"a", 0.0f, "time", 0.35f, "easetype", iTween.EaseType.easeOutSine));
		}
	}
	
	void SetOriginalPositionAndScale()
	{
		originalScale = myTransform.localScale;
		// Zero scale hides the window until the opening tween grows it back to originalScale.
		myTransform.localScale = Vector3.zero;
		
		originalPosition = myTransform.position;
		
		TurnColliders(false);
	}
	
	void TurnColliders(bool boolean)
	{
		for (int i = 0; i < myTransform.GetChildCount(); i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			
			if (go.name.Contains("Button") || go.name.Contains("Bg"))
			{
				go.GetComponent<Collider>().enabled = boolean;
			}
		}
	}
	
	void AddCollidersOnFamily()
	{
		for (int i = 0; i < myTransform.GetChildCount(); i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			
			if (go.name.Contains("Button") || go.name.Contains("Bg"))
			{
				go.AddComponent<BoxCollider>(); 
			}
		}
	}
	
	void CreateFadePlane()
	{
		fadePlane = new GameObject("FadePlane");	
		fadePlane.AddComponent<MeshRenderer>();
		fadePlane.transform.position = Vector3.zero;
		
		MeshFilter filter = fadePlane.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		
		// Screen corners mapped to world space give the quad's vertices in the order bottom-left,
		// top-left, top-right, bottom-right, which triangles 0-1-2 and 0-2-3 cover.
		Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 		0, 		0));
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(0, 		Screen.height, 0));
		Vector3 pos3 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 0));
		Vector3 pos4 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		
		mesh.vertices = 	new[] {pos1, pos2, pos3, pos4};	
		mesh.triangles = 	new[] {0,1,2, 0,2,3};	
		mesh.uv = 			new[] {new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1,0)};
		filter.mesh = mesh;
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals( );		
		// x and y stay 0, so the vertices keep their screen-corner coordinates; z goes to the
		// window's z plus 50, then Translate adds 10 along the plane's own z.
		Vector3 position = new Vector3(0, 0, myTransform.position.z+50);
        fadePlane.transform.position = position;
        fadePlane.transform.Translate(0, 0, 10);
		
	
		fadePlane.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		// The plane starts fully transparent; the alpha values passed to FadeTo (0.65 in, 0 out)
		// set its real opacity.
		fadePlane.gameObject.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		fadeInColor = new Color(0, 0, 0, 1.0f);
		// This collider lets the Update raycast hit the plane, which counts as a click outside the
		// window.
		fadePlane.AddComponent<BoxCollider>();
		fadePlane.transform.localScale *= 1.1f;
	}
	
	void IsInMiddleOfScreen()
	{
		goToMiddleOfScreen = false;
		TurnColliders(true);
	}

	void EndUpgradeWindow()
	{
		Destroy(myGameObject);
	}

	protected void OnDestroy()
	{
		// The fade plane is created without a parent, so it must be destroyed separately.
		Destroy(fadePlane);
	}
}
