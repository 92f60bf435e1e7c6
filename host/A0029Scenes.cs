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
	}

	static void Info()
	{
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
