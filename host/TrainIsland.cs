// The train program's scene "island", as its scene file would hold it: the train with its cab, wagons and cameras, the
// passenger and cargo stations, the track events, the game GUI, the music and a little scenery. The train stands at
// the origin facing +z (its place on the track is its "run" animation's time); each station is a camera rig around the
// wagon it serves, with its platform objects in front of its camera, so that every view reaches what it shows.
using UnityEngine;
using static TrainScenes;

/// <summary>
/// Build creates every object with new GameObject, so each call adds a complete second set; the
/// other methods are private and run only from Build.
/// </summary>
public static class TrainIsland
{
	// seconds the "run" clip takes for one lap at full speed
	public const float LapSeconds = 100f;
	/// <summary>
	/// The wagon joints' offsets along z add up to -8 (cargo) and -14 (passenger), so these targets
	/// lie 1.5 above those joints, and the stations aim their cameras at them.
	/// </summary>
	public static readonly Vector3 PassengerCarTarget = new Vector3(0f, 1.5f, -14f);
	public static readonly Vector3 CargoCarTarget = new Vector3(0f, 1.5f, -8f);
	// station rigs stand this far from their wagon, turned by these angles (station 1, 2, 3)
	const float StationDistance = 12f;
	/// <summary>
	/// Angles are in degrees; station 1 stands straight beside its wagon, and stations 2 and 3 are
	/// swung 35 degrees either way along the track.
	/// </summary>
	static readonly float[] StationAngles = { 0f, 35f, -35f };

	public static void Build()
	{
		// Resources.Load returns null for a missing asset, so a missing music clip leaves the
		// looping source silent rather than failing.
		new GameObject("TouchManager").AddComponent<TouchManager>();
		GameObject music = new GameObject("MusicController");
		AudioSource musicSource = music.AddComponent<AudioSource>();
		musicSource.clip = (AudioClip)Resources.Load("Sounds/music_train");
		musicSource.loop = true;
		music.AddComponent<MusicController>();
		GameObject atmosphere = new GameObject("AtmosphereSounds");
		Child("wind", atmosphere.transform, Vector3.zero).AddComponent<AudioSource>().loop = true;

		// The train is built first because BuildCameras finds the locomotive by its path under it;
		// built later, Find would return null and the chase setup would throw.
		Transform train = BuildTrain();
		BuildCameras(train);
		BuildGui();

		// The array has nine slots and is filled by event index, not station order; slots 3, 4 and
		// 5 get no station and stay null.
		GameObject[] stations = new GameObject[9];
		for (int i = 1; i <= 3; i++)
		{
			// Worked example: station 2 has a = 35 degrees, so cos is about 0.819 and sin about
			// 0.574.
			float a = StationAngles[i - 1] * Mathf.Deg2Rad;
			// Passenger rigs take -cos, so they stand on the -x side; station 1 lands at (-12,
			// 3.9, -14), and station 2 at about (-9.83, 3.9, -7.12).
			stations[PassengerEventIndex[i - 1]] = PassengerStation(i, PassengerCarTarget + StationDistance * new Vector3(-Mathf.Cos(a), 0.2f, Mathf.Sin(a)));
			// Cargo rigs mirror this on the +x side; cargo station 1 lands at (12, 3.9, -8).
			stations[CargoEventIndex[i - 1]] = CargoStation(i, CargoCarTarget + StationDistance * new Vector3(Mathf.Cos(a), 0.2f, Mathf.Sin(a)));
		}
		// the dispatcher's nine events in time order; the three camera switches have no controller
		TrackEventsDispatcher dispatcher = new GameObject("TrackEvents").AddComponent<TrackEventsDispatcher>();
		// AddRange copies the null slots as well, so the list keeps all nine entries in event
		// order.
		dispatcher.TrackEventObjects.AddRange(stations);

		BuildScenery(train);
	}

	/// <summary>
	/// These six indices must be distinct and below nine, or one station overwrites another in the
	/// array or the store goes out of range.
	/// </summary>
	static readonly int[] PassengerEventIndex = { 1, 6, 8 };
	/// <summary>
	/// Cargo 1, passenger 1 and cargo 2 come first; cargo 3 sits between passenger 2 and passenger
	/// 3.
	/// </summary>
	static readonly int[] CargoEventIndex = { 0, 2, 7 };

