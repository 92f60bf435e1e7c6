/*
 * Runs the settings panel: four toggles whose state is saved in PlayerPrefs as "on" or "off",
 * mirrored into static Config flags, and shown with the on and off materials held by Main on the
 * main camera. Start adds colliders, applies the saved state, collapses the panel to zero scale,
 * builds a dim quad behind it, and fills in the localized labels. Each Update runs InputLogic and
 * then grow-then-shrink tweening. IsInMiddleOfScreen enables input, and the closing tween's
 * IslerpRemoved destroys the panel at once, after which OnDestroy removes the quad and clears
 * MainMenue.inOptions.
 */
using System;
using UnityEngine;



public class SettingsPage : MonoBehaviour
{
	private GameObject myGameObject;
	private Transform myTransform;
	
	private bool goToMiddleOfScreen;
	public bool lerpRemove;

	private Vector3 originalPosition;
	private Vector3 originalScale;
	/// <summary>
	/// Holds the collider of a "Bg" child, and InputLogic uses its enabled state as the gate for
	/// every click, so input follows TurnColliders.
	/// </summary>
	private new Collider collider;
	private GameObject fadePlane;
	private Color fadeInColor;
	public static string INFO_URL = "http://products.example/info/creativecorner";
	
	private void Start()
	{
		myGameObject = gameObject;
		myTransform = transform;
		AddCollidersOnFamily();
		SetToConfigState();
		// AddCollidersOnFamily must come first, because TurnColliders here fetches a Collider from
		// each matching child.
		SetOriginalPositionAndScale();
		goToMiddleOfScreen = true;
		// Recorded after the scale is collapsed, which does not move the position.
		originalPosition = myTransform.position;
		CreateFadePlane();
		SetupLocale();
	}
	
