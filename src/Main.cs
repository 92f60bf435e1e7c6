/*
 * Runs the app as a state machine over four screens: menu, canvas choosing, painting and cutting.
 * Start reads the language and feature flags from PlayerPrefs, adds helper components, subscribes
 * MouseLogic to InputManager and opens the menu. Every state change goes through FlushAndSetState,
 * which destroys scene objects and per-state components and then records currentState; MouseLogic
 * uses that value to route clicks. Painting and cutting switch through iTween camera slides whose
 * completion callbacks start the next state, guarded by three transition flags. The camera button
 * saves a screenshot of the canvas and shows it in a picture window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ComplexA5.PolyBoolean;

/// <summary>
/// Handlers share state through fields: currentState picks the click handler, lastBrushTool and
/// lastNoneEraserBrush track the active tool, and the transition flags refuse clicks while the
/// camera slides.
/// </summary>
public class Main : MonoBehaviour
{
		
	string[] state = new string[]{MENUE,CUT,MENUE};
	/// <summary>
	/// Holds one of the four state names. In this class only FlushAndSetState assigns it, and
	/// MouseLogic compares it by value, so CHOOSECANVAS gets no click routing here.
	/// </summary>
	public string currentState = MENUE;
	/// <summary>
	/// State names are compared with Equals and !=, both value comparisons on strings, so any
	/// string with the same text selects the same state.
	/// </summary>
	public static string CUT = "CUT";
	public static string PAINT = "PAINT";
	public static string MENUE = "MENUE";
	public static string CHOOSECANVAS = "CHOOSECANVAS";
	DrawTools drawTools;
	/// <summary>
	/// Added when cutting starts and destroyed by every FlushAndSetState.
	/// </summary>
	CutMain cutter;
	/// <summary>
	/// Added by ReleaseTheMonster and destroyed at the start of each flush. Painting calls it
	/// without null checks, so painting clicks need ReleaseTheMonster to have run first.
	/// </summary>
	StickerHandler sh;
	MainMenue mainMenue;
	CanvasChooser canvasChooser;
	RendererManager rendererManager;
	public GameObject backButtonPrefab;
	public GameObject backButtonPrefabIphone;
	
	public GameObject settingsPagePrefab;
	public GameObject settingsPagePrefabIphone;
	
	public GameObject introScreenPrefab;
	public GameObject introScreenPrefabIphone;
	
	public GameObject upgradeWindowPrefab;
	public GameObject pictureWindow;
	public GameObject bgOverLayPrefab;
	/// <summary>
	/// Both show methods use this flag and HidePreloader clears it. The delayed show creates a
	/// preloader only if the flag is still true after its 0.25 second wait.
	/// </summary>
	bool showPreloader = false;
	public Material on;
	public Material off;
	GameObject backButton;
	CanvasManager canvasManager;
	System.Collections.ArrayList gui;
	GameObject myGameObject;
	Transform myTransform;
	GameObject canvas;
	bool cuttingBoard;
	public GameObject paintGuiPrefab;
	/// <summary>
	/// Created once by ReleaseTheMonster and kept across PAINT and CUT; FlushAndSetState destroys
	/// it when switching to any other state.
	/// </summary>
	GameObject paintGui;
	public GameObject paintGuiPrefabIphone;
	GameObject cutterGui;
	/// <summary>
	/// Target position for the camera slides. Its x is 275.98 for the cutter and 0 for the painter,
	/// while y and z keep the camera's start position.
	/// </summary>
	Vector3 cameraLerp;
	public AudioClip exitMenueSound;
	
	//Brushes
	public Texture2D toolBrush1;
	public Texture2D toolBrush2;
	public Texture2D toolPencil;
	public Texture2D toolMarker;
	public Texture2D toolEraser;
	
	public Texture2D toolDashed;
	public Texture2D toolSprayBrush;
	public Texture2D toolSprayBrush2;
	
	
	/// <summary>
	/// Objects that FlushAndSetState keeps, checked through IsProtectedGameObject.
	/// </summary>
	public GameObject[] doNeverDestroy;
	/// <summary>
	/// Canvas carried from painter to cutter and back. Its child bg supplies the eraser texture,
	/// the screenshot bounds and the side rectangles, and its child stencil is registered with the
	/// RendererManager.
	/// </summary>
	GameObject currentPickedCanvas;
	/// <summary>
	/// Set by StartCanvasChooserState and later tested with Contains, so any product name holding a
	/// tested substring gets that palette or the spray-brush variants.
	/// </summary>
	public string lastProductName;
	/// <summary>
	/// Texture of the tool chosen last. It is compared by reference against the tool fields to
	/// decide which tool button to reactivate after a swatch or mixer click.
	/// </summary>
	public Texture2D lastBrushTool;
	
	
	public ArrayList customStickers;
	bool dontLerpCamera = false;
	GameObject photoFlash;
	ToolClickerManager toolClickerManager;
	
	Color[] pippiColors;
	Color[] pettsonColors;
	Color[] streetartColors;
	
	GameObject preloader;
	public GameObject preloaderPrefab;
	GameObject cutPaperPositions;
	public SaveLoadImages imageController;
	
	string tempName;
	/// <summary>
	/// Last tool chosen other than the eraser, restored when a color is clicked while the eraser is
	/// active. It stays null until the first such tool click.
	/// </summary>
	Texture2D lastNoneEraserBrush;
	/// <summary>
	/// False until the first screenshot of the session. Together with lastInstanceId it decides
	/// whether a save takes a new file number or rewrites the current one.
	/// </summary>
	bool legacyLock;
	int lastInstanceId;
	/// <summary>
	/// True while a photo is pending, which blocks the cutter and camera buttons. It is cleared one
	/// frame into TakePhotoWithOrto and again 0.25 seconds after HidePreloader.
	/// </summary>
	public bool waitingForPhotoTaken;
	float oldCameraSize;
	Vector3 oldCameraPosition;
	Rect oldCameraRect;
	/// <summary>
	/// Window showing the last screenshot; the cutter button is ignored while this window still
	/// exists.
	/// </summary>
	GameObject currentCameraCanvasWindow;
	
	/// <summary>
	/// Stores the object that is destroyed when leaving the cutter for the painter.
	/// </summary>
	public void SetCutPaperPositionGameObject(GameObject g)
	{
		cutPaperPositions = g;
	}
	
	/// <summary>
	/// Fills the two nine-entry palettes, which SetColorDependingOnProduct hands out in the order
	/// the GUI's Color_ children appear. The index order differs from the variable numbers:
	/// pippiColors[2] is pippi6 and pippiColors[4] is pippi3.
	/// </summary>
	void SetupColors()
	{
		Color black = CreateColor(0, 0, 0);
		
		//RGB=1,119,169
		Color pippi1 = CreateColor(1, 119, 169);
		//255,231,17
		Color pippi2 = CreateColor(255, 231, 17);
		//7,125,64
		Color pippi6 = CreateColor(7, 125, 64);
		//231,64,32
		Color pippi7 = CreateColor(231, 64, 32);
		//207,223,255
		Color pippi3 = CreateColor(207, 223, 255);
		//254,193,113
		Color pippi4 = CreateColor(254, 193, 113);
		//101,62,31
		Color pippi5 = CreateColor(101, 62, 31);
		//255,255,255
		Color white = CreateColor(255, 255, 255);
		//36,32,33
		Color pippiBlack = CreateColor(36, 32, 33);
		
		//For pippi
		pippiColors = new Color[9];
		pippiColors[0] = pippi1;
		pippiColors[1] = pippi2;
		pippiColors[2] = pippi6;
		pippiColors[3] = pippi7;
		pippiColors[4] = pippi3;
		pippiColors[5] = pippi4;
		pippiColors[6] = pippi5;
		pippiColors[7] = white;
		pippiColors[8] = pippiBlack;		
		
		//For pettson
		Color pettson1 = CreateColor(250, 176, 0);
		Color pettson2 = CreateColor(146, 207, 40);
		Color pettson3 = CreateColor(150, 171, 237);
		Color pettson4 = CreateColor(42, 121, 4);
		Color pettson5 = CreateColor(248, 188, 161);
		Color pettson6 = CreateColor(141, 91, 0);
		Color pettson7 = CreateColor(205, 29, 29);
		// In pettsonColors, index 7 holds black and index 8 holds this light color, 238,243,239.
		Color pettsonBlack = CreateColor(238, 243, 239);
		pettsonColors = new Color[9];
		pettsonColors[0] = pettson1;
		pettsonColors[1] = pettson2;
		pettsonColors[2] = pettson3;
		pettsonColors[3] = pettson4;
		pettsonColors[4] = pettson5;
		pettsonColors[5] = pettson6;
		pettsonColors[6] = pettson7;
		pettsonColors[7] = black;
		pettsonColors[8] = pettsonBlack;
	}
	
	/// <summary>
	/// Converts 0–255 channels to Unity's 0–1 floats with alpha 1. For example, 231,64,32 becomes
	/// about 0.906, 0.251, 0.125.
	/// </summary>
	Color CreateColor(int r,int g,int b)
	{
		return new Color(r/255f,g/255f,b/255f);
	}
	
	/// <summary>
	/// Maps one uppercase hex digit to its value, so 'B' gives 11. Lowercase letters and any other
	/// character fall to the default and give 0, the same result as '0'.
	/// </summary>
	int HexToInt(char hexChar)
	{
		string hexString = string.Empty + hexChar;
		switch(hexString)
		{
		case "0": return 0;
		case "1": return 1;
		case "2": return 2;
		case "3": return 3;
		case "4": return 4;
		case "5": return 5;
		case "6": return 6;
		case "7": return 7;
		case "8": return 8;
		case "9": return 9;
		case "A": return 10;
		case "B": return 11;
		case "C": return 12;
		case "D": return 13;
		case "E": return 14;
		case "F": return 15;
		default: return 0;
		}
	}
	
	public void SetCanvas(GameObject canvas)
	{
		this.canvas = canvas;
	}
	public GameObject GetCurrentPickedCanvas()
	{
		return currentPickedCanvas;
	}
	// Use this for initialization
	void Start ()
	{
		// The order matters. Language is settled first, and SetupScriptInitialReferences must add
		// the SoundSystem, SaveLoadImages, RendererManager and palettes before StartApplication
		// flushes the scene and plays menu music.
		SetInitialLocalization();
		SetQualitySettings();
		SetupScriptInitialReferences();
		StartApplication();
		
		
	}
	
	/// <summary>
	/// A missing langSet key reads as the name of Language.none, which marks a language never
	/// chosen. In that case the system language name is matched by substring in a fixed order with
	/// English as fallback, and the result is saved so later launches take the else branch.
	/// </summary>
	void SetInitialLocalization()
	{
		string lang = PlayerPrefs.GetString("langSet",System.Enum.GetName(typeof(BaseComponentsSettings.Language), BaseComponentsSettings.Language.none));
		
		if (lang==System.Enum.GetName(typeof(BaseComponentsSettings.Language), BaseComponentsSettings.Language.none))
		{
			if (Application.systemLanguage.ToString().Contains("Korean"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.kr;
			}
			else if (Application.systemLanguage.ToString().Contains("Swedish"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.sv;
			}
			else if (Application.systemLanguage.ToString().Contains("German"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.de;
			}
			else if (Application.systemLanguage.ToString().Contains("Italian"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.it;
			}
			else if (Application.systemLanguage.ToString().Contains("French"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.fr;
			}
			else if (Application.systemLanguage.ToString().Contains("Spanish"))
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.es;
			}
			else
			{
				BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.en;
			}
			
			ChangeLanguageSetting(BaseComponentsSettings.languageUsed);
		}
		else
		{
			// Enum.Parse throws on a stored string that names no Language member.
			BaseComponentsSettings.languageUsed = (BaseComponentsSettings.Language)System.Enum.Parse(typeof(BaseComponentsSettings.Language), lang);
		}
	}
	
	/// <summary>
	/// Stores the enum member's name under langSet and applies it at once, so the next launch reads
	/// it back through Enum.Parse.
	/// </summary>
	public static void ChangeLanguageSetting(BaseComponentsSettings.Language language)
	{
		PlayerPrefs.SetString("langSet",System.Enum.GetName(typeof(BaseComponentsSettings.Language), language));
		BaseComponentsSettings.languageUsed = language;
	}
	
	public GameObject GetPaintGui()
	{
		return paintGui;
	}
	
	void SetQualitySettings()
	{
	}
	
	//Image helper methods
	public void ShowPreloader()
	{
		
		// Waits 0.25 seconds before showing the preloader, so a HidePreloader within that time
		// cancels it. Meanwhile it compacts render queues, strips multi-touch from stickers and
		// disables stroke rendering until HidePreloader turns it back on.
		showPreloader = true;
		StartCoroutine(doShowPreloader());
		RendererManager rm = gameObject.GetComponent<RendererManager>();
		
		if(rm!=null)
		{
			rm.CompresRenderQueue();
		}
		
		if (sh!=null)
		{
			sh.RemoveAllMultiTouchLogicFromStickers();
		}
		StrokeRendererMain s = gameObject.GetComponent<StrokeRendererMain>();
		if (s!=null)
		{
			s.enabled=false;
		}
	}
	
	/// <summary>
	/// Clearing showPreloader inside ShowPreloaderDirectly stops an earlier delayed show from
	/// creating a second preloader.
	/// </summary>
	public void ShowpreloaderImmediatly()
	{
		showPreloader = true;
		StartCoroutine(ShowPreloaderDirectly());
	}
	
	
	
	/// <summary>
	/// Re-enables stroke rendering and clears showPreloader so that a delayed show still waiting
	/// does nothing. The preloader is destroyed now and again 0.25 seconds later, when
	/// waitingForPhotoTaken is also cleared.
	/// </summary>
	public void HidePreloader()
	{
		StrokeRendererMain s = gameObject.GetComponent<StrokeRendererMain>();
		if (s!=null)
		{
			s.enabled=true;
		}
		
		showPreloader=false;
		
		DestroyImmediate(preloader);
		
		StartCoroutine(doHidePreloader());
		
	}
	
	IEnumerator doHidePreloader()
	{
		yield return new WaitForSeconds(.25f);
		DestroyImmediate(preloader);
		waitingForPhotoTaken=false;
	}
	
	
	IEnumerator doShowPreloader()
	{
		
		// A false flag after the wait means HidePreloader or the immediate show has already run.
		yield return new WaitForSeconds(.25f);
		if (showPreloader)
		{
			showPreloader = false;
			preloader = (GameObject)Instantiate(preloaderPrefab);
			
			GameObject background = preloader.transform.FindChild("BG").gameObject;
			
			// BG at 31400 and Flower at 31401 draw the flower over its background and after the
			// GUI queues near 10000 and 30007.
			background.renderer.material.renderQueue=31400;
			
			
			GameObject flower = preloader.transform.FindChild("Flower").gameObject;
			
			flower.renderer.material.renderQueue=31401;
			
			
			
			// Only x follows the camera; y keeps the prefab's value and z is fixed at 151.3528.
			Vector3 newPos = preloader.transform.position;
			newPos.x=Camera.main.transform.position.x;
			newPos.z=151.3528f;
			
			preloader.transform.position=newPos;
			
		}
		
	}
	
	IEnumerator ShowPreloaderDirectly()
	{
		
		showPreloader = false;
		preloader = (GameObject)Instantiate(preloaderPrefab);
		
		GameObject background = preloader.transform.FindChild("BG").gameObject;
		
		background.renderer.material.renderQueue=31400;
		
		
		GameObject flower = preloader.transform.FindChild("Flower").gameObject;
		
		flower.renderer.material.renderQueue=31401;
		
		
		preloader.name="PRELOADER";
		
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Caches this object and adds the always-present components. Later code reaches the
	/// StrokeRendererMain that ReleaseTheMonster adds to myGameObject through Camera.mainCamera, so
	/// Main must sit on the main camera's GameObject.
	/// </summary>
	void SetupScriptInitialReferences()
	{
		myGameObject = gameObject;
		myTransform  = transform;
		
		myGameObject.AddComponent<InputListener>();
		myGameObject.AddComponent<SoundSystem>();
		
		imageController = myGameObject.AddComponent<SaveLoadImages>();
		
		// MouseLogic stays subscribed until OnDestroy removes it.
		InputManager.Instance.ThrowMouseEvent += new InputManager.MouseEventHandler(MouseLogic);
		
		// The camera's starting position seeds cameraLerp; later slides reuse its y and z.
		cameraLerp = Camera.mainCamera.transform.position;
		
		
		// CanvasChooser is read rather than added, so it must already be on this object.
		canvasChooser = myGameObject.GetComponent<CanvasChooser>();
		LoadFromPlayerPrefs();
		rendererManager = myGameObject.AddComponent<RendererManager>();
		SetupColors();
		
	}
	
	/// <summary>
	/// Each flag is forced on or off only when its stored string contains on or off. A missing key
	/// reads as empty, matches neither, and leaves the Config default in place.
	/// </summary>
	void LoadFromPlayerPrefs()
	{
		string s = string.Empty;
		
		s = PlayerPrefs.GetString("crosspromotion");
		if (s.Contains("on"))
		{
			Config.CROSSPROMOTION=true;
		}
		else if (s.Contains("off"))
		{
			Config.CROSSPROMOTION=false;
		}
		
		s = PlayerPrefs.GetString("inapppurchase");
		if (s.Contains("on"))
		{
			Config.INAPPPURCHASE=true;
		}
		else if (s.Contains("off"))
		{
			Config.INAPPPURCHASE=false;
		}
		
		s = PlayerPrefs.GetString("community");
		if (s.Contains("on"))
		{
			Config.COMMUNITY=true;
		}
		else if (s.Contains("off"))
		{
			Config.COMMUNITY=false;
		}
		
		s = PlayerPrefs.GetString("picturesaving");
		if (s.Contains("on"))
		{
			Config.PICTURESAVING=true;
		}
		else if (s.Contains("off"))
		{
			Config.PICTURESAVING=false;
		}
		
		
	}
	
	void StartApplication()
	{
		
		FacebookController.Init();
		StartMenueState();
		
	}
	
	/// <summary>
	/// Flushes the scene with no canvas to keep, adds the menu component, then plays menu music
	/// through the SoundSystem added at startup.
	/// </summary>
	public void StartMenueState()
	{
		FlushAndSetState(MENUE,null);
	
		if (mainMenue==null)
		{
			mainMenue = myGameObject.AddComponent<MainMenue>();
		}
	
		myGameObject.GetComponent<SoundSystem>().PlayMenueMusic();
	}
	
	/// <summary>
	/// Records the product for later palette and tool choices, flushes to CHOOSECANVAS and builds
	/// the canvas list. The back button always ends up as a fresh instance, with any old one
	/// destroyed first.
	/// </summary>
	public void StartCanvasChooserState(string product)
	{
		lastProductName=product;
		FlushAndSetState(CHOOSECANVAS,null);
		CanvasChooser c = canvasChooser;
		c.mode = product;
		
		if (backButton==null)
		{
			backButton = (GameObject)Instantiate(SetBackButtonDependingOnIphoneGeneration());
		}
		else
		{
			Destroy(backButton);
			backButton = (GameObject)Instantiate(SetBackButtonDependingOnIphoneGeneration());
		}
		
		// The camera product skips resource loading and builds the surfaces directly; both paths
		// run as coroutines on this object.
		if (product.Equals("camera"))
		{
			StartCoroutine(c.CreateSurfaces());
		}
		else
		{
			StartCoroutine(c.LoadResourcesAndCreateSurfaces());
		}
		
	}
	
	GameObject SetBackButtonDependingOnIphoneGeneration()
	{
		return backButtonPrefab;
	}
	
	/// <summary>
	/// Enters painting with the given canvas. It bumps the save index, takes the eraser texture
	/// from the canvas, flushes to PAINT keeping that canvas, and builds the tools through
	/// ReleaseTheMonster. A null canvas skips the eraser texture, leaving toolEraser as it was.
	/// </summary>
	public void StartPainterState(GameObject pickedCanvas)
	{
		currentPickedCanvas=pickedCanvas;
		
		imageController.UpSaveIndex();
		
		if (currentPickedCanvas!=null)
		{
			
			//Needed for the eraser to have the same grain as the paper
			toolEraser= (Texture2D)currentPickedCanvas.transform.FindChild("bg").gameObject.renderer.material.mainTexture;
		}
		
		FlushAndSetState(PAINT,pickedCanvas);
		// DestroyImmediate removes the object set through SetCanvas right away instead of at frame
		// end.
		DestroyImmediate(canvas);
		
		if (backButton==null)
		{
			
			backButton = (GameObject)Instantiate(backButtonPrefab);
		}
		
		ReleaseTheMonster();
		
	}
	
	
	/// <summary>
	/// Drops the last five characters of dataPath, then everything from the last slash, and appends
	/// /Documents/. For example, /a/b/App/Data becomes /a/b/App, then /a/b, giving /a/b/Documents/.
	/// </summary>
	string GetDocumentPath()
	{
		string path = UnityEngine.Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		path = path.Substring(0, path.LastIndexOf("/"));
		return path + "/Documents/";
	}
	
	/// <summary>
	/// Runs when the slide to the cutter ends and flushes to CUT, keeping the picked canvas.
	/// paintGui survives because the state is CUT. It must already exist, since its buttons are
	/// read without checks.
	/// </summary>
	public void StartCutterState()
	{
		rendererManager.CompresRenderQueue();
		
		FlushAndSetState(CUT,currentPickedCanvas);
		if (backButton==null)
		{
			backButton = (GameObject)Instantiate(backButtonPrefab);
		}
		if (cutter==null)
		{
			
			cutter = myGameObject.AddComponent<CutMain>();
		}
		
		// Both buttons share one local position at z -814.6843. Showing only PainterButton turns
		// that slot into the way back to painting, the reverse of ReleaseTheMonster.
		GameObject paintButton = paintGui.transform.FindChild("PainterButton").gameObject;
		GameObject cutButton = paintGui.transform.FindChild("CutterButton").gameObject;
		
		Vector3 temp = cutButton.transform.localPosition;
		temp.z=-814.6843f;
		cutButton.transform.localPosition = temp;
		
		paintButton.transform.localPosition = cutButton.transform.localPosition;
		
		
		
		paintButton.active = true;
		cutButton.active = false;
	}
	
	GameObject SetPaintGuiDependingOnIphoneGeneration()
	{
		return paintGuiPrefab;
	}
	
	/// <summary>
	/// Sets up painting: a new StrokeRendererMain with the pencil, a new StickerHandler, and, when
	/// none exists yet, the paint GUI with its overlays, render queues and palette. The GUI
	/// persists across PAINT and CUT, so later calls skip that block.
	/// </summary>
	void ReleaseTheMonster()
	{
		
		StrokeRendererMain drawings = myGameObject.AddComponent<StrokeRendererMain>();
		
		drawings.currentBrush = toolPencil;
		// Dark grey of 40/255, about 0.157 per channel, fully opaque.
		drawings.currentColor=new Color(40/255f,40/255f,40/255f,255/255f);
		sh = myGameObject.AddComponent<StickerHandler>();
		
		
		if (paintGui==null)
		{
			paintGui = (GameObject)Instantiate(SetPaintGuiDependingOnIphoneGeneration());
			
			toolClickerManager = paintGui.AddComponent<ToolClickerManager>();
			
			
			paintGui.transform.position=new Vector3(paintGui.transform.position.x,paintGui.transform.position.y,800);
			paintGui.name="paintGui";
			
			
			// Makes three copies of the overlay prefab at queue 10000, below the GUI's queues from
			// 10004 up. The center copy keeps its first child at 11001; the side copies lose that
			// child and move to x -529.8781 and 264.229.
			GameObject overlay = (GameObject)Instantiate(Camera.main.GetComponent<Main>().bgOverLayPrefab);
			overlay.renderer.material.renderQueue=10000;
			overlay.transform.GetChild(0).gameObject.renderer.material.renderQueue=11001;
			
			GameObject leftOverlay = (GameObject)Instantiate(Camera.main.GetComponent<Main>().bgOverLayPrefab);
			leftOverlay.renderer.material.renderQueue=10000;
			Destroy(leftOverlay.transform.GetChild(0).gameObject);
			
			Vector3 leftPosition= leftOverlay.transform.position;
			leftPosition.x= -529.8781f;
			leftOverlay.transform.position=leftPosition;
			
			Vector3 vector;
			
			vector = overlay.transform.localScale;
			vector.y = 66.64f;
			overlay.transform.localScale=vector;
			
			
			GameObject rightOverlay = (GameObject)Instantiate(Camera.main.GetComponent<Main>().bgOverLayPrefab);
			rightOverlay.renderer.material.renderQueue=10000;
			Destroy(rightOverlay.transform.GetChild(0).gameObject);
			
			vector = rightOverlay.transform.position;
			vector.x= 264.229f;
			rightOverlay.transform.position=vector;
			
			
			
			
			
			vector = overlay.transform.localScale;
			vector.y = 66.64f;
			overlay.transform.localScale=vector;
			
			// Only the right copy also loses its ShadowOverlay child.
			Destroy(rightOverlay.transform.FindChild("ShadowOverlay").gameObject);
			
			
			// GUI queues are set first; the button queues below then override the values that
			// SetRenderQueueOnGui gave them.
			SetRenderQueueOnGui();
			SetColorDependingOnProduct(paintGui.transform);
		}
		
		
		GameObject paintButton = paintGui.transform.FindChild("PainterButton").gameObject;
		// 30007 draws both buttons after every other GUI renderer.
		paintButton.renderer.material.renderQueue=30007;
		
		GameObject cutButton = paintGui.transform.FindChild("CutterButton").gameObject;
		cutButton.renderer.material.renderQueue=30007;
		Vector3 temp = cutButton.transform.localPosition;
		temp.z=-814.6843f;
		cutButton.transform.localPosition = temp;
		
		paintButton.transform.localPosition = cutButton.transform.localPosition;
		
		
		
		// Painting shows CutterButton in the shared slot and hides PainterButton.
		paintButton.active = false;
		cutButton.active = true;
		
		// For streetart products, each tool that has children hides its own renderer and shows the
		// renderer of its first child.
		if (lastProductName.Contains("streetart"))
		{
			Transform t = paintGui.transform.FindChild("Tools");
			for (int i=0;i< t.GetChildCount();i++)
			{
				Transform current = t.GetChild(i);
				
				if (current.GetChildCount()!=0)
				{
					current.gameObject.renderer.enabled=false;
					current.GetChild(0).gameObject.renderer.enabled=true;
				}
				
			}
		}
		
		ActivateInitialPencilBrush();
	}
	
	void SetAllToolsToOriginalScale()
	{
		toolClickerManager.SetAllToolsToOriginalScale();
		
	}
	
	/// <summary>
	/// Clears tool highlights, discards any stroke in progress and nulls the brush. The swatch and
	/// mixer handlers read a null currentBrush as no tool active.
	/// </summary>
	void DeactivateAllBrushes()
	{
		
		toolClickerManager.DeactivateAllTools();
		myGameObject.GetComponent<StrokeRendererMain>().DestroyCurrentStroke();
		Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=null;
		
		
	}
	
	/// <summary>
	/// Selects the pencil both in the tool GUI and in the stroke renderer. Render queue slots
	/// follow the tool: pencil 2, marker 1, brushes and eraser 0.
	/// </summary>
	void ActivateInitialPencilBrush()
	{
		toolClickerManager.Clicked(toolClickerManager.ActivateTool("Pencil"));
		
		Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
		Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolPencil;
		lastBrushTool = toolPencil;
		
		
		myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=2;
		
		
		
	}
	
	/// <summary>
	/// Walks the GUI's direct children and gives each Color_ child the next palette entry in child
	/// order; i advances only on matches. The arrays hold nine entries, so at most nine Color_
	/// children can be colored. The pippiColors test runs first, and names matching neither keep
	/// the prefab colors.
	/// </summary>
	void SetColorDependingOnProduct(Transform p)
	{
		int i = 0;
		for (int index = 0;index<p.GetChildCount();index++)
		{
			GameObject t = p.GetChild(index).gameObject;
			
			if (t.name.Contains("Color_"))
			{
				if (lastProductName.Contains("pippi"))
				{
					t.renderer.material.color = pippiColors[i];
					i++;
				}
				else if(lastProductName.Contains("pettson"))
				{
					t.renderer.material.color = pettsonColors[i];
					i++;
				}
			}		
		}
	}
	
	/// <summary>
	/// Numbers every renderer under the GUI from 10004 upward in GetComponentsInChildren order, so
	/// later renderers draw over earlier ones; with 20 renderers, the last gets 10023. It then
	/// moves direct children whose names contain Color to local z -816.
	/// </summary>
	void SetRenderQueueOnGui()
	{
		Renderer[] r = paintGui.GetComponentsInChildren<Renderer>();
		int index = 3;
		
		foreach (Renderer current in r)
		{
			current.material.renderQueue=10000+(index+1);
			index++;
		}
		
		//Set the deafult position of the upper row from the start			
		for (int i=0;i<paintGui.transform.GetChildCount();i++)
		{
			if (paintGui.transform.GetChild(i).gameObject.name.Contains("Color"))
			{
				Vector3 tempColors = paintGui.transform.GetChild(i).gameObject.transform.localPosition;
				tempColors.z=-816f;
				paintGui.transform.GetChild(i).gameObject.transform.localPosition = tempColors;
			}
		}
	}
	
	/// <summary>
	/// DestroyImmediate removes the stroke renderer within the call. ReleaseTheMonster can then add
	/// a fresh one in the same frame without GetComponent returning the old one.
	/// </summary>
	void RemoveTheMonster()
	{
		
		if (myGameObject.GetComponent<StrokeRendererMain>()!=null)
		{
			DestroyImmediate(myGameObject.GetComponent<StrokeRendererMain>());
			
		}
	}
	
	/// <summary>
	/// The old CanvasManager is removed immediately, so only the new instance is present after the
	/// call.
	/// </summary>
	void RemoveAndSetNewCanvasManager()
	{
		if (canvasManager!=null)
		{
			DestroyImmediate(canvasManager);
		}
		
		canvasManager = myGameObject.AddComponent<CanvasManager>();
	}
	
	
	/// <summary>
	/// Tears down the current screen before a state switch. It removes stickers and the stroke
	/// renderer first, then scene objects and per-state components, then the paint GUI outside
	/// PAINT and CUT, then unused assets; currentState is set last.
	/// </summary>
	void FlushAndSetState(string state,GameObject pickedCanvas){
		if (sh!=null)
		{
			
			Destroy(sh);
		}
		
		RemoveTheMonster();
		
		GameObject[] gArray =(GameObject[]) GameObject.FindObjectsOfType(typeof(GameObject));
		ArrayList toDestroy = new ArrayList();
		for(int i=0;i<gArray.Length;i++)
		{
			
			
			// Objects are kept if they are the main camera, which holds Main and its components,
			// or anything under paintGui. Transform.IsChildOf is true for the transform itself, so
			// paintGui also stays.
			if (!gArray[i].Equals(Camera.mainCamera.gameObject))
			{
				GameObject paintGui = GameObject.Find("paintGui");
				if (paintGui!=null)
				{
					if (!gArray[i].transform.IsChildOf(paintGui.transform))
					{
						toDestroy.Add(gArray[i]);
					}
					
				}
				else
				{
					toDestroy.Add(gArray[i]);
				}
				
			}
		}
		
		for(int i=0;i<toDestroy.Count;i++)
		{
			GameObject g = (GameObject)toDestroy[i];
			if (!IsProtectedGameObject(g) && !(bool)g == (bool)pickedCanvas)
			{
				Destroy(g);
			}
		}
		
		if (imageController!=null)
		{
			imageController.Destroy();
		}
		
		if (cutter!=null)
		{
			Destroy( cutter);
		}
		
		if (mainMenue!=null)
		{
			Destroy( mainMenue);
		}
		
		
		// Outside painting and cutting the GUI is destroyed, so a later ReleaseTheMonster builds a
		// new one.
		if (state!=PAINT && state != CUT)
		{
			GameObject paintGui = GameObject.Find("paintGui");
			if (paintGui!=null)
			{
				Destroy( paintGui);
			}
		}
		
		
		
		Resources.UnloadUnusedAssets();
		currentState = state;
		
	}
	
	/// <summary>
	/// Matches a g listed in doNeverDestroy or, while that array has entries, a g whose name
	/// contains prime or EtceteraManager.
	/// </summary>
	bool IsProtectedGameObject(GameObject g){
		for (int i=0;i<doNeverDestroy.Length;i++)
		{
			if (doNeverDestroy[i].Equals(g) || g.name.Contains("prime") || g.name.Contains("EtceteraManager"))
			{
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Handles every InputManager mouse event by routing on currentState. CHOOSECANVAS has no
	/// branch, so its clicks are left to other components.
	/// </summary>
	void MouseLogic(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType,RaycastHit hit)
	{
		if (currentState.Equals(CUT))
		{
			Cutting(triggeringObject,eventType,buttonType,hit);
		}
		else if (currentState.Equals(PAINT))
		{
			Painting(triggeringObject,eventType,buttonType,hit);
		}
		else if (currentState.Equals(MENUE))
		{
			Menue(triggeringObject,eventType,buttonType,hit);
		}
	}
	
	public void SetGui(System.Collections.ArrayList gui)
	{
		this.gui = gui;
	}
	
	void Menue(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType,RaycastHit hit)
	{
		
		if (triggeringObject!=null)
		{
			if (eventType==MouseEventType.IsClicked)
			{
			}
		}
		
	}
	
	/// <summary>
	/// Handles painting clicks by the clicked object's name, tested in a fixed order: CutterButton
	/// exactly, then names containing Color_, Tool, Sticker, aaa, CameraButton and MixerColor. An
	/// object matching two patterns takes the earlier branch.
	/// </summary>
	void Painting(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType,RaycastHit hit)
	{
		
		if (triggeringObject!=null)
		{
			if (eventType==MouseEventType.IsClicked)
			{
				// The cutter button is ignored while returning from the cutter, while a photo is
				// pending, and while the last photo window exists.
				if (triggeringObject.name.Equals("CutterButton") && !isInTransitionFromCutterState)
				{
					if (!waitingForPhotoTaken)
					{
						if ( currentCameraCanvasWindow==null)
						{
							SoundSystem s = Camera.main.gameObject.GetComponent<SoundSystem>();
							s.PlayButtonPress();
							
							if(lastProductName.Contains("streetart")){
								
								s.PlayMusic2();
							}
							
							
							// Stickers and the brush are cleared before the slide, so nothing from
							// painting stays active when the cutter starts.
							sh.RemoveAllMultiTouchLogicFromStickers();
							sh.RemoveAllStickers();
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=null;
							
							GoToCutterAndStartState();
						}
						
					}
					
					
					
				}
				
				else if (triggeringObject.name.Contains("Color_"))
				{
					toolClickerManager.Clicked(triggeringObject);
					triggeringObject.GetComponent<ToolClicker>().Click();
					
					StrokeRendererMain drawings =  Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>();
					
					sh.RemoveAllMultiTouchLogicFromStickers();
					
					//If the user clicks on a color while the eraser is active, disable all brushes and start a new one with the last brush
					if (lastBrushTool==toolEraser)
					{
						
						DeactivateAllBrushes();
						
						// Spray textures map back to the base tool they stand in for, because tool
						// buttons are keyed by base tool. The streetart branches below swap the
						// spray texture back in.
						if (lastNoneEraserBrush==toolSprayBrush)
						{
							lastNoneEraserBrush = toolMarker;
						}
						if (lastNoneEraserBrush==toolSprayBrush2)
						{
							lastNoneEraserBrush = toolBrush2;
						}
						
						if (lastNoneEraserBrush==null)
						{
							lastNoneEraserBrush=toolPencil;
						}
						lastBrushTool = lastNoneEraserBrush;
						
						
						// After DeactivateAllBrushes the brush is null. The marker and Brush2
						// branches set it again, while pencil and Brush1 leave it null and are
						// finished by the chain below.
						if (lastBrushTool==toolPencil)
						{
						}
						else if (lastBrushTool==toolMarker)
						{
							toolClickerManager.ActivateTool("ToolMarker");
							
							if (lastProductName.Contains("streetart"))
							{
								Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush;
								lastBrushTool = toolSprayBrush;
							}
							else
							{
								Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolMarker;
							}
							
						}
						else if (lastBrushTool==toolBrush1){
							
							toolClickerManager.ActivateTool("Brush1");
							
						}
						else if (lastBrushTool==toolBrush2){
							
							toolClickerManager.ActivateTool("Brush2");
							if (lastProductName.Contains("streetart"))
							{
								Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush2;
								lastBrushTool = toolSprayBrush2;
							}
							else
							{
								Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush2;
							}
							
						}
						
					}
					
					// A non-null brush only needs the remembered texture; a null one means no tool
					// is active, so the matching tool is reactivated. Example: eraser active with
					// Brush1 last used. Brush1's button is activated above but the brush is still
					// null, so the Brush1 branch sets toolBrush1 with queue 0.
					if (drawings.currentBrush!=null)
					{
						
						drawings.currentBrush=lastBrushTool;
						drawings.eraserType=false;
					}
					else if (lastBrushTool==toolPencil)
					{
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
						
						
					}
					else if (lastBrushTool==toolMarker)
					{
						toolClickerManager.ActivateTool("ToolMarker");
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						if (lastProductName.Contains("streetart"))
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush;
						}
						else
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolMarker;
						}
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=1;
						
						
					}
					else if (lastBrushTool==toolBrush1){
						toolClickerManager.ActivateTool("Brush1");
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush1;
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
						
					}
					else if (lastBrushTool==toolBrush2){
						toolClickerManager.ActivateTool("Brush2");
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						if (lastProductName.Contains("streetart"))
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush2;
						}
						else
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush2;
						}
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
						
					}
					
					
					else if (lastBrushTool==null)
					{
						
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
					}
					else
					{
						
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
						
						
					}
					
					// MixerColor is a sibling of the swatch. It blends in the clicked color, while
					// the stroke color becomes exactly the swatch color.
					GameObject mixer = triggeringObject.transform.parent.FindChild("MixerColor").gameObject;
					mixer.GetComponent<ColorBlender>().MixColor(triggeringObject.renderer.material.color);
					
					drawings.currentColor = triggeringObject.renderer.material.color;
					
				}
				else if (triggeringObject.name.Contains("Tool"))
				{
					// Each tool branch sets eraser mode, brush texture, render queue slot and
					// lastBrushTool. Brush2 is tested before Brush1 and ToolMarker before Eraser.
					toolClickerManager.Clicked(triggeringObject);
					triggeringObject.GetComponent<ToolClicker>().Click();
					
					rendererManager.CompresRenderQueue();
					
					sh.RemoveAllMultiTouchLogicFromStickers();
					
					if(triggeringObject.name.Contains("Pencil")){
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolPencil;
						lastBrushTool = toolPencil;
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=2;
						
						sh.RemoveAllMultiTouchLogicFromStickers();
						
					}
					else if(triggeringObject.name.Contains("Brush2")){
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						// For streetart products, Brush2 and the marker draw with spray textures,
						// and lastBrushTool records the spray texture.
						if (lastProductName.Contains("streetart"))
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush2;
							lastBrushTool = toolSprayBrush2;
						}
						else
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush2;
							lastBrushTool = toolBrush2;
						}
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
						
						sh.RemoveAllMultiTouchLogicFromStickers();
						
					}
					else if(triggeringObject.name.Contains("ToolMarker")){
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						if (lastProductName.Contains("streetart"))
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolSprayBrush;
							lastBrushTool = toolSprayBrush;
						}
						else
						{
							Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolMarker;
							lastBrushTool = toolMarker;
						}
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=1;
						sh.RemoveAllMultiTouchLogicFromStickers();
						
					}
					else if(triggeringObject.name.Contains("Eraser")){
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=true;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolEraser;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().IncreseLayerEvolution();
						
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
						
						lastBrushTool = toolEraser;
						
						sh.RemoveAllMultiTouchLogicFromStickers();
						
					}
					else if(triggeringObject.name.Contains("Brush1")){
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush1;
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
						lastBrushTool = toolBrush1;
					}
					
					// Every tool click other than the eraser copies lastBrushTool here, including
					// a name that matched no branch above.
					if(!triggeringObject.name.Contains("Eraser"))
					{
						lastNoneEraserBrush = lastBrushTool;
					}
				}
				else if (triggeringObject.name.Contains("Sticker"))
				{
					
					Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=null;
					
					DeactivateAllBrushes();
				}
				else if (triggeringObject.name.Contains("aaa"))
				{
					
					// Names containing aaa include the side rectangles from MakeBigRect, so
					// clicking one also drops the brush.
					Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=null;
					
					DeactivateAllBrushes();
				}
				else if (triggeringObject.name.Contains("CameraButton"))
				{
					// Photos are refused during any of the three camera slides and while one is
					// still pending.
					if (!isInTransitionToCutter && !isInTransitionFromCutterState && !isInTransitionBetweeneStates)
					{
						if (!waitingForPhotoTaken)
						{
							SetAllToolsToOriginalScale();
							DeactivateAllBrushes();
							
							SoundSystem s = Camera.main.gameObject.GetComponent<SoundSystem>();
							s.PlayCameraSound();
							
							triggeringObject.GetComponent<CameraButtonClicker>().amountOfClicks++;
							
							StartCoroutine(TakePhotoWithOrto());
						}
					}
				}
				else if (triggeringObject.name.Contains("MixerColor"))
				{
					
					
					// While the eraser is active, a mixer click changes nothing: neither brush nor
					// color.
					if (lastBrushTool == toolEraser)
					{
						return;
					}
					
					StrokeRendererMain drawings =  Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>();
					
					// Uses the same brush restore as the swatches, except that marker and Brush2
					// get their base textures here for every product.
					if (drawings.currentBrush!=null)
					{
						drawings.currentBrush=lastBrushTool;
						drawings.eraserType=false;
					}
					else if (lastBrushTool==toolPencil)
					{
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
						
						
					}
					else if (lastBrushTool==toolMarker)
					{
						toolClickerManager.ActivateTool("ToolMarker");
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolMarker;
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=1;
					}
					else if (lastBrushTool==toolBrush1){
						toolClickerManager.ActivateTool("Brush1");
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush1;
						
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
					}
					else if (lastBrushTool==toolBrush2){
						
						toolClickerManager.ActivateTool("Brush2");
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().eraserType=false;
						
						Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=toolBrush2;
						
						myGameObject.GetComponent<StrokeRendererMain>().currentRenderQueue=0;
					}
					else if (lastBrushTool==null)
					{
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
					}
					else
					{
						ActivateInitialPencilBrush();
						drawings.currentBrush=toolPencil;
						lastBrushTool=drawings.currentBrush;
						drawings.eraserType=false;
						drawings.currentRenderQueue=2;
						
					}
					
					triggeringObject.GetComponent<ColorBlender>().Click();
					
					sh.RemoveAllMultiTouchLogicFromStickers();
					
					triggeringObject.GetComponent<ColorBlender>().Click();
					
					// The stroke color becomes the mixer's current material color.
					drawings.currentColor = triggeringObject.renderer.material.color;
					
					
					
				}
			}
		}
	}
	
	/// <summary>
	/// Captures the canvas as shown on screen. It waits for frame end, centers the camera on the
	/// canvas bg, projects the bg bounds to screen pixels and saves that region through
	/// BeltalixSnappShot; the returned texture goes to textureLoaded. It ends with an Android
	/// broadcast.
	/// </summary>
	IEnumerator SaveEncodedPngToDisc()
	{
		
		
		
		Vector3 olCameraPosition = Camera.main.transform.position;
		
		GameObject bg = currentPickedCanvas.transform.FindChild("bg").gameObject;
		
		
		// Recomputing the mesh bounds first makes the renderer bounds used below match the current
		// mesh.
		bg.GetComponent<MeshFilter>().mesh.RecalculateBounds();
		
		Bounds worldBounds = bg.renderer.bounds;
		
		yield return new WaitForEndOfFrame();
		
		Camera.mainCamera.transform.position = new Vector3(bg.transform.position.x,bg.transform.position.y,olCameraPosition.z);
		
		
		// Screen corners of the bg bounds; the capture region starts one pixel inside the minimum
		// corner.
		float pMinX = Camera.main.WorldToScreenPoint(new Vector2(worldBounds.min.x,worldBounds.min.y)).x;
		float pMinY = Camera.main.WorldToScreenPoint(new Vector2(worldBounds.min.x,worldBounds.min.y)).y;
		
		float pMaxX = Camera.main.WorldToScreenPoint(new Vector2(worldBounds.max.x,worldBounds.max.y)).x;
		float pMaxY = Camera.main.WorldToScreenPoint(new Vector2(worldBounds.max.x,worldBounds.max.y)).y;
		
		
		// File numbers cycle through LegacyOfSavedImages: above 10 it resets to 0, otherwise it
		// goes up by one, so names run pic0 to pic11. These twelve slots match the cap of 12 on
		// NrofSavedImages. On the very first run AbsoloutlyFirstTime is set instead and the number
		// stays 0, giving pic0.
		if (!legacyLock)
		{
			lastInstanceId = bg.GetInstanceID();
			legacyLock = true;
			
			if (PlayerPrefs.GetInt("LegacyOfSavedImages")>10)
			{
				PlayerPrefs.SetInt("LegacyOfSavedImages",0);
			}
			else if(PlayerPrefs.GetInt("AbsoloutlyFirstTime")==0)
			{
				PlayerPrefs.SetInt("AbsoloutlyFirstTime",7);
			}
			else
			{
				PlayerPrefs.SetInt("LegacyOfSavedImages",PlayerPrefs.GetInt("LegacyOfSavedImages")+1);
			}
			
			
			
			textureLoaded(  BeltalixSnappShot.SaveTexture2DToDisc(BeltalixSnappShot.ScreenToTexture2D(Camera.main, pMinX+1, pMinY+1, pMaxX, pMaxY),"pic"+PlayerPrefs.GetInt("LegacyOfSavedImages")));
			if (	PlayerPrefs.GetInt("NrofSavedImages")<12)
			{
				PlayerPrefs.SetInt("NrofSavedImages",PlayerPrefs.GetInt("NrofSavedImages")+1);
			}
			
			
		}
		else if (lastInstanceId != bg.GetInstanceID())
		{
			// A canvas bg other than the one saved last moves to the next file number.
			lastInstanceId = bg.GetInstanceID();
			
			if (PlayerPrefs.GetInt("LegacyOfSavedImages")>10)
			{
				PlayerPrefs.SetInt("LegacyOfSavedImages",0);
			}
			else
			{
				PlayerPrefs.SetInt("LegacyOfSavedImages",PlayerPrefs.GetInt("LegacyOfSavedImages")+1);
			}
			
			textureLoaded(  BeltalixSnappShot.SaveTexture2DToDisc(BeltalixSnappShot.ScreenToTexture2D(Camera.main, pMinX+1, pMinY+1, pMaxX, pMaxY),"pic"+PlayerPrefs.GetInt("LegacyOfSavedImages")));
			if (	PlayerPrefs.GetInt("NrofSavedImages")<12)
			{
				PlayerPrefs.SetInt("NrofSavedImages",PlayerPrefs.GetInt("NrofSavedImages")+1);
			}
			
		}
		else
		{
			// The same canvas as the last save keeps the current number, so it is saved again
			// under the same name.
			textureLoaded(  BeltalixSnappShot.SaveTexture2DToDisc(BeltalixSnappShot.ScreenToTexture2D(Camera.main, pMinX+1, pMinY+1, pMaxX, pMaxY),"pic"+PlayerPrefs.GetInt("LegacyOfSavedImages")));
			
		}
		
		
		
		
		// Sends an Android broadcast with the MEDIA_MOUNTED action and a file URI for
		// CreativeCorner, four directory levels above persistentDataPath.
		AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass classUri = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", new object[2] {
			"android.intent.action.MEDIA_MOUNTED",
			classUri.CallStatic <AndroidJavaObject>("parse", "file:///" + Application.persistentDataPath + "/../../../../CreativeCorner/")
		});
		
		
		
		
		objActivity.Call("sendBroadcast", objIntent);
		
	}
	
	/// <summary>
	/// Marks a photo as pending, stops stroke input and starts the capture. One frame later it puts
	/// the camera back where it was, undoing the recentering done at frame end in
	/// SaveEncodedPngToDisc. Stroke rendering returns through HidePreloader, which textureLoaded
	/// calls.
	/// </summary>
	IEnumerator TakePhotoWithOrto()
	{
		
		oldCameraPosition = Camera.main.transform.position;
		
		waitingForPhotoTaken=true;
		
		StrokeRendererMain srm = gameObject.GetComponent<StrokeRendererMain>();
		srm.enabled=false;
		
		StartCoroutine(SaveEncodedPngToDisc());
		
		yield return null;
		
		Camera.main.transform.position = oldCameraPosition;
		
		waitingForPhotoTaken=false;
		
	}
	
	
	/// <summary>
	/// Builds a screen-tall black quad 300 world units wide against the left or right edge of the
	/// canvas bg, at queue 32300 above the preloader. The vertices start at the screen corners, and
	/// then their x values are replaced by the bg bounds. Its name contains aaa, which Painting
	/// treats as a brush-clearing click.
	/// </summary>
	GameObject MakeBigRect(bool left)
	{
		Camera ortoCamera = Camera.main;
		
		// Depth passed to ScreenToWorldPoint; for a camera at z -100 with far 1000, dist is 400.
		float dist = ortoCamera.transform.position.z+ortoCamera.far * 0.5f;
		
		
		GameObject newRect = new GameObject("aaaaaaaaa");
		newRect.AddComponent<MeshRenderer>();
		MeshFilter filter = newRect.AddComponent<MeshFilter>();
		Mesh m = new Mesh();
		Vector3 bottomL = ortoCamera.ScreenToWorldPoint(new Vector3(0, 0, dist));
		Vector3 topL = ortoCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, dist));
		Vector3 topR = ortoCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, dist));
		Vector3 bottomR = ortoCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, dist));
		
		
		Renderer r = currentPickedCanvas.transform.FindChild("bg").gameObject.renderer;
		
		
		if (left)
		{
			bottomL.x = r.bounds.min.x - 300;
			topL.x = r.bounds.min.x - 300;
			topR.x = r.bounds.min.x;
			bottomR.x = r.bounds.min.x;
		}
		else
		{
			bottomL.x = r.bounds.max.x;
			topL.x = r.bounds.max.x;
			topR.x = r.bounds.max.x + 300;
			bottomR.x = r.bounds.max.x + 300;
		}
		m.vertices = new Vector3[] {bottomL, topL, topR, bottomR};
		
		// Two triangles, 0-1-2 and 0-2-3, cover the quad in the vertex order bottom-left,
		// top-left, top-right, bottom-right.
		m.triangles = new int[] {0, 1, 2,0, 2, 3};
		m.uv = new Vector2[] {
            new Vector2 (0, 0), new Vector2 (0, 1),new Vector2 (1, 1), new Vector2 (1, 0)};
		filter.mesh = m;
		
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		
		newRect.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		
		Texture2D t = new Texture2D(2, 2);
		t.SetPixels(new Color[] { Color.black, Color.black, Color.black, Color.black });
		t.Apply();
		
		newRect.renderer.material.mainTexture = t;
		
		newRect.renderer.material.renderQueue=32300;
		
		return newRect;
	}
	
	/// <summary>
	/// Logs only while picture saving is on; SavePhotoAndLoadTexture only waits 0.3 seconds.
	/// </summary>
	public void photoTaken(string filename) {
		if(Config.PICTURESAVING){
		Debug.Log("photoTaken();");
		Debug.Log("MEMORY Report: saveImageToPhotoAlbum done: " + System.GC.GetTotalMemory(true));
		}
		StartCoroutine(SavePhotoAndLoadTexture(filename));
	}
	IEnumerator SavePhotoAndLoadTexture(string filename) {
		
		yield return new WaitForSeconds(0.3f);
		
	}
	
	
	
	/// <summary>
	/// A failed capture hides the preloader, which also re-enables stroke rendering.
	/// </summary>
	public void photoFailed(string filename) {
		Debug.Log("Screen capture failed file : " + filename);
		HidePreloader();
		
	}
	
	/// <summary>
	/// Shows a saved screenshot in a new picture window; with community off, its logo and corner
	/// renderers are hidden. HidePreloader then re-enables stroke rendering and clears
	/// waitingForPhotoTaken after 0.25 seconds. The stored window blocks the cutter button while it
	/// exists.
	/// </summary>
	public void textureLoaded(Texture2D texture) {
		
		GameObject window = (GameObject)Instantiate(Camera.main.gameObject.GetComponent<Main>().pictureWindow);
		
		
		if (!Config.COMMUNITY)
		{
			window.transform.FindChild("PictureFrameFBlogo").gameObject.renderer.enabled=false;
			window.transform.FindChild("PictureFrameCornerBG").gameObject.renderer.enabled=false;
		}
		
		CameraCanvasWindow c = window.AddComponent<CameraCanvasWindow>();
		c.dontRemove=false;
        c.SetPictureTexture(texture);
		c.SendToFront();
		
		HidePreloader();
		
		currentCameraCanvasWindow = c.gameObject;
	}
	void textureLoaded2(WWW www) {
		
		HidePreloader();
	}
	
	
	
	
	public  void textureLoadFailed(string error) {
		
		HidePreloader();
	}
	
	
	/// <summary>
	/// Builds a white full-screen quad with a BoxCollider at half the far-plane depth of the camera
	/// from OrtoCam, and keeps it in photoFlash. The vertices come from the screen corners, as in
	/// MakeBigRect but without the x clamp.
	/// </summary>
	void CreateFadePlane()
	{
		Camera ortoCamera = myGameObject.GetComponent<InputListener>().OrtoCam();
		
		float dist = ortoCamera.transform.position.z+ortoCamera.far * 0.5f;
		
		
		
		photoFlash = new GameObject("FadePlane");
		photoFlash.AddComponent<MeshRenderer>();
		MeshFilter filter = photoFlash.AddComponent<MeshFilter>();
		Mesh m = new Mesh();
		Vector3 bottomL = ortoCamera.ScreenToWorldPoint(new Vector3(0, 0, dist));
		Vector3 topL = ortoCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, dist));
		Vector3 topR = ortoCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, dist));
		Vector3 bottomR = ortoCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, dist));
		
		m.vertices = new Vector3[] {bottomL, topL, topR, bottomR};
		
		m.triangles = new int[] {0, 1, 2,0, 2, 3};
		m.uv = new Vector2[] {
        	new Vector2 (0, 0), new Vector2 (0, 1),new Vector2 (1, 1), new Vector2 (1, 0)};
		filter.mesh = m;
		
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		
		photoFlash.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		photoFlash.gameObject.renderer.material.color = new Color(1, 1, 1, 1);
		
		photoFlash.AddComponent<BoxCollider>();
	}
	
	
	/// <summary>
	/// Set by a back click from the cutter and cleared one frame after painting restarts; while
	/// set, CutterButton and CameraButton clicks are ignored.
	/// </summary>
	bool isInTransitionFromCutterState = false;
	
	/// <summary>
	/// True from the start of the cutter slide until one frame after StartCutterState; it blocks
	/// PainterButton, the back key and photos.
	/// </summary>
	public bool isInTransitionToCutter = false;
	
	/// <summary>
	/// True during the slide back to the painter and blocks photos.
	/// </summary>
	public bool isInTransitionBetweeneStates=false;
	
	/// <summary>
	/// Only PainterButton is handled, and it is ignored while the camera slides in. The sequence
	/// cleans the cutter, plays the exit sound, fades streetart music, drops custom stickers,
	/// registers the stencil, starts the slide back and eases out the cut results.
	/// AndroidBackButtonNavigateBackFromCutting repeats these steps, so both must change together.
	/// </summary>
	void Cutting(GameObject triggeringObject,MouseEventType eventType, ButtonType buttonType,RaycastHit hit)
	{
		
		if (triggeringObject!=null)
		{
			if (eventType==MouseEventType.IsClicked)
			{
				
				if (triggeringObject.name.Equals("PainterButton") && !isInTransitionToCutter)
				{
					CutMain cut = Camera.main.GetComponent<CutMain>();
					cut.CleanAllBeforeTransitionToPaintState();
					
					SoundSystem s = Camera.main.gameObject.GetComponent<SoundSystem>();
					s.PlayExitWindowPress();
					
					if(lastProductName.Contains("streetart")){
						s.fadeOutMusic=true;
					}
					
					
					
					Destroy(Camera.main.gameObject.GetComponent<CustomStickerHandler>());					
					rendererManager.Add(currentPickedCanvas.transform.FindChild("stencil").gameObject);
					rendererManager.CompresRenderQueue();
					// Set before the slide, so a CutterButton click is ignored until painting has
					// restarted.
					isInTransitionFromCutterState=true;
					GoToPainterAndStartStateWithCurrentCanvas();					
					Camera.main.gameObject.GetComponent<CutMain>().DestroyBothResultsWithEase();
					
					
					if (cutPaperPositions!=null)
					{
						Destroy(cutPaperPositions);
						
					}
					
				}
				
				
				
			}
		}
	}
	
	/// <summary>
	/// Back-key path from the cutter, with the same steps and the same isInTransitionToCutter guard
	/// as the PainterButton click in Cutting.
	/// </summary>
	public void AndroidBackButtonNavigateBackFromCutting()
	{
		
		
		if (!isInTransitionToCutter)
		{
			CutMain cut = Camera.main.GetComponent<CutMain>();
			cut.CleanAllBeforeTransitionToPaintState();
			
			SoundSystem s = Camera.main.gameObject.GetComponent<SoundSystem>();
			s.PlayExitWindowPress();
			if(lastProductName.Contains("streetart")){
				s.fadeOutMusic=true;
			}
			
			
			
			Destroy(Camera.main.gameObject.GetComponent<CustomStickerHandler>());	
			
			
			rendererManager.Add(currentPickedCanvas.transform.FindChild("stencil").gameObject);
			
			
			rendererManager.CompresRenderQueue();
			isInTransitionFromCutterState=true;
			GoToPainterAndStartStateWithCurrentCanvas();
			
			Camera.main.gameObject.GetComponent<CutMain>().DestroyBothResultsWithEase();
			
			
			if (cutPaperPositions!=null)
			{
				Destroy(cutPaperPositions);
				
			}
			
			
		}
		
	}
	
	
	float SetCutterDistanceTravleDependingOnIphoneGeneration()
	{
		return 275.98f;
	}
	
	/// <summary>
	/// Slides this object to x 275.98 over 0.65 seconds with easeOutExpo, keeping y and z. iTween
	/// calls StartCutterStateOnCompleteEase on arrival, so the cutter is built only after the move
	/// ends.
	/// </summary>
	void GoToCutterAndStartState()
	{
		
		cameraLerp.x = SetCutterDistanceTravleDependingOnIphoneGeneration();
		
		
		isInTransitionToCutter=true;
		iTween.MoveTo(myGameObject, iTween.Hash("x", cameraLerp.x, "y", cameraLerp.y, "z",cameraLerp.z,
			"time", 0.65f,
			"easetype", iTween.EaseType.easeOutExpo,
			"onComplete", "StartCutterStateOnCompleteEase"));
	}
	
	/// <summary>
	/// isInTransitionToCutter is cleared at the end of the frame after the switch, so clicks in
	/// that same frame are still refused.
	/// </summary>
	void StartCutterStateOnCompleteEase()
	{
		StartCutterState();
		StartCoroutine(SetCutterStateTransitionToFalse());
	}
	
	IEnumerator SetCutterStateTransitionToFalse()
	{
		
		yield return new WaitForEndOfFrame();
		isInTransitionToCutter=false;
	}
	
	IEnumerator SetPainterStateFromCutterstateTransitionToFalse()
	{
		
		yield return new WaitForEndOfFrame();
		isInTransitionFromCutterState=false;
	}
	
	/// <summary>
	/// Slides back to x 0 with the same timing; StartPainterStateWithCurrentCanvas runs on arrival.
	/// </summary>
	void GoToPainterAndStartStateWithCurrentCanvas()
	{
		isInTransitionBetweeneStates=true;
		cameraLerp.x = 0;
		iTween.MoveTo(myGameObject, iTween.Hash("x", cameraLerp.x, "y", cameraLerp.y, "z", cameraLerp.z,
			"time", 0.65f,
			"easetype", iTween.EaseType.easeOutExpo,
			"onComplete", "StartPainterStateWithCurrentCanvas"));
	}
	
	
	/// <summary>
	/// Rebuilds painting around the same canvas, then drops the pencil that ReleaseTheMonster
	/// selected, so no tool is active after returning. isInTransitionFromCutterState stays set
	/// until frame end.
	/// </summary>
	void StartPainterStateWithCurrentCanvas()
	{
		StartPainterState(currentPickedCanvas);
		
		DeactivateAllBrushes();
		isInTransitionBetweeneStates=false;
		
		StartCoroutine(SetPainterStateFromCutterstateTransitionToFalse());
	}
	
	
	/// <summary>
	/// Pins the piece with ForceHoldToFingerOrCenterOfScreen and slides this object to x 0, y 0
	/// over 1.35 seconds with easeOutSine. The component is kept in forceHold and destroyed on
	/// completion, so calls must not overlap: a second call replaces the reference.
	/// </summary>
	public void TravleWithOnePieceFromCutterState(GameObject piece)
	{
		dontLerpCamera=true;
		forceHold = piece.AddComponent<ForceHoldToFingerOrCenterOfScreen>();
		
		
		
		iTween.MoveTo(myGameObject, iTween.Hash("x", 0, "y", 0, "z",myTransform.position.z,
			"time", 1.35f,
			"easetype", iTween.EaseType.easeOutSine,
			"onComplete", "TravleWithonePieceFromCutterStateIsComplete"));
		
	}
	
	/// <summary>
	/// cameraLerp takes the arrival position, so LerpCamera holds the camera there. The stencil is
	/// then registered and the brush cleared.
	/// </summary>
	void TravleWithonePieceFromCutterStateIsComplete()
	{
		cameraLerp= myTransform.position;
		dontLerpCamera=false;
		
		Destroy(forceHold);
		
		rendererManager.Add(currentPickedCanvas.transform.FindChild("stencil").gameObject);
		
		Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().currentBrush=null;
		
		
		
	}
	
	ForceHoldToFingerOrCenterOfScreen forceHold;
	
	
	
	/// <summary>
	/// Moves the camera by smoothDeltaTime times 8 of the remaining distance. At 0.016 seconds that
	/// is about 13 percent per call; at 0.125 seconds or more the factor reaches 1 and Lerp lands
	/// on the target.
	/// </summary>
	void LerpCamera()
	{
		myTransform.position = Vector3.Lerp(myTransform.position,cameraLerp,Time.smoothDeltaTime*(8));
	}
	
	
	/// <summary>
	/// A new delegate for the same method on this instance compares equal, so this removes the
	/// handler added at startup.
	/// </summary>
	void OnDestroy()
	{
		InputManager.Instance.ThrowMouseEvent -= new InputManager.MouseEventHandler(MouseLogic);
	}
}
