// The paint program's scenes, as its scene files would hold them: placeholders with just what the scripts look up.
// World and screen: the camera is orthographic (size 100) at (0, 0, -20) looking along +z, so on the 1136 x 640 screen
// one pixel is 0.3125 world units and the screen spans x -177.5..177.5, y -100..100. The painter's paint GUI lies nearest the
// camera (z about -15), the picture window at -9, the papers at 100, the settings page at 200 and the menu at 300.
using System;
using System.IO;
using UnityEngine;

public static class PaintScenes
{
	public const string InfoScene = "DemoBaseComponents";

	// the packs whose papers the chooser lays out, by CanvasChooser.mode key ("mammamu" is not owned)
	static readonly string[] packs = { "standard", "pippi", "pettson", "streetart" };

	// registers the scenes and returns the name of the first one
	public static string Register()
	{
		// the code's iPhone layout (16:9): the painter (camera x 0) and the cutter (x 275.98) both see x 98.5..177.5,
		// where the shelf and the buttons the cutter needs lie
		Driver.SetScreen(1136, 640);
		RegisterResources();
		Driver.RegisterScene(BaseComponentsSettings.appStartScene, BuildAppScene);
		Driver.RegisterScene(InfoScene, BuildInfoScene);
		return BaseComponentsSettings.appStartScene;
	}

	// ---- the app scene: the MainCamera with Main and CanvasChooser ----

	static void BuildAppScene()
	{
		GameObject cameraObject = MakeCamera();
		Main main = cameraObject.AddComponent<Main>();
		CanvasChooser chooser = cameraObject.AddComponent<CanvasChooser>();

		main.doNeverDestroy = new GameObject[0];
		main.backButtonPrefab = Driver.MakePrefab(MakeBackButton());
		main.settingsPagePrefab = Driver.MakePrefab(MakeSettingsPage());
		main.introScreenPrefab = Driver.MakePrefab(MakeIntroScreen());
		main.pictureWindow = Driver.MakePrefab(MakePictureWindow());
		main.bgOverLayPrefab = Driver.MakePrefab(MakeBgOverlay());
		main.preloaderPrefab = Driver.MakePrefab(MakePreloader());
		main.paintGuiPrefab = Driver.MakePrefab(MakePaintGui());
		main.on = MakeMaterial("on", new Color(0.2f, 0.8f, 0.2f));
		main.off = MakeMaterial("off", new Color(0.8f, 0.2f, 0.2f));
		main.exitMenueSound = Clip("exitMenue", 0.3f);
		main.toolPencil = Tex("toolPencil", Color.gray);
		main.toolMarker = Tex("toolMarker", Color.gray);
		main.toolBrush1 = Tex("toolBrush1", Color.gray);
		main.toolBrush2 = Tex("toolBrush2", Color.gray);
		main.toolEraser = Tex("toolEraser", Color.white);
		main.toolSprayBrush = Tex("toolSprayBrush", Color.gray);
		main.toolSprayBrush2 = Tex("toolSprayBrush2", Color.gray);

		chooser.thumbnailPositionsPrefab = Driver.MakePrefab(MakeChooserLayout("ThumbnailPositions"));
		chooser.thumbnailPositionsPrefabForStreetart = Driver.MakePrefab(MakeChooserLayout("ThumbnailPositionsStreetart"));
		chooser.thumbnailPositionsPrefabFramed = Driver.MakePrefab(MakeAlbumLayout());
		chooser.standardPapers = Paths("standard", "Papers", "paper1"); chooser.standardBgs = Paths("standard", "Bgs", "bg1", "bg2", "bg3");
		chooser.standardBgStencils = Paths("standard", "BgStencils", "catBg", "dogBg"); chooser.standardStencils = Paths("standard", "Stencils", "catStandardStencil", "dogStandardStencil");
		chooser.pippiPapers = Paths("pippi", "Papers", "paper1"); chooser.pippiBgs = Paths("pippi", "Bgs", "bg1", "bg2", "bg3");
		chooser.pippiBgsStencils = Paths("pippi", "BgStencils", "catBg", "dogBg"); chooser.pippiStencils = Paths("pippi", "Stencils", "catStandardStencil", "dogStandardStencil");
		chooser.pettsonPapers = Paths("pettson", "Papers", "paper1"); chooser.pettsonBgs = Paths("pettson", "Bgs", "bg1", "bg2", "bg3");
		chooser.pettsonBgsStencils = Paths("pettson", "BgStencils", "catBg", "dogBg"); chooser.pettsonStencils = Paths("pettson", "Stencils", "catStandardStencil", "dogStandardStencil");
		chooser.streetartPapers = Paths("streetart", "Papers", "paper1"); chooser.streetartBgs = Paths("streetart", "Bgs", "bg1", "bg2", "bg3");
		chooser.streetartBgsStencils = Paths("streetart", "BgStencils", "catBg", "dogBg"); chooser.streetartStencils = Paths("streetart", "Stencils", "catStandardStencil", "dogStandardStencil");
		chooser.mammamuPapers = new string[0]; chooser.mammamuBgs = new string[0]; chooser.mammamuBgsStencils = new string[0]; chooser.mammamuStencils = new string[0];

		// the drawing, sticker and cutting content (stickers, shelf, cutter GUI and their Resources) goes here, in one call
		PaintSceneCutter.Build(main);
	}