	static Transform BuildTrain()
	{
		GameObject train = new GameObject("Train");
		train.AddComponent<AudioSource>();
		Animation run = train.AddComponent<Animation>();
		// The run clip loops and lasts LapSeconds, so one pass of the clip is one lap.
		run.clip = Clip("run", LapSeconds, WrapMode.Loop);
		train.AddComponent<TrainController>();
		train.AddComponent<HornHandleController>();
		// These targets ride with the train at the same offsets as the fixed world targets the
		// station rigs aim at.
		Child("PassangerCarLookAtTarget", train.transform, PassengerCarTarget);
		Child("CargoCarLookAtTarget", train.transform, CargoCarTarget);
		// One spin clip is shared by all four wheel sets.
		AnimationClip spin = Clip("spin", 1f, WrapMode.Loop);

		GameObject joint = Child("locomotive_joint", train.transform, Vector3.zero);
		// first, so that its view switch runs before the cab scripts look up what it switches
		CabinController cabin = joint.AddComponent<CabinController>();
		GameObject locomotive = Child("Locomotive", joint.transform, new Vector3(0f, 0f, 2f));
		// The locomotive's wheels pass false and stay untagged, unlike the three wagon sets; they
		// carry the sound controller instead.
		Wheels(Child("locomotive_wheels", locomotive.transform, Vector3.zero), spin, false).AddComponent<TrainSoundController>();
		Child("Smoke Burst", locomotive.transform, new Vector3(0f, 3f, 3f)).AddComponent<ParticleSystem>();
		GameObject blower = Child("HornBlower", locomotive.transform, new Vector3(0f, 3f, 3f));
		Box(blower, new Vector3(0.8f, 1f, 0.8f));
		blower.AddComponent<ThirdPersonHornBlower>();
		GameObject trigger = Child("Trigger", locomotive.transform, new Vector3(1.2f, 1f, 3f));
		Box(trigger, new Vector3(0.5f, 0.5f, 0.5f));
		trigger.AddComponent<AudioSource>();
		trigger.AddComponent<TriggerController>();

		BuildCockpit(joint.transform, cabin);

		GameObject sounds = Child("TrainSounds", joint.transform, Vector3.zero);
		// the scripts give these their clips as they wake, to be played when asked
		foreach (string s in new[] { "BreakSound", "PoofSound", "RailSounds", "WhistleSound", "LeverSound" })
			Child(s, sounds.transform, Vector3.zero).AddComponent<AudioSource>().playOnAwake = false;
		GameObject particles = Child("TrainParticleGrp", joint.transform, Vector3.zero);
		foreach (string p in new[] { "Sparks Left", "Sparks Right", "Stop Smoke Left", "Stop Smoke Right", "Constant Smoke" })
			Child(p, particles.transform, Vector3.zero).AddComponent<ParticleSystem>();

		GameObject cole = Child("cole_wagon_joint", joint.transform, new Vector3(0f, 0f, -4f));
		Wheels(Child("wheels", cole.transform, Vector3.zero), spin, true);
		GameObject cargoWagon = Child("cargo_wagon_joint", cole.transform, new Vector3(0f, 0f, -4f));
		Wheels(Child("wheels", cargoWagon.transform, Vector3.zero), spin, true);
		GameObject trainCargo = Child("TrainCargo", cargoWagon.transform, new Vector3(0f, 1.5f, 0f));
		GameObject load = Child("Cargo", trainCargo.transform, Vector3.zero);
		// The wagon starts empty, so the load's shown component starts disabled.
		Shown(load).enabled = false;
		trainCargo.AddComponent<CargoControl>().currentCargo = load;

		GameObject passengerWagon = Child("passanger_wagon_joint", cargoWagon.transform, new Vector3(0f, 0f, -6f));
		Wheels(Child("wheels", passengerWagon.transform, Vector3.zero), spin, true);
		GameObject car = Child("PassengerCar", passengerWagon.transform, new Vector3(0f, 1.25f, 0f));
		Box(car, new Vector3(2.4f, 2.5f, 5f));
		car.AddComponent<AudioSource>();
		car.AddComponent<PassengerCar>();
		GameObject group = Child("PassengerCarageGroup", car.transform, Vector3.zero);
		group.AddComponent<PassengerGui>();
		group.AddComponent<PassengerController>();
		// Both doors sit at x -1.2, the left wall of the 2.4-wide car, which is the side the
		// passenger stations stand on.
		Child("passanger_carage_door1", group.transform, new Vector3(-1.2f, 0f, 0f));
		Child("passanger_carage_door2", group.transform, new Vector3(-1.2f, 0f, 0f));
		// the seat buttons float above the car roof, seat 1 nearest the locomotive
		GameObject buttons = Child("passenger_buttons", group.transform, new Vector3(0f, 2.3f, 0f));
		// Seats are spaced 1.2 apart: button1 to button4 sit at z 1.8, 0.6, -0.6 and -1.8, centred
		// on the 5-long car.
		for (int i = 1; i <= 4; i++) Child("button" + i, buttons.transform, new Vector3(0f, 0f, 1.8f - 1.2f * (i - 1)));
		return train.transform;
	}