	private void SetupLocale()
	{
		//CHANGE TEXTS
		TextMesh text1 = myTransform.FindChild("Crosspro").gameObject.GetComponent<TextMesh>();
		TextMesh text2 = myTransform.FindChild("Commu").gameObject.GetComponent<TextMesh>();
		TextMesh text3 = myTransform.FindChild("Savepic").gameObject.GetComponent<TextMesh>();
		text1.text = Localized.GetLocalized("INFORMATION_ABOUT_OTHER_PRODUCTS");
		text2.text = Localized.GetLocalized("FACEBOOKSHARE");
		text3.text = Localized.GetLocalized("SAVE_PICTURES_TO_CAMERA_ROLL");
	}
	/// <summary>
	/// Matches children by name. A missing key falls back to "off" for community and "on" for the
	/// other three, so a fresh install shows community off; any stored value other than exactly
	/// "on" reads as off.
	/// </summary>
	private void SetToConfigState()
	{
		for(int i = 0; i< myTransform.GetChildCount();i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			if(go.name.Contains("Community"))
			{
				if(PlayerPrefs.GetString("community", "off").Equals("on"))
				{
					// The global flag is set as well, so code reading Config.COMMUNITY sees the
					// saved state once this panel has started.
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
					Config.COMMUNITY = true;
				}
				else
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
					Config.COMMUNITY = false;
				}
			}
			else if(go.name.Contains("Crosspromotion"))
			{
				if(PlayerPrefs.GetString("crosspromotion", "on").Equals("on"))
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
					Config.CROSSPROMOTION = true;
				}
				else
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
					Config.CROSSPROMOTION = false;
				}
			}
			else if(go.name.Contains("Inapppurchase"))
			{
				if(PlayerPrefs.GetString("inapppurchase", "on").Equals("on"))
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
					Config.INAPPPURCHASE = true;
				}
				else
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
					Config.INAPPPURCHASE = false;
				}
			}
			else if(go.name.Contains("Picturesaving"))
			{
				if(PlayerPrefs.GetString("picturesaving", "on").Equals("on"))
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
					Config.PICTURESAVING = true;
				}
				else
				{
					go.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
					Config.PICTURESAVING = false;
				}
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
				// Only a "Bg" child's collider is kept in the field, and if there are several,
				// later ones overwrite earlier ones.
				if(go.name.Contains("Bg"))
				{
					collider = go.AddComponent<BoxCollider>();
				}
				else
				{
					go.AddComponent<BoxCollider>();
				}
			}
		}

	}

	public void TurnColliders(bool enable)
	{
		// Uses the same name rule as AddCollidersOnFamily, and disabling the "Bg" collider also
		// stops InputLogic.
		for(int i = 0; i< myTransform.GetChildCount();i++)
		{
			GameObject go = myTransform.GetChild(i).gameObject;
			if(go.name.Contains("Button") || go.name.Contains("Bg"))
			{
				go.GetComponent<Collider>().enabled = enable;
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
		Vector3 bLCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 uLCorner = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		Vector3 uRCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		Vector3 bRCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		mesh.vertices = new Vector3[] { bLCorner, uLCorner, uRCorner, bRCorner};
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3};
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), 
			new Vector2(1, 1), new Vector2(1, 0)}; // uv coords
		filter.mesh = mesh;
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		// The quad starts at the panel's depth and Translate moves it 100 units toward negative z,
		// so a panel at z = 0 puts it at z = -100.
		Vector3 pos = new Vector3(0, 0, myTransform.position.z);
		fadePlane.transform.position = pos;
		fadePlane.transform.Translate(0f, 0f, -100);
		// Uses a transparent material starting at alpha 0, and Update fades its black toward .65
		// while opening and back to 0 while closing.
		fadePlane.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		fadePlane.gameObject.renderer.material.color = (new Color(0,0,0,0));
		fadeInColor = new Color(0,0,0,1);
		// Enlarges the quad by 10% on each axis, so a scale of 1 becomes 1.1. It has no collider,
		// so clicks outside the panel reach whatever lies beyond it.
		fadePlane.transform.localScale = fadePlane.transform.localScale * 1.1f;
	}

	private void SetOriginalPositionAndScale()
	{
		originalScale = myTransform.localScale;
		// Starts at zero scale with colliders off, and the opening tween grows it back to
		// originalScale.
		myTransform.localScale = Vector3.zero;
		TurnColliders(false);
	}


	private void InputLogic()
	{
		// Clicks are ignored while the panel is opening or closing, because the gating collider is
		// off then.
		if(collider.enabled)
		{
			if(Input.GetMouseButtonDown(0)) //mouse left pressed
			{
				RaycastHit hit;
				
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f))
				{
					// Only the panel's own children are handled by name, and hitting anything
					// else, or nothing, closes the panel.
					if(hit.collider.gameObject.transform.IsChildOf(myTransform))
					{	
						GameObject col = hit.collider.gameObject;

						if(col.name.Contains("Community"))
						{

							Camera.main.gameObject.GetComponent<SoundSystem>().PlaySlideShutterPress();
							// Each toggle flips its Config flag, swaps the material, and saves the
							// new "on" or "off" string at once with PlayerPrefs.Save. Switching
							// community off also logs out, and switching it on starts a login.
							if(Config.COMMUNITY)
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
								Config.COMMUNITY = false;
								FacebookController.Logout();
								PlayerPrefs.SetString("community", "off");
								PlayerPrefs.Save();
							}
							else
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
								Config.COMMUNITY = true;
								FacebookController.LoginToFacebook();
								PlayerPrefs.SetString("community", "on");
								PlayerPrefs.Save();
							}
						}
						else if(col.name.Contains("Crosspromotion"))
						{
							Camera.main.gameObject.GetComponent<SoundSystem>().PlaySlideShutterPress();
							if(Config.CROSSPROMOTION)
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
								Config.CROSSPROMOTION = false;
								PlayerPrefs.SetString("crosspromotion", "off");
								PlayerPrefs.Save();
							}
							else
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
								Config.CROSSPROMOTION = true;
								PlayerPrefs.SetString("crosspromotion", "on");
								PlayerPrefs.Save();
							}
							// The intro screen's "moreapps" object is shown and made clickable
							// only while cross promotion is on.
							GameObject moreapps = Camera.main.gameObject.GetComponent<MainMenue>().GetIntroScreen().transform.FindChild("moreapps").gameObject;
							
							if(Config.CROSSPROMOTION)
							{
								moreapps.renderer.enabled = true;
								moreapps.GetComponent<Collider>().enabled = true;
							}
							else
							{
								moreapps.renderer.enabled = false;
								moreapps.GetComponent<Collider>().enabled = false;
							}
						}
						else if(col.name.Contains("Inapppurchase"))
						{
							Camera.main.gameObject.GetComponent<SoundSystem>().PlaySlideShutterPress();
							if(Config.INAPPPURCHASE)
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
								Config.INAPPPURCHASE = false;
								PlayerPrefs.SetString("inapppurchase", "off");
								PlayerPrefs.Save();
							}
							else
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
								Config.INAPPPURCHASE = true;
								PlayerPrefs.SetString("inapppurchase", "on");
								PlayerPrefs.Save();
							}
						}
						else if(col.name.Contains("Picturesaving"))
						{
							Camera.main.gameObject.GetComponent<SoundSystem>().PlaySlideShutterPress();
							if(Config.PICTURESAVING)
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().off;
								Config.PICTURESAVING = false;
								PlayerPrefs.SetString("picturesaving", "off");
								PlayerPrefs.Save();
							}
							else
							{
								col.renderer.material = Camera.main.gameObject.GetComponent<Main>().on;
								Config.PICTURESAVING = true;
								PlayerPrefs.SetString("picturesaving", "on");
								PlayerPrefs.Save();
							}
						}
						else if(col.name.Contains("Exit"))
						{
							Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
							// Colliders go off before lerpRemove is set, so no further click is
							// handled during the shrink.
							TurnColliders(false);
							lerpRemove = true;
							
						}
						else if(col.name.Contains("Info"))
						{
							Camera.main.gameObject.GetComponent<SoundSystem>().PlayButtonPress();
							// Leaves the settings panel by loading another scene.
							Application.LoadLevel("DemoBaseComponents");
							Debug.Log("inf");
						}
					}
					else
					{
						Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
						TurnColliders(false);
						lerpRemove = true;
					}
				}
				else
				{
					Camera.main.gameObject.GetComponent<SoundSystem>().PlayExitWindowPress();
					TurnColliders(false);
					lerpRemove = true;
				}
			}
		}
	}	
	private void Update()
	{
		
		// Input runs first, but the gating collider stays off until opening ends, so lerpRemove
		// cannot be set while goToMiddleOfScreen still holds.
		InputLogic();
		
		
		if(goToMiddleOfScreen)
		{
			// Issued every frame until IsInMiddleOfScreen clears the flag, this grows the panel to
			// originalScale over .35s while the quad darkens to alpha .65.
			iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x, "y", originalScale.y, "z", originalScale.z, "time", .35f, "easetype", iTween.EaseType.easeInOutExpo, "onComplete", "IsInMiddleOfScreen"));
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g",fadeInColor.g,"b", fadeInColor.b,"a", .65f, "time", .35f, "easetype", iTween.EaseType.easeOutSine));
		}
		else if(lerpRemove)
		{
			// Shrinks to zero over .35s and fades the quad out, and IslerpRemoved runs on
			// completion.
			iTween.ScaleTo(myGameObject, iTween.Hash("x", Vector3.zero.x, "y", Vector3.zero.y, "z", Vector3.zero.z,"time", .35f, "easetype", iTween.EaseType.easeOutSine, "onComplete", "IslerpRemoved"));
			iTween.FadeTo(fadePlane, iTween.Hash("r", fadeInColor.r, "g",fadeInColor.g,"b", fadeInColor.b,"a", 0f, "time", .35f , "easetype", iTween.EaseType.easeOutSine));
		}
	}

	private void IsInMiddleOfScreen()
	{
		goToMiddleOfScreen = false;
		TurnColliders(true);
	}

	private void IslerpRemoved()
	{
		// DestroyImmediate runs OnDestroy right away rather than at the end of the frame.
		GameObject.DestroyImmediate(myGameObject);
	}
	protected void OnDestroy()
	{
		// The plane's own mesh and material go with it.
		if(fadePlane != null)
		{
			// Both were created in CreateFadePlane with new rather than loaded as assets.
			Destroy(fadePlane.GetComponent<MeshFilter>().sharedMesh);
			Destroy(fadePlane.renderer.sharedMaterial);
		}
		GameObject.DestroyImmediate(fadePlane);
		// Each link is checked, so the flag reset is skipped when there is no main camera or no
		// MainMenue on it.
		if(Camera.main!=null&&Camera.main.gameObject!=null&&Camera.main.gameObject.GetComponent<MainMenue>()!=null)
		{
			// Tells MainMenue that the options panel is closed.
			Camera.main.gameObject.GetComponent<MainMenue>().inOptions = false;
		}
	}
}
