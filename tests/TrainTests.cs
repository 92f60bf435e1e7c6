/*
 * Plays the train game end to end by sending typed commands to the host through Program.Command,
 * then reading scene objects, components and audio sources back to check their state. Island
 * resets the host, the message listeners and the random seed, and walks through the intro and
 * menu, so each test starts from the same island. Tap, Drag and Wait only format commands, and
 * WaitUntil advances the Driver one frame at a time. The finder properties look objects up by path
 * on every read. Stations are reached by driving until the TrackEventsDispatcher reports Arriving,
 * then lowering a lever until it reports Stopped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The train game from the host: the intro and menu, driving, stations, passengers, cargo, horn, views, pause and
// music, each driven with the host's typed commands at the screen points the island's views show them.
public class TrainTests
{
	// screen points (1024 x 768) of what the views show
	internal static readonly Vector2 PlayButton = new Vector2(512, 307), ForParents = new Vector2(901, 61), PauseButton = new Vector2(973, 707);
	/// <summary>
	/// A tap at the top of the GUI lever gives full speed, and a tap at the bottom brings the train
	/// to a stop at the nearing station.
	/// </summary>
	internal static readonly Vector2 GuiLeverTop = new Vector2(82, 500), GuiLeverBottom = new Vector2(82, 230);
	static readonly Vector2 CameraButton = new Vector2(911, 677), HornBlower = new Vector2(512, 546);
	static readonly Vector2 CabLever0 = new Vector2(379, 162), CabLever1 = new Vector2(468, 162), CabLever3 = new Vector2(645, 162);
	static readonly Vector2 CabHorn = new Vector2(246, 517), Speedometer = new Vector2(778, 473);
	static readonly Vector2 WaitingPassenger = new Vector2(312, 251), Car = new Vector2(512, 371), CraneButton = new Vector2(711, 534);
	/// <summary>
	/// The seats of the cab's four buttons as each station's view shows them; a seat number n maps
	/// to index n - 1.
	/// </summary>
	static readonly Vector2[] Station1Seats = { new Vector2(411, 497), new Vector2(478, 497), new Vector2(546, 497), new Vector2(613, 497) };
	static readonly Vector2[] Station2Seats = { new Vector2(421, 495), new Vector2(484, 496), new Vector2(539, 498), new Vector2(588, 499) };
	/// <summary>
	/// Values of the run animation's normalizedTime where the train comes to rest at the first
	/// passenger stop and the second cargo stop; the tests allow 5e-5 either side.
	/// </summary>
	const float Passenger1Time = 0.198081f, Cargo2Time = 0.256117f;

	// ---- driving the host ----
	internal static void Do(string format, params object[] args) { Program.Command(string.Format(CultureInfo.InvariantCulture, format, args)); }
	/// <summary>
	/// The press and release come at the same point, so the host sees a tap with no movement.
	/// </summary>
	internal static void Tap(Vector2 p) { Do("press {0} {1}", p.x, p.y); Do("release {0} {1}", p.x, p.y); }
	internal static void Drag(Vector2 a, Vector2 b) { Do("drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y); }
	internal static void Wait(float seconds) { Do("wait {0}", seconds); }

	internal static void WaitUntil(Func<bool> done, float seconds)
	{
		// The condition is checked before each step, so a condition that already holds advances no
		// frame; otherwise frames of Driver.FrameTime are stepped until it holds or the time is
		// used up.
		for (float t = 0f; !done() && t < seconds; t += Driver.FrameTime) Driver.Step();
		// The condition is checked again here, so running out of time fails the test with the time
		// limit in the message.
		Assert.True(done(), "not reached within " + seconds + " s");
	}

	// through the intro and the menu's Play button into the island; a change given is made to the host's island as
	// its scene file could hold it
	internal static void Island(Action change = null)
	{
		// Each test gets a fresh host rooted in the same temp folder.
		Driver.Reset(Path.Combine(Path.GetTempPath(), "train-tests"));
		Driver.Output = null;
		// Messenger listeners are static and would carry counters over from earlier tests, so they
		// are all removed before new ones are added.
		Messenger.removeAllListeners();
		// A fixed seed makes passenger spawns repeat from run to run, which the seat and spawner
		// counts depend on.
		UnityEngine.Random.seed = 6;
		Assert.Equal("intro", Program.Start("train"));
		// The builder has to be registered before Play loads the island, so that the change is
		// applied right after TrainIsland.Build.
		if (change != null) Driver.RegisterScene(Scenes.GameSceneName, () => { TrainIsland.Build(); change(); });
		// The first wait lets the menu come up before Play is tapped; the second lets the island
		// load.
		Wait(1f);
		Tap(PlayButton);
		Wait(1f);
	}

	internal static GameObject Find(string path) { return GameObject.Find(path); }
	internal static TrainController Train { get { return Find("/Train").GetComponent<TrainController>(); } }
	/// <summary>
	/// The run animation's normalized time serves as the train's position along the track; it rises
	/// only while the train moves.
	/// </summary>
	internal static float Run { get { return Find("/Train").animation["run"].normalizedTime; } }
	internal static TrainState State { get { return Find("TrackEvents").GetComponent<TrackEventsDispatcher>().CurrentState; } }
	static SeatButton Seat(int i) { return Find("button" + i).transform.GetChild(0).GetComponent<SeatButton>(); }
	static AudioSource Sound(string name) { return Find("Train/locomotive_joint/TrainSounds/" + name).audio; }
	/// <summary>
	/// DeltaAngle turns the 0..360 euler value into -180..180, so a small turn to the left reads as
	/// -10 rather than 350.
	/// </summary>
	static float Yaw(string path) { return Mathf.DeltaAngle(0f, Find(path).transform.localEulerAngles.y); }

	// full speed on the GUI lever until the next station nears, then the lever at the bottom
	static void DriveUntilArriving() { Tap(GuiLeverTop); WaitUntil(() => State == TrainState.Arriving, 30f); }
	/// <summary>
	/// The bottom point is a parameter because a stop is made with the GUI lever from outside or
	/// with lever notch 0 from the cab.
	/// </summary>
	static void StopAtStation(Vector2 bottom) { Tap(bottom); WaitUntil(() => State == TrainState.Stopped, 15f); }
	// out of the station view into the cab, lever up, until the station is behind
	static void LeaveFromCab() { Tap(CameraButton); Tap(CabLever3); WaitUntil(() => State == TrainState.Inbetween, 15f); }

	[Fact]
	public void IntroPlaysTheMovieThenTheMenuOpensForParentsAndPlayLoadsTheIsland()
	{
		// Only the menu is checked here, so the seed and listeners are not reset as Island does.
		Driver.Reset(Path.Combine(Path.GetTempPath(), "train-tests"));
		Driver.Output = null;
		Program.Start("train");
		Assert.Contains(Driver.Log, l => l.StartsWith("Handheld.PlayFullScreenMovie: "));
		Assert.Equal("start_menu", Driver.LoadedScene);
		Wait(1f);
		Tap(ForParents);
		// For Parents only logs an OpenURL call, and the menu scene stays loaded.
		Assert.Contains("OpenURL: http://company.example/for-parents-train-android/?in_app=true", Driver.Log);
		Assert.Equal("start_menu", Driver.LoadedScene);
		Tap(PlayButton);
		Assert.Equal("island", Driver.LoadedScene);
		Assert.NotNull(Find("/Train"));
	}

	[Fact]
	public void GuiLeverSetsTheSpeedThatMovesTheTrainAndTurnsTheWheelsWhileTheCabLeverAndNeedleFollow()
	{
		Island();
		Tap(GuiLeverTop);
		Wait(3f);
		TrainController train = Train;
		Assert.InRange(train.TrainSpeed, 0.99f, 1f);
		// After 3 s at full speed, run has advanced to between 0.07 and 0.08.
		Assert.InRange(Run, 0.07f, 0.08f);
		// the handle slid up to the top of its travel
		Assert.Equal((int)(0.999f * 237f * Utils.Scale - 168f * Utils.Scale), (int)Find("SpeedHandle").guiTexture.pixelInset.y);
		// Wheel spin speed is the train speed times each wheel factor, compared to 3 decimals.
		Assert.Equal(train.TrainSpeed * train.WagonsWheelSpeed, GameObject.FindGameObjectsWithTag("Wheels")[0].animation["spin"].speed, 3);
		Assert.Equal(train.TrainSpeed * train.LocomotiveWheelSpeed, Find("locomotive_wheels").animation["spin"].speed, 3);
		// the cab's lever and the speedometer's needle mirror the speed in the outside view
		Assert.Equal(333f, Find("LeverRotationObject").transform.localEulerAngles.z, 0);
		// The needle angle is -20 + 223 × speed, so full speed puts it at 203°. Comparing
		// quaternion angles avoids euler wrap-around.
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, -20f + 223f * train.TrainSpeed, 0f), Find("SpeedPointerRotationObject").transform.localRotation) < 0.5f);
	}

	[Fact]
	public void CabLeverSetsTheSpeedByDragOrTapAndTheGuiHandleFollows()
	{
		Island();
		Tap(CameraButton);
		// A drag from notch 0 to notch 3 selects full speed.
		Drag(CabLever0, CabLever3);
		Wait(3f);
		Assert.InRange(Train.TrainSpeed, 0.99f, 1f);
		// The handle travels from -168 × Scale to 69 × Scale, a range of 237 × Scale.
		float levelMin = -168f * Utils.Scale, levelMax = 69f * Utils.Scale;
		Assert.Equal((int)levelMax, (int)Find("/GameGUI").transform.Find("SpeedHandle").guiTexture.pixelInset.y);
		Tap(CabLever1);
		Wait(3f);
		Assert.InRange(Train.TrainSpeed, 0.33f, 0.34f);
		// At notch 1 the speed is a third. With Scale 1 that gives 0.333 × 237 - 168 = -89.079,
		// which int truncates to -89 on both sides of the comparison.
		Assert.Equal((int)(0.333f * (levelMax - levelMin) + levelMin), (int)Find("/GameGUI").transform.Find("SpeedHandle").guiTexture.pixelInset.y);
	}

	[Fact]
	public void NearingAStationRaisesTheSignsAndTheLeverAtTheBottomStopsTheTrainThere()
	{
		Island();
		Tap(CameraButton);
		Tap(CabLever3);
		WaitUntil(() => State == TrainState.Arriving, 30f);
		// One more frame lets the sign animation start after the state change.
		Driver.Step();
		GameObject signs = Find("station_signs");
		Assert.True(signs.animation.IsPlaying("passenger_sign_on"));
		HashSet<float> blink = new HashSet<float>();
		// Over 60 frames the red channel of the signs only ever takes 0.5 and 1, which shows they
		// blink between two colours.
		for (int i = 0; i < 60; i++) { Driver.Step(); blink.Add(signs.transform.Find("lever_signs_root").renderer.material.color.r); }
		Assert.Equal(new HashSet<float> { 0.5f, 1f }, blink);
		// outside, the GUI's station button slides in with the passenger sign
		Tap(CameraButton);
		GUITexture stationButton = Find("/GameGUI/StationButton").guiTexture;
		Assert.True(stationButton.enabled);
		Assert.Equal(1f, stationButton.transform.position.x);
		Assert.Equal("passenger_sign-hd", stationButton.texture.name);
		StopAtStation(GuiLeverBottom);
		Assert.Equal(0f, Train.TrainSpeed);
		Assert.InRange(Run, Passenger1Time - 5e-5f, Passenger1Time + 5e-5f);
		Assert.Equal(CameraType.Fixed, CameraController.currentCameraType);
		// The station button hides again a second after the stop.
		Wait(1f);
		Assert.False(stationButton.enabled);
	}

	[Fact]
	public void PassengersBoardByPassengerOrCarAndGetOutFromAnOccupiedSeatThenItIsTimeToGo()
	{
		Island();
		int pulses = 0;
		// PulseButton is counted once for each passenger who boards.
		Messenger.addListener(MessageType.PulseButton, () => pulses++);
		DriveUntilArriving();
		StopAtStation(GuiLeverBottom);
		Transform spawner1 = Find("PassengerStation1/PassengerObject/PassengerSpawner").transform;
		// The waiting passenger's name is taken before it leaves the spawner, to match it against
		// the seat later.
		string boarder = spawner1.GetChild(0).name;
		Tap(WaitingPassenger);
		Wait(5f);
		Assert.Equal(0, spawner1.childCount);
		// Seat numbers are 1-based, so the index found is shifted by one.
		int seat = Array.FindIndex(new[] { 1, 2, 3, 4 }, i => Seat(i).getState() == SeatButton.occupied) + 1;
		Assert.Equal(boarder, Seat(seat).passengerName);
		Assert.Equal(1, pulses);
		LeaveFromCab();
		Transform spawner2 = Find("PassengerStation2/PassengerObject/PassengerSpawner").transform;
		Assert.Equal(1, spawner2.childCount);
		// Arriving alone would also match the cargo stop on the way; a run above 0.43 waits for
		// passenger station 2 further on.
		WaitUntil(() => State == TrainState.Arriving && Run > 0.43f, 40f);
		// After LeaveFromCab the view is still the cab, so notch 0 of the cab lever stops the
		// train.
		StopAtStation(CabLever0);
		Wait(2f);
		// the occupied seat lets its passenger out at the next station
		Tap(Station2Seats[seat - 1]);
		Wait(0.5f);
		// While the passenger walks out, the seat is willBeVacant and the spawner briefly holds
		// two children; after 3 s the seat is vacant and one child remains.
		Assert.Equal(SeatButton.willBeVacant, Seat(seat).getState());
		Assert.Equal(2, spawner2.childCount);
		Wait(3f);
		Assert.Equal(SeatButton.vacant, Seat(seat).getState());
		Assert.Equal(1, spawner2.childCount);
		// Tapping the car boards the remaining waiting passenger, which pulses the button a second
		// time.
		Tap(Car);
		Wait(5f);
		Assert.Equal(0, spawner2.childCount);
		Assert.Equal(2, pulses);
		LeaveFromCab();
		// Leaving stocks the next passenger station with one waiting passenger.
		Assert.Equal(1, Find("PassengerStation3/PassengerObject/PassengerSpawner").transform.childCount);
	}

	[Fact]
	public void CraneButtonShowsAtACargoStopAndLoadsThenUnloadsTheCargo()
	{
		Island();
		Tap(GuiLeverTop);
		// A run above 0.2 skips the first passenger stop, whose stop position is near 0.198, so
		// the train stops at cargo station 2.
		WaitUntil(() => State == TrainState.Arriving && Run > 0.2f, 40f);
		StopAtStation(GuiLeverBottom);
		Assert.InRange(Run, Cargo2Time - 5e-5f, Cargo2Time + 5e-5f);
		Wait(2f);
		AudioSource music = Find("MusicController").audio;
		Assert.Equal("music_cargo_station", music.clip.name);
		Transform crane = Find("CargoStation2/CraneGroup/CargoCrane").transform;
		Transform face = crane.Find("CargoCraneButton").GetChild(0);
		// The crane button's face is at full scale while stopped and shrinks to zero once the
		// train has left.
		Assert.Equal(Vector3.one, face.localScale);
		Renderer onTrain = Find("TrainCargo").GetComponent<CargoControl>().currentCargo.renderer, onPlatform = crane.Find("StationCargo").renderer;
		Assert.True(onPlatform.enabled);
		// The crane button toggles: the first tap loads the cargo and the second unloads it,
		// swapping which renderer is shown.
		Tap(CraneButton);
		Assert.True(Train.HasCargo);
		Assert.True(onTrain.enabled);
		Assert.False(onPlatform.enabled);
		Tap(CraneButton);
		Assert.False(Train.HasCargo);
		Assert.False(onTrain.enabled);
		Assert.True(onPlatform.enabled);
		LeaveFromCab();
		Wait(1.5f);
		Assert.Equal(Vector3.zero, face.localScale);
		Assert.True(Find("CargoStation3/CraneGroup/CargoCrane/StationCargo").renderer.enabled);
		// the station tune gives way to the travel tune, as after a passenger station
		Wait(2f);
		Assert.Equal("music_train", music.clip.name);
	}

	[Fact]
	public void HornSoundsFromTheOutsideBlowerAndFollowsTheCabHandle()
	{
		Island();
		int honks = 0;
		Messenger.addListener(MessageType.HornWasHonked, () => honks++);
		AudioSource horn = Sound("WhistleSound");
		Assert.False(horn.isPlaying);
		Tap(HornBlower);
		// the horn eases in: still low a tenth of a second into its half-second ramp
		Wait(0.1f);
		// The pitch reads between 1.08 and 1.12 after a tenth of a second, and above 1.2 once the
		// ramp is done.
		Assert.InRange(horn.pitch, 1.08f, 1.12f);
		Wait(0.8f);
		Assert.True(horn.isPlaying);
		Assert.True(horn.pitch > 1.2f);
		Wait(2f);
		Assert.False(horn.isPlaying);
		Tap(CameraButton);
		Do("press {0} {1}", CabHorn.x, CabHorn.y);
		// Ten moves of 10 px pull the cab handle 100 px down, which gives full volume and moves
		// the handle object to -0.28.
		for (int i = 1; i <= 10; i++) Do("move {0} {1}", CabHorn.x, CabHorn.y - 10 * i);
		Assert.True(horn.isPlaying);
		Assert.Equal(1f, horn.volume, 2);
		Assert.Equal(-0.28f, Find("HornPositionObject").transform.localPosition.y, 3);
		Do("release {0} {1}", CabHorn.x, CabHorn.y - 100);
		Wait(0.5f);
		Assert.False(horn.isPlaying);
		Assert.Equal(0f, Find("HornPositionObject").transform.localPosition.y, 3);
		// One honk comes from the outside blower and one from the cab handle.
		Assert.Equal(2, honks);
	}

	[Fact]
	public void CameraButtonSwitchesViewsAndDragsLookAroundInTheCabAndAtAStation()
	{
		Island();
		Tap(CameraButton);
		Assert.Equal(CameraType.FirstPerson, CameraController.currentCameraType);
		Assert.True(CameraController.FirstPersonCamera.enabled);
		Assert.False(CameraController.ThirdPersonCamera.enabled);
		GameObject hiFi = Find("CabinHiFi");
		Assert.True(hiFi.activeInHierarchy);
		// The switch button is reparented to the first-person camera so that it shows in the cab.
		Assert.Equal(CameraController.FirstPersonCamera.transform, Find("CameraSwitchButton").transform.parent);
		// a tap on the speedometer shakes the needle
		Quaternion needle = Find("SpeedPointerRotationObject").transform.localRotation;
		Tap(Speedometer);
		Wait(0.1f);
		Assert.True(Quaternion.Angle(needle, Find("SpeedPointerRotationObject").transform.localRotation) > 0.1f);
		Drag(new Vector2(600, 300), new Vector2(700, 300));
		// A 100 px drag to the right turns the view left (negative yaw), and the view eases back
		// to straight ahead within 4 s.
		Assert.True(Yaw("1stPersonCamera") < -3f);
		Wait(4f);
		Assert.Equal(0f, Yaw("1stPersonCamera"), 1);
		Tap(CameraButton);
		Assert.Equal(CameraType.ThirdPerson, CameraController.currentCameraType);
		Assert.False(hiFi.activeInHierarchy);
		DriveUntilArriving();
		StopAtStation(GuiLeverBottom);
		Drag(new Vector2(600, 300), new Vector2(700, 300));
		Assert.True(Yaw("PassengerStation1/StationCamera") < -5f);
		Wait(3f);
		Assert.Equal(0f, Yaw("PassengerStation1/StationCamera"), 1);
	}

	[Fact]
	public void BackFromTheCabTheStationViewCountsAsTheFixedCameraSoTheButtonPulsesWhenThePassengerIsIn()
	{
		Island();
		int pulses = 0;
		Messenger.addListener(MessageType.PulseButton, () => pulses++);
		DriveUntilArriving();
		StopAtStation(GuiLeverBottom);
		Tap(CameraButton);
		// Tapping into the cab and back out must return to the station camera as Fixed, or the
		// boarding would not pulse the button.
		Tap(CameraButton);
		Assert.True(Find("PassengerStation1/StationCamera").camera.enabled);
		Assert.Equal(CameraType.Fixed, CameraController.currentCameraType);
		Tap(WaitingPassenger);
		Wait(5f);
		Assert.Equal(1, pulses);
	}

	[Fact]
	public void StationCameraTurnedSlightlyLeftAndUpInTheSceneKeepsThatViewAndReturnsToItAfterADrag()
	{
		const string view = "PassengerStation1/StationCamera";
		// The change turns the station camera in the scene; after a drag, the view settles back to
		// this rotation rather than to zero.
		Island(() => Find(view).transform.localRotation = Quaternion.Euler(-5f, -10f, 0f));
		DriveUntilArriving();
		StopAtStation(GuiLeverBottom);
		Assert.Equal(-10f, Yaw(view), 1);
		Assert.Equal(-5f, Mathf.DeltaAngle(0f, Find(view).transform.localEulerAngles.x), 1);
		Drag(new Vector2(600, 300), new Vector2(700, 300));
		Assert.True(Yaw(view) < -12f);
		Wait(3f);
		Assert.Equal(-10f, Yaw(view), 1);
		Assert.Equal(-5f, Mathf.DeltaAngle(0f, Find(view).transform.localEulerAngles.x), 1);
	}

	[Fact]
	public void PauseButtonStopsTimeWithTheMenuInAndResumesWithItOut()
	{
		Island();
		Tap(GuiLeverTop);
		Wait(1f);
		Tap(PauseButton);
		// With timeScale at zero the run position stays the same through the 1.5 s wait, and the
		// pause menu slides in to x 0.
		Assert.Equal(0f, Time.timeScale);
		float run = Run;
		Wait(1.5f);
		Assert.Equal(run, Run);
		Assert.Equal(0f, Find("PauseGUI").transform.position.x, 3);
		Tap(PauseButton);
		Assert.Equal(1f, Time.timeScale);
		Wait(1f);
		// A second after resuming, the pause menu object is gone.
		Assert.Null(Find("PauseGUI"));
		Assert.True(Run > run);
	}

	[Fact]
	public void MusicFadesForTheStopPlaysTheStationTuneAndReturnsToTheTravelTuneOnLeaving()
	{
		Island();
		AudioSource music = Find("MusicController").audio;
		Assert.Equal("music_train", music.clip.name);
		Assert.True(music.isPlaying);
		DriveUntilArriving();
		Tap(GuiLeverBottom);
		// Six seconds after the lever goes to the bottom, the travel tune has faded to silence.
		Wait(6f);
		Assert.Equal(0f, music.volume);
		WaitUntil(() => State == TrainState.Stopped, 15f);
		Wait(2f);
		Assert.Equal("music_passenger_station", music.clip.name);
		Assert.True(music.isPlaying);
		LeaveFromCab();
		// Seven seconds after leaving, the travel tune plays again at volume 0.17.
		Wait(7f);
		Assert.Equal("music_train", music.clip.name);
		Assert.Equal(0.17f, music.volume, 2);
	}
}