	static GameObject MakeCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -20f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 100f;
		cam.nearClipPlane = 0.3f;
		cam.farClipPlane = 1000f;
		go.AddComponent<AudioListener>();
		return go;
	}

	// the menu: a button per pack, the album ("camera"), settings ("options") and "moreapps"
	static GameObject MakeIntroScreen()
	{
		GameObject root = new GameObject("IntroScreen");
		root.transform.position = new Vector3(0f, 0f, 300f);
		Quad("pippi", root, -80f, 40f, 0f, 60f, 50f);
		Quad("pettson", root, 0f, 40f, 0f, 60f, 50f);
		Quad("mammamu", root, 80f, 40f, 0f, 60f, 50f);
		Quad("streetart", root, -80f, -30f, 0f, 60f, 50f);
		Quad("standard", root, 0f, -30f, 0f, 60f, 50f);
		Quad("camera", root, 80f, -30f, 0f, 60f, 50f);
		Quad("options", root, 0f, 85f, 0f, 30f, 20f);
		Quad("moreapps", root, 110f, 85f, 0f, 30f, 20f);
		return root;
	}

	static GameObject MakeBackButton()
	{
		GameObject go = Quad("BackButton", null, 0f, 85f, -5f, 30f, 20f);
		go.AddComponent<BackButton>();
		return go;
	}

	// six pages: backgrounds, stencils on their backgrounds, and the white paper; each with its drop shadow
	static GameObject MakeChooserLayout(string name)
	{
		GameObject root = new GameObject(name);
		root.transform.position = new Vector3(0f, 0f, 100f);
		string[] slots = { "Bg1", "Bg2", "Bg3", "Stencil1", "Stencil2", "White1" };
		for (int i = 0; i < slots.Length; i++)
		{
			GameObject slot = Quad(slots[i], root, -80f + 80f * (i % 3), i < 3 ? 45f : -45f, 0f, 60f, 45f);
			Quad("DropShadow", slot, 0f, 0f, 0.5f, 62f, 47f);
		}
		return root;
	}

	// twelve framed places for the album's pictures
	static GameObject MakeAlbumLayout()
	{
		GameObject root = new GameObject("ThumbnailPositionsFramed");
		root.transform.position = new Vector3(0f, 0f, 100f);
		for (int i = 0; i < 12; i++)
		{
			GameObject slot = Quad("Picture" + (i + 1), root, -90f + 60f * (i % 4), 50f - 50f * (i / 4), 0f, 50f, 37.5f);
			Quad("DropShadow", slot, 0f, 0f, 0.5f, 52f, 39.5f);
			Quad("Frame", slot, 0f, 0f, 0.2f, 54f, 41.5f);
		}
		return root;
	}

	static GameObject MakePhotoAlbumBackground()
	{
		GameObject root = Quad("PhotoAlbumBG", null, 0f, 0f, 150f, 266f, 200f);
		GameObject text = new GameObject("12LatestText");
		text.transform.parent = root.transform;
		text.transform.localPosition = new Vector3(0f, 85f, -1f);
		text.AddComponent<MeshRenderer>();
		text.AddComponent<TextMesh>();
		return root;
	}

	// the toolbar, nearest the camera once Main puts the GUI at z 800 (its children sit at local z -815): the colours
	// along the top, the tools along the bottom, the mixer on the left, camera and cutter buttons on the right
	static GameObject MakePaintGui()
	{
		GameObject root = new GameObject("PaintGui");
		const float z = -815f;
		// nine plain colours, kept by the packs Main does not tint
		Color[] swatches = { Color.black, Color.blue, Color.green, Color.red, Color.yellow, new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 0.5f), new Color(0.5f, 0.25f, 0f), Color.gray };
		for (int i = 0; i < 9; i++) Quad("Color_" + (i + 1), root, -80f + 20f * i, 85f, z, 16f, 16f).GetComponent<Renderer>().sharedMaterial.color = swatches[i];
		GameObject tools = new GameObject("Tools");
		tools.transform.parent = root.transform;
		tools.transform.localPosition = new Vector3(0f, -88f, z);
		string[] names = { "ToolPencil", "ToolMarker", "ToolBrush1", "ToolBrush2", "ToolEraser" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject tool = Quad(names[i], tools, -60f + 30f * i, 0f, 0f, 20f, 20f);
			// the streetart art of the marker and the wide brush: spray cans
			if (names[i] == "ToolMarker" || names[i] == "ToolBrush2") Quad("Spray", tool, 0f, 0f, -0.1f, 20f, 20f).GetComponent<Renderer>().enabled = false;
		}
		Quad("MixerColor", root, -118f, 0f, z, 20f, 20f).AddComponent<ColorBlender>();
		Quad("MixingCup", root, -118f, -20f, z, 24f, 16f);
		Quad("CameraButton", root, 155f, 40f, z, 24f, 24f).AddComponent<CameraButtonClicker>();
		Quad("CutterButton", root, 155f, -40f, z, 24f, 24f);
		Quad("PainterButton", root, 155f, -40f, z, 24f, 24f);
		foreach (Transform t in root.GetComponentsInChildren<Transform>())
			if (t.gameObject.name != "MixingCup" && t.gameObject.name != "Spray" && t.gameObject.GetComponent<MeshFilter>() != null)
				t.gameObject.AddComponent<BoxCollider>();
		return root;
	}

	// frames the painting; child 0 is its shadow
	static GameObject MakeBgOverlay()
	{
		GameObject root = Quad("BgOverlay", null, 0f, 0f, 600f, 266f, 200f);
		Quad("ShadowOverlay", root, 0f, 0f, -1f, 266f, 200f);
		return root;
	}

	static GameObject MakePreloader()
	{
		GameObject root = new GameObject("Preloader");
		Quad("BG", root, 0f, 0f, 0f, 266f, 200f);
		Quad("Flower", root, 0f, 0f, -1f, 40f, 40f);
		return root;
	}

	// the picture window: the picture in a frame, an exit button and the share logo (with its own collider)
	static GameObject MakePictureWindow()
	{
		GameObject root = new GameObject("PictureWindow");
		Quad("PictureFrameShadow", root, 0f, 0f, 0.2f, 145f, 110f);
		Quad("PictureFrame", root, 0f, 0f, 0.1f, 140f, 105f);
		Quad("PictureFrameCanvas", root, 0f, 0f, 0f, 120f, 90f);
		Quad("PictureFrameCornerBG", root, 60f, -45f, -0.1f, 30f, 30f);
		Quad("PictureFrameExitButton", root, 68f, 50f, -0.3f, 16f, 16f);
		Quad("PictureFrameFBlogo", root, 60f, -45f, -0.3f, 20f, 20f).AddComponent<BoxCollider>();
		return root;
	}

	// the settings: four toggles with their labels, exit and info
	static GameObject MakeSettingsPage()
	{
		GameObject root = new GameObject("SettingsPage");
		root.transform.position = new Vector3(0f, 0f, 200f);
		Quad("Bg", root, 0f, 0f, 0f, 160f, 130f);
		Quad("CrosspromotionButton", root, 50f, 40f, -1f, 30f, 15f);
		Quad("CommunityButton", root, 50f, 15f, -1f, 30f, 15f);
		Quad("InapppurchaseButton", root, 50f, -10f, -1f, 30f, 15f);
		Quad("PicturesavingButton", root, 50f, -35f, -1f, 30f, 15f);
		Quad("ExitButton", root, 65f, 52f, -1f, 16f, 16f);
		Quad("InfoButton", root, -60f, -52f, -1f, 24f, 14f);
		Text("Crosspro", root, -30f, 40f);
		Text("Commu", root, -30f, 15f);
		Text("Savepic", root, -30f, -35f);
		return root;
	}

	// ---- the info scene: language buttons, the album note and the exit back to the app ----

	static readonly BaseComponentsSettings.Language[] languages =
	{
		BaseComponentsSettings.Language.en, BaseComponentsSettings.Language.sv, BaseComponentsSettings.Language.de,
		BaseComponentsSettings.Language.it, BaseComponentsSettings.Language.fr, BaseComponentsSettings.Language.es,
		BaseComponentsSettings.Language.kr,
	};

	static void BuildInfoScene()
	{
		MakeCamera();
		for (int i = 0; i < languages.Length; i++)
		{
			GameObject button = Quad("Language_" + languages[i], null, -90f + 30f * i, 0f, 100f, 24f, 24f);
			BeltalixSettingsButton settings = button.AddComponent<BeltalixSettingsButton>();
			settings.myLang = languages[i];
			// the button of the language in use is found by its code in the off texture's name
			settings.onTexture = Tex("flag_" + languages[i] + "_on", Color.white);
			settings.offTexture = Tex("flag_" + languages[i] + "_off", Color.gray);
		}
		GameObject exit = Quad("CreditExitButton", null, 110f, 80f, 100f, 30f, 20f);
		exit.AddComponent<BoxCollider>();
		exit.AddComponent<BeltalixCreditExitButton>();
		GameObject note = new GameObject("PhotoAlbumHeader");
		note.transform.position = new Vector3(0f, -60f, 100f);
		note.AddComponent<MeshRenderer>();
		note.AddComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		BeltalixPhotoAlbumHeaderLocalizer localizer = note.AddComponent<BeltalixPhotoAlbumHeaderLocalizer>();
		localizer.europeanFont = MakeFont("European");
		localizer.koreanFont = MakeFont("Korean");
		localizer.koreanText = new TextAsset("참고: 앨범에는 최근 사진 12장만 저장됩니다.\n그 이후에는 가장 오래된 사진이 삭제됩니다.");
	}

	// ---- Resources ----

	static void RegisterResources()
	{
		foreach (string pack in packs)
		{
			Color tint = pack == "pippi" ? new Color(0.9f, 0.5f, 0.2f) : pack == "pettson" ? new Color(0.4f, 0.7f, 0.3f) : pack == "streetart" ? new Color(0.4f, 0.4f, 0.5f) : new Color(0.9f, 0.9f, 0.8f);
			RegisterTextures(Paths(pack, "Papers", "paper1"), Color.white);
			RegisterTextures(Paths(pack, "Bgs", "bg1", "bg2", "bg3"), tint);
			RegisterTextures(Paths(pack, "BgStencils", "catBg", "dogBg"), tint * 0.8f);
			RegisterTextures(Paths(pack, "Stencils", "catStandardStencil", "dogStandardStencil"), Color.black);
		}
		Driver.RegisterResource("PhotoAlbumBG", Driver.MakePrefab(MakePhotoAlbumBackground()));
		Driver.RegisterResource("Localized", new TextAsset(File.ReadAllText(DataFile("src/Resources/Localized.txt"))));
		// SoundSystem's clips; "Knapp 1" is also the info scene's button sound
		Driver.RegisterResource("Sounds/Music/MenueMusic", Clip("MenueMusic", 60f));
		Driver.RegisterResource("Sounds/Music/Music2", Clip("Music2", 60f));
		foreach (string effect in new[] { "Knapp 1", "ExitWindow", "SlideShutter", "Camera", "Swipe3", "CutFail", "SmallCut" })
			Driver.RegisterResource("Sounds/SFX/" + effect, Clip(effect, 0.3f));
		Driver.RegisterResource("Sounds/Products/Product1", Clip("Product1", 0.5f));
		Driver.RegisterResource("Sounds/Products/Product2", Clip("Product2", 0.5f));
	}

	static string[] Paths(string pack, string kind, params string[] names)
	{
		return Array.ConvertAll(names, n => pack + "/" + kind + "/" + n);
	}

	static void RegisterTextures(string[] paths, Color color)
	{
		foreach (string path in paths) Driver.RegisterResource(path, Tex(path.Substring(path.LastIndexOf('/') + 1), color));
	}

	// a file of the repository, found upwards from where the program runs
	static string DataFile(string relative)
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, relative);
			if (File.Exists(path)) return path;
		}
		throw new FileNotFoundException(relative);
	}

	// ---- placeholders ----

	// a flat w x h quad with a renderer, at a local position under the parent (world if none)
	internal static GameObject Quad(string name, GameObject parent, float x, float y, float z, float w, float h)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-w / 2, -h / 2, 0f), new Vector3(-w / 2, h / 2, 0f), new Vector3(w / 2, h / 2, 0f), new Vector3(w / 2, -h / 2, 0f) };
		mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = MakeMaterial(name, Color.white);
		return go;
	}

	static void Text(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, -1f);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>();
	}

	static Material MakeMaterial(string name, Color color)
	{
		Material m = new Material(Shader.Find("Transparent/Diffuse"));
		m.name = name;
		m.color = color;
		return m;
	}

	static Font MakeFont(string name)
	{
		Font font = new Font();
		font.name = name;
		font.material = MakeMaterial(name + " Font Material", Color.white);
		return font;
	}

	// an 8 x 8 texture of one colour, with clear corners if asked
	internal static Texture2D Tex(string name, Color color, bool clearCorners = false)
	{
		Texture2D t = new Texture2D(8, 8);
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				t.SetPixel(x, y, clearCorners && (x == 0 || x == 7) && (y == 0 || y == 7) ? Color.clear : color);
		t.Apply();
		t.name = name;
		return t;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}
}