	/// <summary>
	/// Returns the same object, so a caller can chain another AddComponent as the locomotive does.
	/// </summary>
	static GameObject Wheels(GameObject go, AnimationClip spin, bool tagged)
	{
		// Assigning a tag makes Unity throw unless "Wheels" exists in the project's tag list.
		if (tagged) go.tag = "Wheels";
		go.AddComponent<Animation>().clip = spin;
		return go;
	}

	// the cab, seen from the first-person camera at the cockpit's origin looking +z
	static void BuildCockpit(Transform joint, CabinController cabin)
	{
		GameObject cockpit = Child("Cockpit", joint, new Vector3(0f, 2.2f, 0f));
		cockpit.AddComponent<FirstPersonSpeedLever>();
		GameObject cameraGroup = Child("1stPersonCameraGrp", cockpit.transform, Vector3.zero);
		cameraGroup.AddComponent<FirstPersonCamera>();
		GameObject eye = Child("1stPersonCamera", cameraGroup.transform, Vector3.zero);
		eye.AddComponent<Camera>();
		eye.AddComponent<AudioListener>();
		Child("Cab", cockpit.transform, Vector3.zero).AddComponent<AudioSource>();

		GameObject hiFi = Child("CabinHiFi", cockpit.transform, Vector3.zero);
		GameObject baseCollider = Child("LeverObject", hiFi.transform, new Vector3(0f, -0.5f, 1.5f));
		Box(baseCollider, new Vector3(0.8f, 0.15f, 0.05f));
		GameObject leverRotation = Child("LeverRotationObject", hiFi.transform, new Vector3(0f, -0.75f, 1.5f));
		Box(leverRotation, new Vector3(0.15f, 0.2f, 0.05f));
		Animate(Child("lever", leverRotation.transform, Vector3.zero),
			Clip("lever_up", 0.3f, WrapMode.Once), Clip("lever_pressed", 0.2f, WrapMode.Once), Clip("lever_release", 0.2f, WrapMode.Once));
		GameObject signs = Child("station_signs", hiFi.transform, new Vector3(0f, 0.55f, 1.5f));
		string[] signClips = { "cargo_sign_up", "cargo_sign_down", "cargo_sign_on", "cargo_sign_off", "passenger_sign_up", "passenger_sign_down", "passenger_sign_on", "passenger_sign_off" };
		// ConvertAll turns the eight names into eight clips, each 0.5 seconds long and played
		// once.
		Animate(signs, System.Array.ConvertAll(signClips, n => Clip(n, 0.5f, WrapMode.Once)));
		Shown(Child("lever_signs_root", signs.transform, Vector3.zero));
		Child("SpeedPointerRotationObject", hiFi.transform, new Vector3(0.6f, 0.2f, 1.45f));
		GameObject cup = Child("TeaCup", hiFi.transform, new Vector3(-0.8f, -0.4f, 1.2f));
		Box(cup, new Vector3(0.2f, 0.2f, 0.2f));
		cup.AddComponent<AudioSource>();
		cup.AddComponent<TeaCupController>();
		// the plain cab of the outside views keeps the two objects the lever and the speedometer look up in every view
		GameObject loFi = Child("CabinLoFi", cockpit.transform, Vector3.zero);
		// Same local positions as the hi-fi objects, so a lookup finds the same spot whichever cab
		// is active.
		Child("LeverRotationObject", loFi.transform, new Vector3(0f, -0.75f, 1.5f));
		Child("SpeedPointerRotationObject", loFi.transform, new Vector3(0.6f, 0.2f, 1.45f));
		// The lo-fi cab starts inactive and the hi-fi one active; the cabin controller gets both
		// below to swap them.
		loFi.SetActive(false);
		cabin.CabinHiFi = hiFi;
		cabin.CabinLoFi = loFi;

		// The dial sits at z 1.5, and its pointer object sits 0.05 nearer the cab camera, at z
		// 1.45.
		GameObject speedometer = Child("Speedometer", cockpit.transform, new Vector3(0.6f, 0.2f, 1.5f));
		Box(speedometer, new Vector3(0.3f, 0.3f, 0.02f));
		speedometer.AddComponent<SpeedometerController>();
		GameObject horn = Child("CockpitHornObject", cockpit.transform, new Vector3(-0.6f, 0.3f, 1.5f));
		Box(Child("HornPositionObject", horn.transform, Vector3.zero), new Vector3(0.2f, 0.2f, 0.05f));
		Child("SteamFxTop", horn.transform, new Vector3(0f, 0.2f, 0f));
		Child("SteamFxBottom", horn.transform, new Vector3(0f, 0.1f, 0f));
		Child("HornSteamFx", horn.transform, new Vector3(0f, 0.2f, 0f)).AddComponent<ParticleSystem>();
		Child("CockpitSteamLidObject", horn.transform, new Vector3(0f, 0.15f, 0f));
	}

