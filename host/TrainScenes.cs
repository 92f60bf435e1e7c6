// The train program's scenes, as its scene files would hold them: placeholders with just what the scripts look up.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the train program's scenes and the assets their scripts load, and registers them with
/// Driver. Register hands RegisterResources to Driver.Build, then names one builder per scene; each
/// builder creates GameObjects carrying the names, components and children the scene scripts look
/// up. The helpers make textures, audio clips, animation clips with timed events, and prefabs that
/// Driver keeps under Resources paths. Register returns the intro scene's name for the caller to
/// load first.
/// </summary>
public static class TrainScenes
{
	public const string Intro = "intro";

	// registers the scenes and the Resources the jobs load, and returns the name of the first scene
	public static string Register()
	{
		// RegisterResources is handed to Driver.Build, not called here, so when it runs is up to
		// Driver.
		Driver.Build(RegisterResources);
		Driver.RegisterScene(Intro, BuildIntro);
		Driver.RegisterScene(Scenes.StartSceneName, BuildStartMenu);
		Driver.RegisterScene(Scenes.GameSceneName, TrainIsland.Build);
		return Intro;
	}

	// the intro: the movie plays while the start menu loads
	static void BuildIntro()
	{
		new GameObject("IntroSceneController").AddComponent<IntroSceneController>();
	}

	static void BuildStartMenu()
	{
		new GameObject("TouchManager").AddComponent<TouchManager>();
		GameObject gui = new GameObject("StartMenuGUI");
		// Positions are screen fractions, so (0.5, 0.4) is centred across and 40% up; the inset
		// (-128, -64, 256, 128) centres a 256x128 pixel box on that point.
		GuiTexture("PlayButton", gui.transform, 0.5f, 0.4f, new Rect(-128f, -64f, 256f, 128f), "play_button");
		GuiTexture("ForParentsButton", gui.transform, 0.88f, 0.08f, new Rect(-96f, -32f, 192f, 64f), "for_parents_button");
		GameObject loader = GuiTexture("Loader", gui.transform, 0.5f, 0.5f, new Rect(-32f, -32f, 64f, 64f), "loader1");
		// The loader starts hidden; StartMenuController reaches it through Loader.
		loader.guiTexture.enabled = false;
		gui.AddComponent<Scaling>();
		new GameObject("passenger1").AddComponent<AudioSource>();
		GameObject menu = new GameObject("StartMenu");
		menu.AddComponent<AudioSource>();
		StartMenuController controller = menu.AddComponent<StartMenuController>();
		controller.Loader = loader;
		controller.FadeTexture = Texture("fade");
	}

