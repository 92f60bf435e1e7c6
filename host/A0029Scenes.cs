// The a0029 program's scenes, as its scene files would hold them: placeholders with just what the scripts look up.
// An orthographic camera 10 units high over 1024x768 pixels: 76.8 pixels a unit, the world origin at (512, 384).
// The host starts on "A0029_InfoScreen": the intro screen with the info screen opened over it (an additive scene in
// the game; here one builder builds both). Closing the credits goes through "A0029_TransitScene" to the intro alone.
using UnityEngine;

public static class A0029Scenes
{
	// registers the scenes and returns the name of the first one
	public static string Register()
	{
		Driver.RegisterScene("A0029_IntroScreen", Intro);
		Driver.RegisterScene("A0029_TransitScene", () => { });
		Driver.RegisterScene("A0029_InfoScreen", () => { Intro(); Info(); });
		return "A0029_InfoScreen";
	}

	static void Intro()
	{
		// GameControl first: the credits exit button's Start asks it for a fade
		GameObject overlay = Quad("FadeScreen", null, Vector3.zero, 1f, new Color(0f, 0f, 0f, 1f));
		overlay.AddComponent<A0029_FadeScreen>();
		GameObject control = new GameObject("GameControl");
		control.AddComponent<A0029_GameControl>().fade = Driver.MakePrefab(overlay).transform;
		control.AddComponent<A0029_Settings>();
		control.AddComponent<A0029_LevelManager>();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		cam.AddComponent<A0029_InputScriptMultiple>();
		cam.AddComponent<InputListener>();

		// the screen fades in from black over a second
		Quad("FadeQuad2", null, new Vector3(0f, 0f, -5f), 20f, new Color(0f, 0f, 0f, 1f)).AddComponent<A0029_Fade2>();
		// a hint quad whose clip calls FadeIn at 1 s and FadeOut at 1.5 s
		GameObject hint = Quad("HintQuad", null, new Vector3(0f, 3.75f, -1f), 1f, new Color(1f, 1f, 1f, 0f));
		hint.AddComponent<A0029_Fade>();
		AnimationClip blink = new AnimationClip { name = "Blink", length = 2f };
		blink.AddEvent(new AnimationEvent { time = 1f, functionName = "FadeIn" });
		blink.AddEvent(new AnimationEvent { time = 1.5f, functionName = "FadeOut" });
		hint.AddComponent<Animation>().clip = blink;

		foreach (string wheel in new[] { "Cogwheel1", "Cogwheel2" })
		{
			GameObject go = Quad(wheel, null, new Vector3(wheel == "Cogwheel1" ? -5f : -2.5f, 2.5f, 0f), 1.5f, Color.white);
			go.AddComponent<BoxCollider>();
			go.AddComponent<A0029_Cogwheel>();
		}

		// the credits; a press on their close button closes them, and the exit button leaves for the intro
		GameObject credits = new GameObject("Credits");
		GameObject close = Quad("CloseButton", credits.transform, new Vector3(-2.5f, -3.75f, 0f), 1f, Color.white);
		close.AddComponent<BoxCollider>();
		close.AddComponent<A0029_CreditsExitButton>();
		credits.AddComponent<CreditsEventManager>().closeButton = close;
	}

	static void Info()
	{
		GameObject root = new GameObject("InfoScreen");
		A0029_InfoScreen screen = root.AddComponent<A0029_InfoScreen>();

		GameObject group = new GameObject("LanguageButtons");
		group.transform.parent = root.transform;
		string[] buttons = { "Swedish", "German", "English" };
		GUI_ModeSwitchButton[] languageButtons = new GUI_ModeSwitchButton[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Quad(buttons[i], group.transform, new Vector3(1.25f * (i + 1), 3.75f, 0f), 1f, Color.white);
			button.AddComponent<BoxCollider>();
			languageButtons[i] = button.AddComponent<GUI_ModeSwitchButton>();
		}

		// one text per language, in the order of A0029_Language
		GameObject content = new GameObject("INFO_CONTENT");
		content.transform.parent = root.transform;
		content.transform.position = new Vector3(2.5f, 1.25f, 0f);
		string[] texts = { "sv", "Om spelet", "de", "Über das Spiel", "en", "About the game" };
		for (int i = 0; i < texts.Length; i += 2)
		{
			GameObject text = new GameObject(texts[i]);
			text.transform.parent = content.transform;
			text.transform.localPosition = Vector3.zero;
			text.AddComponent<TextMesh>().text = texts[i + 1];
		}
		content.AddComponent<A0029_GUI_InfoContent>().languageButtons = languageButtons;

		GameObject toggle = Quad("_ToggleButton", root.transform, new Vector3(1.25f, -2.5f, 0f), 1f, Color.white);
		toggle.AddComponent<BoxCollider>();
		screen.difficultyToggle = toggle;
		screen.toggleOn = new Texture2D(4, 4) { name = "toggleOn" };
		screen.toggleOff = new Texture2D(4, 4) { name = "toggleOff" };

		// the social button: the parent plays its press clip and sound; the child takes the press
		GameObject social = new GameObject("SocialButton");
		social.transform.parent = root.transform;
		social.transform.position = new Vector3(3.75f, -2.5f, 0f);
		social.AddComponent<FacebookButton>();
		Animation press = social.AddComponent<Animation>();
		press.playAutomatically = false;
		press.clip = new AnimationClip { name = "Press", length = 0.3f };
		AudioSource click = social.AddComponent<AudioSource>();
		click.playOnAwake = false;
		click.clip = AudioClip.Create("Click", 4410, 1, 44100, false);
		Quad("FaceBookButton", social.transform, social.transform.position, 1f, Color.white).AddComponent<BoxCollider>();
		GameObject lockText = Quad("ChildLockText", root.transform, new Vector3(3.75f, -3.75f, 0f), 1f, Color.white);
		lockText.AddComponent<TextMesh>().text = "Hold for 2 seconds";
		screen.fbButtonsChildLockText = lockText;
	}

	// a blank quad: a renderer with its own material, a unit box scaled by size
	static GameObject Quad(string name, Transform parent, Vector3 position, float size, Color colour)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		go.transform.localScale = new Vector3(size, size, 1f);
		go.AddComponent<MeshFilter>();
		Material material = new Material(Shader.Find("Transparent/Diffuse"));
		material.color = colour;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}
}