	static void BuildCameras(Transform train)
	{
		new GameObject("SkyboxCamera").AddComponent<Camera>();
		// the chase camera waits ahead of the locomotive, looking back along the train
		Transform locomotive = train.Find("locomotive_joint/Locomotive");
		GameObject chase = new GameObject("3rdPersonCamera");
		chase.tag = "3rdPersonCamera";
		chase.AddComponent<Camera>();
		chase.AddComponent<AudioListener>();
		SmoothFollow follow = chase.AddComponent<SmoothFollow>();
		follow.target = locomotive;
		follow.followBehind = false;
		follow.distance = 10f;
		follow.height = 4f;
		// With the joint at the origin and the locomotive at z 2, and without rotation or scale,
		// the local point (0, 4, 10) gives the world position (0, 4, 12).
		chase.transform.position = locomotive.TransformPoint(0f, follow.height, follow.distance);
		// From (0, 4, 12) the camera looks at (0, 0, 2), back along -z and down at the locomotive.
		chase.transform.rotation = Quaternion.LookRotation(locomotive.position - chase.transform.position, locomotive.up);
		new GameObject("CameraController").AddComponent<CameraController>().FadeTexture = Texture("fade");

		// the camera button rides in the top right corner of the active view
		GameObject button = Child("CameraSwitchButton", chase.transform, new Vector3(1.5f, 1.1f, 2.5f));
		Box(button, new Vector3(0.4f, 0.4f, 0.05f));
		// The face must be the button's first child, because the button pulses and resets
		// GetChild(0); at zero scale nothing of it shows.
		Child("face", button.transform, Vector3.zero).transform.localScale = Vector3.zero;
		// The component comes last, so its Awake sees the final local position and the face child
		// already in place.
		button.AddComponent<CameraSwitchButton>();
	}

	static void BuildGui()
	{
		GameObject gui = new GameObject("GameGUI");
		gui.AddComponent<AudioSource>();
		// The three speed pieces share one anchor; each rect's x and y set where the piece starts,
		// and the base is 300 high against the handle's 50.
		GuiTexture("SpeedBase", gui.transform, 0.08f, 0.5f, new Rect(-40f, -150f, 80f, 300f), "speed_base");
		GuiTexture("SpeedHandle", gui.transform, 0.08f, 0.5f, new Rect(-40f, -150f, 80f, 50f), "speed_handle");
		GuiTexture("SpeedHandleKnob", gui.transform, 0.08f, 0.5f, new Rect(-60f, -150f, 40f, 50f), "speed_handle_knob");
		GameObject station = GuiTexture("StationButton", gui.transform, 1f, 0.75f, new Rect(-140f, -64f, 128f, 128f), "passenger_sign");
		station.AddComponent<AudioSource>();
		station.AddComponent<ThirdPersonStopButton>();
		GuiTexture("PauseButton", gui.transform, 0.95f, 0.92f, new Rect(-32f, -32f, 64f, 64f), "pause_button").AddComponent<PauseButton>();
		gui.AddComponent<Scaling>();
		gui.AddComponent<ThirdPersonSpeedLever>();

		GameObject pauseGui = new GameObject("PauseGUI");
		GuiTexture("PausePanel", pauseGui.transform, 0.5f, 0.5f, new Rect(-200f, -150f, 400f, 300f), "pause_panel");
		// The pause panel starts inactive; PauseController holds the only reference to it.
		pauseGui.SetActive(false);
		new GameObject("PauseController").AddComponent<PauseController>().pauseGUI = pauseGui;
	}