	// a screen element: centred at (x, y) of the screen, sized by its pixel inset
	internal static GameObject GuiTexture(string name, Transform parent, float x, float y, Rect inset, string texture)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		// With a zero scale a GUITexture takes no size from the screen, so its size comes from the
		// pixel inset alone.
		go.transform.localScale = Vector3.zero;
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.pixelInset = inset;
		gui.texture = Texture(texture);
		return go;
	}

	internal static Texture2D Texture(string name)
	{
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	static AudioClip Sound(string name, float seconds)
	{
		// Mono at 22050 Hz, so the sample count is seconds times 22050: 1 s gives 22050 samples
		// and 60 s gives 1,323,000.
		return AudioClip.Create(name, (int)(seconds * 22050), 1, 22050, false);
	}

	internal static AnimationClip Clip(string name, float length, WrapMode mode, params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = mode;
		// Events come in pairs of a float time and a string function name, so the loop steps by
		// two; "0.3f, playStepSoundGroundLeft" calls that function 0.3 s into the clip.
		for (int i = 0; i < events.Length; i += 2)
		{
			AnimationEvent e = new AnimationEvent();
			e.time = (float)events[i];
			e.functionName = (string)events[i + 1];
			clip.AddEvent(e);
		}
		return clip;
	}

	internal static Animation Animate(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		// Nothing plays until a script starts a clip by name.
		a.playAutomatically = false;
		// Each clip is stored under its own name, which is the name scripts use to play it.
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		return a;
	}

	internal static GameObject Child(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	internal static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	internal static MeshRenderer Shown(GameObject go)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Diffuse"));
		return r;
	}

	static void Resource(string path, Object asset) { Driver.RegisterResource(path, asset); }

	static void RegisterResources()
	{
		string[] sounds = {
			"train_breaking", "train_poof", "train_rail_1", "train_rail_2", "train_rail_3", "train_rail_4", "train_stopped",
			"train_stopping", "train_horn", "station_announce_card_show", "station_announce_card_hide", "lever_tick", "lever_down",
			"lever_up", "lever_squeak", "tick1", "tick2", "btn_flip", "btn_appear", "btn_disappear", "passengerCar_door_opening",
			"passengerCar_door_closing", "passenger_step_ground_left", "passenger_step_ground_right", "passenger_step_floor_left",
			"passenger_step_floor_right", "whistle", "whistle_plus_driver", "driver_time_to_go", "slurp1", "slurp2", "slurp3" };
		foreach (string s in sounds) Resource("Sounds/" + s, Sound(s, 1f));
		// Music and ambience clips run 60 s, the other sounds 1 s.
		foreach (string s in new[] { "music_train", "music_passenger_station", "music_cargo_station", "atm_forest" }) Resource("Sounds/" + s, Sound(s, 60f));
		// resolution-dependent GUI textures, under the suffixes Utils picks by screen size
		string[] textures = { "passenger_sign", "cargo_sign", "speed_base", "speed_handle", "speed_handle_knob", "pause_button", "pause_panel", "play_button", "for_parents_button" };
		// Every texture is registered once per suffix, so play_button appears as GUI/play_button,
		// GUI/play_button-hd and GUI/play_button-hd2.
		foreach (string suffix in new[] { "", "-hd", "-hd2" })
		{
			foreach (string t in textures) Resource("GUI/" + t + suffix, Texture(t + suffix));
			// Ten loader frames per suffix, loader1 to loader10, which makes 30 loader textures in
			// all.
			for (int i = 1; i <= 10; i++) Resource("GUI/Loader/loader" + i + suffix, Texture("loader" + i + suffix));
		}
		AnimationClip idle = Clip("passenger_idle", 2f, WrapMode.Once);
		AnimationClip enter = Clip("passenger_enter", 2f, WrapMode.Once, 0.3f, "playStepSoundGroundLeft", 0.9f, "playStepSoundFloorRight", 1.4f, "castDoorCloseEvent");
		AnimationClip blocked = Clip("passenger_enter_blocked", 1.5f, WrapMode.Once);
		// longer than the 2.6 s the exit timer runs (Passenger.exitCar), or the passenger is gone before it frees the seat
		AnimationClip exit = Clip("passenger_exit", 3f, WrapMode.Once, 0.5f, "playStepSoundFloorLeft", 1.5f, "playStepSoundGroundRight");
		AnimationClip clockStart = Clip("passenger_idle_clock_start", 1f, WrapMode.Once);
		AnimationClip clock = Clip("passenger_idle_clock", 1f, WrapMode.Once);
		AnimationClip clockEnd = Clip("passenger_idle_clock_end", 1f, WrapMode.Once);
		// Passenger1 to Passenger8 share the same clip objects, and each gets a button prefab of
		// the matching name.
		for (int i = 1; i <= 8; i++)
		{
			GameObject passenger = new GameObject("Passenger" + i);
			// A child named pelvis at 1 m height, the one bone this prefab holds.
			Child("pelvis", passenger.transform, new Vector3(0f, 1f, 0f));
			Animate(passenger, idle, enter, blocked, exit, clockStart, clock, clockEnd);
			passenger.AddComponent<PassengerSoundController>();
			Resource("Passenger" + i, Driver.MakePrefab(passenger));
			// a seat button: the root takes the touches, child 0 is the face that flips
			GameObject button = new GameObject("Passenger" + i + "Button");
			Box(button, new Vector3(0.9f, 0.9f, 0.9f));
			Child("face", button.transform, Vector3.zero);
			Resource("Passenger" + i + "Button", Driver.MakePrefab(button));
		}
		// The crane button prefab is an empty object under the name scripts look up.
		Resource("CargoCraneButtonNew", Driver.MakePrefab(new GameObject("CargoCraneButtonNew")));
	}
}
