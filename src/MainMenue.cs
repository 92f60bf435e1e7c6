/*
 * Builds the main menu from the intro screen prefab, turns left clicks into button presses and
 * routes each press to a canvas mode, an upgrade window or the settings page. Awake instantiates
 * the prefab and keeps the owned product buttons plus the standard, camera and options buttons. It
 * destroys the unowned product children. On a click, Update raycasts and ButtonLogic shrinks the
 * hit button. The ButtonClicker on that button scales it back and calls StartProduct, which clears
 * buttonIsClicked so the next press is accepted.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MainMenue : MonoBehaviour{
	
	public GameObject introScreenPrefab;
	
	private Main main;
	private StickerHandler sh;
	
	public GameObject standard;
	public GameObject pippi;
	public GameObject pettson;
	public GameObject mammamu;
	public GameObject streetart;
	public GameObject brushes;
	public GameObject kamera;
	public GameObject options;
	public GameObject title;
	public GameObject moreapps;
	
	/// <summary>
	/// Only objects in this list can be returned by CheckForButtonClicks.
	/// </summary>
	private ArrayList buttons;
	/// <summary>
	/// While this is true, ButtonLogic ignores every click; StartProduct sets it when the settings
	/// page opens, and nothing in this class clears it.
	/// </summary>
	public bool inOptions = false;
	
	/// <summary>
	/// This is set when a press starts and cleared at the end of StartProduct, so clicks during the
	/// shrink-and-restore tween are dropped.
	/// </summary>
	private bool buttonIsClicked = false;
	
	private Vector3 originalButtonScale;
	private GameObject currentButton;
	
	private string crossPromotionUrl = "http://xp.promo.example/?app=A0042_creativecorner_";
	
	private GameObject introScreen;
	
	public GameObject GetIntroScreen(){
		return introScreen;
	}
	
	/// <summary>
	/// SetupScriptReferences must run first, because CreateGuiFromPrefab needs the prefab taken
	/// from Main and the buttons list created there.
	/// </summary>
	void Awake(){
		SetupScriptReferences();
		CreateGuiFromPrefab();
		PresentOwnerShip();
	}
	
	private void SetupScriptReferences(){
		buttons = new ArrayList();
		main = gameObject.GetComponent<Main>();
		sh = gameObject.GetComponent<StickerHandler>();
		introScreenPrefab = main.introScreenPrefab;
		introScreenPrefab = main.introScreenPrefab;
	}
	
	private void PresentOwnerShip(){
		SetPacketToOwned(pippi, Config.OWNSPIPPI);
		SetPacketToOwned(pettson, Config.OWNSPETTSON);
		SetPacketToOwned(mammamu, Config.OWNSMAMMAMU);
		SetPacketToOwned(streetart, Config.OWNSSTREETART);
	}
	
	/// <summary>
	/// This runs every frame from Update. The null check skips buttons destroyed in
	/// CreateGuiFromPrefab, since Unity's equality treats a destroyed object as null.
	/// </summary>
	private void SetPacketToOwned(GameObject g, bool isOwned){
		if(g != null){
			if(isOwned){
				g.renderer.material.color = Color.green;
			}
			else{
				g.renderer.material.color = Color.gray;
			}
		}
	}
	
	/// <summary>
	/// Only an owned product gets a ButtonClicker and joins buttons; the owned flag is returned
	/// unchanged.
	/// </summary>
	private bool CreateDependingOnConfig(GameObject g, bool owned){
		bool isOwned = false;
		if(owned){
			isOwned = true;
			g.AddComponent<ButtonClicker>();
			buttons.Add(g);
		}
		return isOwned;
	}
	
	private void CreateGuiFromPrefab(){
		ArrayList trash = new ArrayList();
		introScreen = (GameObject)Instantiate(introScreenPrefab);
		// Each child gets a BoxCollider so the raycast can hit it, and children are matched by
		// exact name.
		for(int i=0;i<introScreen.transform.GetChildCount();i++){
			GameObject g = introScreen.transform.GetChild(i).gameObject;
			g.AddComponent<BoxCollider>();
			if(g.name.Equals("pippi")){
				pippi = g;
				if(!CreateDependingOnConfig(pippi, Config.OWNSPIPPI)){
					trash.Add(pippi);
				}
			}
			else if(g.name.Equals("mammamu")){
				mammamu = g;
				if(!CreateDependingOnConfig(g, Config.OWNSMAMMAMU)){
					trash.Add(mammamu);
				}
			}
			else if(g.name.Equals("pettson")){
				pettson = g;
				if(!CreateDependingOnConfig(pettson, Config.OWNSPETTSON)){
					trash.Add(pettson);
				}
			}
			else if(g.name.Equals("streetart")){
				streetart = g;
				if(!CreateDependingOnConfig(streetart, Config.OWNSSTREETART)){
					trash.Add(streetart);
				}
			}
			else if(g.name.Equals("camera")){
				kamera = g;
				g.AddComponent<ButtonClicker>();
			}
			else if(g.name.Equals("standard")){
				standard = g;
				g.AddComponent<ButtonClicker>();
			}
			else if(g.name.Equals("options")){
				options = g;
				g.AddComponent<ButtonClicker>();
			}
		}
		// Destroying unowned children after the loop keeps the child indices stable. Destroying
		// one inside the loop would shift the next child down and skip it.
		RemoveTrash(trash);
		// These three are added whatever the ownership flags say.
		buttons.Add(standard);
		buttons.Add(kamera);
		buttons.Add(options);
	}

	void RemoveTrash(ArrayList trash){
		for(int i=0; i<trash.Count;i++){
			GameObject go = (GameObject)trash[i];
			DestroyImmediate(go);
		}
	}
	
	private void CreateDummyGui(){
	}
	
	/// <summary>
	/// Every listed button ends up with exactly one fresh BoxCollider, with any existing collider
	/// replaced.
	/// </summary>
	private void AddColliders(){
		for(int i=0;i < buttons.Count;i++){
			GameObject g = (GameObject)buttons[i];
			if(g.GetComponent<Collider>() == null){
				g.AddComponent<BoxCollider>();
			}else{
				DestroyImmediate(g.GetComponent<Collider>());
				g.AddComponent<BoxCollider>();
			}
		}
	}
	
	/// <summary>
	/// Builds a square in mesh space centred on position. For example, size 2 at the origin gives
	/// corners from (-1,-1) to (1,1). The vertices run bottom-left, top-left, top-right,
	/// bottom-right, so both triangles wind clockwise when seen from negative z, and each UV maps
	/// its corner to the matching texture corner.
	/// </summary>
	private GameObject CreateQuadSurface(string name, Vector3 position, float size){
		GameObject g = new GameObject(name);
		MeshFilter mf = g.AddComponent<MeshFilter>();
		g.AddComponent<MeshRenderer>();
		
		Mesh m = new Mesh();
		m.vertices = new Vector3[] {
			new Vector3(position.x - (size*0.5f), position.y - (size*0.5f), position.z), 
			new Vector3(position.x - (size*0.5f), position.y + (size*0.5f), position.z),
			new Vector3(position.x + (size*0.5f), position.y + (size*0.5f), position.z), 
			new Vector3(position.x + (size*0.5f), position.y - (size*0.5f), position.z)
		};
		
		m.triangles = new int[] {
			0, 1, 2,
			0, 2, 3
		};
		
		m.uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0)
		};
		
		m.RecalculateBounds();
		m.RecalculateNormals();
		mf.mesh = m;
			
		return g;
	}
	
	/// <summary>
	/// This builds the same mesh as CreateQuadSurface, but with separate width and height.
	/// </summary>
	private GameObject CreateRectSurface(string name, Vector3 position, float sizeX, float sizeY){
		GameObject g = new GameObject(name);
		MeshFilter mf = g.AddComponent<MeshFilter>();
		g.AddComponent<MeshRenderer>();
		
		
		Mesh m = new Mesh();
		m.vertices = new Vector3[] {
			new Vector3(position.x - (sizeX*0.5f), position.y - (sizeY*0.5f), position.z), 
			new Vector3(position.x - (sizeX*0.5f), position.y + (sizeY*0.5f), position.z),
			new Vector3(position.x + (sizeX*0.5f), position.y + (sizeY*0.5f), position.z), 
			new Vector3(position.x + (sizeX*0.5f), position.y - (sizeY*0.5f), position.z)
		};
		
		m.triangles = new int[] {
			0, 1, 2,
			0, 2, 3
		};
		
		m.uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0)
		};
		
		m.RecalculateBounds();
		m.RecalculateNormals();
		mf.mesh = m;
			
		return g;
	}
	
	void Update () {
		// Ownership colours are refreshed every frame, so they follow changes to Config.
		PresentOwnerShip();
		if(Input.GetMouseButtonDown(0)){
			ButtonLogic(CheckForButtonClicks());
		}
	}
	
	//RayCast für den Button-Check
	private GameObject CheckForButtonClicks(){
		RaycastHit hit;
		// The ray starts at the mouse position and reaches at most 1000 units. A hit on anything
		// not in buttons gives null.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(
			new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.near)), out hit, 1000)) {
			for(int i=0;i < buttons.Count;i++){
				GameObject g = (GameObject)buttons[i];
				if(hit.collider.gameObject == g){
					return g;
				}
			}
		}
		return null;
	}
	
	//Wichtig für das User Interface
	private void ButtonLogic(GameObject g){
		// A null g, such as a click on empty space, does nothing.
		if(!inOptions){
			//Button wird gedrückt
			if(!buttonIsClicked && g != null){
				Camera.main.gameObject.GetComponent<SoundSystem>().PlayButtonPress();
				buttonIsClicked = true;
				originalButtonScale = g.transform.localScale;
				// The button shrinks to 80% over 0.15 seconds. iTween sends onComplete to g
				// itself, so the ButtonClicker on the button handles the restore.
				iTween.ScaleTo(g, iTween.Hash("x", originalButtonScale.x*0.8f, "y", originalButtonScale.y*0.8f, "z", originalButtonScale.z*0.8f, "time", 0.15f, "easetype", iTween.EaseType.linear, "onComplete", "ScaleToOriginal"));
			}
		}
	}
	
	/// <summary>
	/// Matching is by reference against the stored buttons. buttonIsClicked is reset on every path,
	/// including when g matches nothing.
	/// </summary>
	public void StartProduct(GameObject g){
		if(g == standard){
			main.StartCanvasChooserState("standard");
		}else if(g == pippi){
			if(Config.OWNSPIPPI){
				main.StartCanvasChooserState("se.zenvotia.CreativeCorner.pippiUpgrade");
			}else{
				PopupupgradeWindow("se.zenvotia.CreativeCorner.pippiUpgrade");
			}
		}else if(g == pettson){
			if(Config.OWNSPETTSON){
				main.StartCanvasChooserState("se.zenvotia.CreativeCorner.pettsonUpgrade");
			}else{
				PopupupgradeWindow("se.zenvotia.CreativeCorner.pettsonUpgrade");
			}
		}else if(g == mammamu){
			if(Config.OWNSMAMMAMU){
				main.StartCanvasChooserState("se.zenvotia.CreativeCorner.mammamuUpgrade");
			}else{
				PopupupgradeWindow("se.zenvotia.CreativeCorner.mammamuUpgrade");
			}
		}else if(g == streetart){
			if(Config.OWNSSTREETART){
				main.StartCanvasChooserState("se.zenvotia.CreativeCorner.streetartUpgrade");
				// Only the streetart branch also switches the music.
				Camera.main.gameObject.GetComponent<SoundSystem>().PlayMusic2();
			}else{
				PopupupgradeWindow("se.zenvotia.CreativeCorner.streetartUpgrade");
			}
		}else if(g == brushes){
			if(Config.OWNSBRUSHES){
				main.StartCanvasChooserState("se.zenvotia.CreativeCorner.brushesUpgrade");
			}else{
				PopupupgradeWindow("se.zenvotia.CreativeCorner.brushesUpgrade");
			}
		}else if((g == options)){
			// The settings page is instantiated from Main's prefab, and its behaviour is added at
			// runtime.
			GameObject so = (GameObject)Instantiate(SettingsPageDependingOnIphonGeneration());
			so.AddComponent<SettingsPage>();
			inOptions = true;
		}else if(g == kamera){
			main.StartCanvasChooserState("camera");
		}
		buttonIsClicked = false;
	}
	
	private GameObject SettingsPageDependingOnIphonGeneration(){
		GameObject settingsPage = null;
		settingsPage = main.settingsPagePrefab;
		return settingsPage;
	}

	private void PopupupgradeWindow(string productFullName){
		GameObject upgradeWindow = null;
		// The prefab is chosen by a substring of the product name. For example, a name containing
		// "pettson" loads the Pettson window.
		if(productFullName.Contains("pippi")){
			upgradeWindow = (GameObject)Resources.Load("UpgradeWindows/UpgradeWindowPippi");
		}else if(productFullName.Contains("pettson")){
			upgradeWindow = (GameObject)Resources.Load("UpgradeWindows/UpgradeWindowPettson");
		}else if(productFullName.Contains("mammamu")){
			upgradeWindow = (GameObject)Resources.Load("UpgradeWindows/UpgradeWindowMammamu");
		}else if(productFullName.Contains("streetart")){
			upgradeWindow = (GameObject)Resources.Load("UpgradeWindows/UpgradeWindowStreet");
		}
		
		GameObject popup = (GameObject)Instantiate(upgradeWindow);
		UpgradeWindowClicker upgradeWindowClicker = popup.AddComponent<UpgradeWindowClicker>();
		// The clicker needs the full product name to act on the chosen upgrade.
		upgradeWindowClicker.product = productFullName;
	}
	
	protected void OnDestroy(){
		
	}
}