	// a rig turned towards the wagon: its camera at the origin, its platform objects placed in the camera's view
	static GameObject Rig(string name, Vector3 position, Vector3 target)
	{
		GameObject rig = new GameObject(name);
		rig.transform.position = position;
		// The rig's forward axis points at the target; for passenger station 1 that is along +x
		// and slightly down, so children at positive local z lie between camera and wagon.
		rig.transform.rotation = Quaternion.LookRotation(target - position);
		return rig;
	}

	static Camera StationCamera(Transform rig)
	{
		GameObject go = Child("StationCamera", rig, Vector3.zero);
		Camera cam = go.AddComponent<Camera>();
		// Station cameras and listeners start disabled, so at load only the train's cameras render
		// and listen.
		cam.enabled = false;
		go.AddComponent<AudioListener>().enabled = false;
		go.AddComponent<StationCamera>();
		return cam;
	}

	static GameObject PassengerStation(int number, Vector3 position)
	{
		GameObject rig = Rig("PassengerStation" + number, position, PassengerCarTarget);
		Camera cam = StationCamera(rig.transform);
		GameObject platform = Child("PassengerObject", rig.transform, Vector3.zero);
		// The spawner sits 4 ahead of the station camera, 1.2 to its left and 0.8 below.
		Box(Child("PassengerSpawner", platform.transform, new Vector3(-1.2f, -0.8f, 4f)), new Vector3(1f, 2f, 1f));
		rig.AddComponent<PassengerStationController>().StationCamera = cam;
		return rig;
	}

	static GameObject CargoStation(int number, Vector3 position)
	{
		GameObject rig = Rig("CargoStation" + number, position, CargoCarTarget);
		Camera cam = StationCamera(rig.transform);
		GameObject crane = Child("CargoCrane", Child("CraneGroup", rig.transform, Vector3.zero).transform, Vector3.zero);
		crane.AddComponent<CargoCrane>();
		// The crane button sits at the right and the touch area at the left, both 4 ahead of the
		// camera.
		GameObject button = Child("CargoCraneButton", crane.transform, new Vector3(1.2f, 0.9f, 4f));
		Box(button, new Vector3(0.8f, 0.8f, 0.1f));
		button.AddComponent<CargoCraneButton>();
		GameObject area = Child("CraneTouchArea", crane.transform, new Vector3(-1.2f, 0.6f, 4f));
		Box(area, new Vector3(1f, 1f, 0.5f));
		area.AddComponent<CraneTouchArea>();
		// The station's cargo starts hidden below the touch area.
		Shown(Child("StationCargo", crane.transform, new Vector3(-1.2f, -0.9f, 4f))).enabled = false;
		rig.AddComponent<CargoStationController>().StationCamera = cam;
		return rig;
	}

	// the island around the track: static ground, a swaying tree, scrolling water and a turning windmill, in the chase view
	static void BuildScenery(Transform train)
	{
		GameObject island = new GameObject("Island");
		GameObject ground = Child("Ground", island.transform, new Vector3(0f, -0.5f, 0f));
		ground.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		Shown(ground);
		GameObject tree = Child("Tree", island.transform, new Vector3(-4f, 0f, 0f));
		Shown(Child("crown", tree.transform, new Vector3(0f, 3f, 0f)));
		tree.AddComponent<SwayingObject>();
		GameObject water = Child("Water", island.transform, new Vector3(6f, -0.4f, -2f));
		Shown(water);
		// The rate has only an x part, so the water's texture scrolls along u alone.
		water.AddComponent<ScrollingUVs>().uvAnimationRate = new Vector2(0.1f, 0f);
		GameObject sails = Child("WindmillSails", island.transform, new Vector3(8f, 6f, -6f));
		sails.AddComponent<RotateObject>().Zspeed = 40;
		// StaticBatching is added after every island child exists.
		island.AddComponent<StaticBatching>();
	}
}
