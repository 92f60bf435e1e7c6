/*
 * Checks the train game's rules, against a running island built by TrainTests' helpers and against
 * a bare TouchManager. The track tests listen on Messenger for the nearing, stopped and leaving
 * messages while the train runs, and compare what was heard, in order, with the expected event
 * times and indices. The touch tests register Listener objects and replay taps, mouse presses,
 * drags and two-finger touches through Driver, checking who hears each gesture and in what order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;
using static TrainTests;

// The rules the train game's jobs rest on: the track events of a lap, a stop asked for from rest, the touch
// manager's gestures, priorities and consumption, and the signatures the island's messages are heard with.
public class TrainRulesTests
{
	[Fact]
	public void DispatcherAnnouncesAndLeavesEveryEventOfALapInOrderAndWrapsToTheFirst()
	{
		Island();
		List<string> heard = new List<string>();
		// Nearing carries the event's normalized track time and leaving carries its index, so each
		// event is named both ways.
		Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, (t, type) => heard.Add(string.Format(CultureInfo.InvariantCulture, "near {0:0.0000} {1}", t, type)));
		Messenger.addListener(MessageType.OnStoppedStation, () => heard.Add("stopped"));
		Messenger<int, TrackEventType>.addListener(MessageType.OnLeavingStation, (i, type) => heard.Add("leave " + i + " " + type));
		Tap(GuiLeverTop);
		// Past 1.02 the train has finished a whole lap and passed the first event again.
		WaitUntil(() => Run > 1.02f, 120f);
		// Each entry is index, normalized time and type; the last one, index 0 at 0.0107, is the
		// lap's first event heard again after wrapping.
		string[] events = { "1 0.1981 PassengerStation", "2 0.2561 CargoStation", "3 0.3560 CameraSwitch", "4 0.3933 CameraSwitch", "5 0.4200 CameraSwitch",
			"6 0.4746 PassengerStation", "7 0.6693 CargoStation", "8 0.7778 PassengerStation", "0 0.0107 CargoStation" };
		List<string> expected = new List<string>();
		foreach (string e in events)
		{
			string[] w = e.Split(' ');
			expected.Add("near " + w[1] + " " + w[2]);
			expected.Add("leave " + w[0] + " " + w[2]);
		}
		Assert.Equal(expected, heard);
	}

	[Fact]
	public void ATrainSetToStartBeforeTheFirstEventIsAnnouncedEveryEventFromThatOneOn()
	{
		Driver.Reset(Path.Combine(Path.GetTempPath(), "train-tests"));
		Driver.Output = null;
		Messenger.removeAllListeners();
		Program.Start("train");
		// the island as the host builds it, with the train's start time set to 0 in the inspector
		Driver.RegisterScene(Scenes.GameSceneName, () => { TrainIsland.Build(); Train.AnimationNormalizedTime = 0f; });
		Wait(1f);
		Tap(PlayButton);
		List<string> heard = new List<string>();
		Messenger<float, TrackEventType>.addListener(MessageType.OnNearingStation, (t, type) => heard.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.0000} {1}", t, type)));
		Tap(GuiLeverTop);
		WaitUntil(() => Run > 0.2f, 30f);
		Assert.Empty(Driver.Exceptions);
		// Event 0 is announced even though the train began ahead of it; nothing after 0.2 is
		// awaited.
		Assert.Equal(new[] { "0.0107 CargoStation", "0.1981 PassengerStation" }, heard);
	}

	[Fact]
	public void StopAskedForAtRestBumpsToTheSpeedThatCoversTheWayInTheTimeWindowThenStopsAtTheStation()
	{
		Island();
		// the train stands inside the first passenger station's approach
		Find("/Train").animation["run"].normalizedTime = 0.17f;
		WaitUntil(() => State == TrainState.Arriving, 1f);
		Wait(0.1f);
		Tap(GuiLeverBottom);
		float fastest = 0f;
		// The highest speed seen over 120 steps is the bump the stop request asked for.
		for (int i = 0; i < 120; i++) { Driver.Step(); fastest = Math.Max(fastest, Train.TrainSpeed); }
		// 2 × (100 s lap × 0.028081 of it) ÷ the 10 s window
		Assert.Equal(0.5616f, fastest, 3);
		WaitUntil(() => State == TrainState.Stopped, 20f);
		// The way is 0.198081 − 0.17 = 0.028081 of a lap, and the train must come to rest within
		// 5e-5 of the station's time.
		Assert.InRange(Run, 0.198081f - 5e-5f, 0.198081f + 5e-5f);
	}

	[Fact]
	public void EverySignalTheIslandPostsIsHeardWithThePostersArguments()
	{
		Island();
		// The messenger's private table maps each message to the delegate that its listeners were
		// added with.
		IDictionary table = (IDictionary)typeof(Messenger).Assembly.GetType("MessengerInternal").GetField("eventTable").GetValue(null);
		Dictionary<MessageType, Type> expected = new Dictionary<MessageType, Type> {
			{ MessageType.ChangeTargetTrainSpeed, typeof(OnMessageDelegate<float>) }, { MessageType.StopAtTime, typeof(OnMessageDelegate<float>) },
			{ MessageType.OnNearingStation, typeof(OnMessageDelegate<float, TrackEventType>) }, { MessageType.OnStoppedStation, typeof(OnMessageDelegate) },
			{ MessageType.OnLeavingStation, typeof(OnMessageDelegate<int, TrackEventType>) }, { MessageType.TrainBreakTime, typeof(OnMessageDelegate<double>) },
			{ MessageType.OnActiveCameraChanged, typeof(OnMessageDelegate<string>) }, { MessageType.SetFixedCamera, typeof(OnMessageDelegate<Camera, bool>) },
			{ MessageType.ShowSpeedLever, typeof(OnMessageDelegate<bool>) }, { MessageType.ShowCameraButton, typeof(OnMessageDelegate<bool>) },
			{ MessageType.ChangeActiveCamera, typeof(OnMessageDelegate) }, { MessageType.PulseButton, typeof(OnMessageDelegate) },
			{ MessageType.CloseDoor, typeof(OnMessageDelegate) }, { MessageType.PauseGame, typeof(OnMessageDelegate) } };
		// Exactly these fourteen messages are listened for, each with the expected delegate type.
		Assert.Equal(expected.Count, table.Count);
		foreach (KeyValuePair<MessageType, Type> e in expected) Assert.IsType(e.Value, table[e.Key]);
	}

	[Fact]
	public void AStationAskedToStopThatTheTrainRollsThroughShowsTheCameraButtonAgainOnEveryVisit()
	{
		Island();
		List<bool> shown = new List<bool>();
		Messenger<bool>.addListener(MessageType.ShowCameraButton, b => shown.Add(b));
		foreach (TrackEventController station in new TrackEventController[] {
			Find("PassengerStation1").GetComponent<PassengerStationController>(), Find("CargoStation2").GetComponent<CargoStationController>() })
		{
			// a visit with a stop, then one where the train rolls through the stop it was asked for
			station.Arriving();
			Messenger<float>.postMessage(MessageType.StopAtTime, 0.2f);
			station.Stopped();
			station.Departing();
			shown.Clear();
			station.Arriving();
			Messenger<float>.postMessage(MessageType.StopAtTime, 0.2f);
			station.Departing();
			// For both kinds of station, the second visit posts hide and then show.
			Assert.Equal(new[] { false, true }, shown);
		}
	}

	// a touch listener that writes down what it hears and answers whether it took it
	class Listener : MonoBehaviour
	{
		/// <summary>
		/// Shared by all the listeners of a test, so the order across them is kept.
		/// </summary>
		public List<string> heard;
		/// <summary>
		/// What every handler returns; true stops the gesture before it reaches lower listeners.
		/// </summary>
		public bool takes;
		/// <summary>
		/// Runs inside OnFingerDown before recording, so a test can change the listeners in the
		/// middle of a dispatch.
		/// </summary>
		public Action onDown;
		bool Hear(string what) { heard.Add(name + " " + what); return takes; }
		public bool OnFingerDown(int finger, Vector2 pos) { if (onDown != null) onDown(); return Hear("down"); }
		public bool OnFingerUp(int finger, Vector2 pos, float held) { return Hear("up"); }
		public bool OnTap(Vector2 pos) { return Hear("tap"); }
		public bool OnFingerDragBegin(int finger, Vector2 pos, Vector2 start) { return Hear("drag from " + start.x); }
		public bool OnFingerDragMove(int finger, Vector2 pos, Vector2 delta) { return Hear("move " + delta.x); }
		public bool OnFingerDragEnd(int finger, Vector2 pos) { return Hear("end"); }
		public bool OnPinchMove(Vector2 a, Vector2 b, float delta) { return Hear("pinch " + delta); }
	}

	static Listener Make(string name, List<string> heard, bool takes)
	{
		Listener l = new GameObject(name).AddComponent<Listener>();
		l.heard = heard;
		l.takes = takes;
		return l;
	}

	static List<string> Touches()
	{
		// A bare world with only a TouchManager and no island.
		Driver.Reset(Path.Combine(Path.GetTempPath(), "train-tests"));
		Driver.Output = null;
		new GameObject("TouchManager").AddComponent<TouchManager>();
		return new List<string>();
	}

	[Fact]
	public void TouchesGoHighestPriorityFirstUntilOneTakesThemSkippingDestroyedAndRemovedListeners()
	{
		List<string> heard = Touches();
		Listener low = Make("low", heard, true), gui = Make("gui", heard, false), controls = Make("controls", heard, true);
		TouchManager.AddListener(GESTURE_TYPES.FINGER_DOWN, low);
		TouchManager.AddListener(TouchType.Tap, gui);
		// gui is added twice, through the tap type and at priority 4, yet it is heard only once
		// per gesture.
		TouchManager.AddListener(3, controls);
		TouchManager.AddListener(4, gui);
		Tap(new Vector2(10, 10));
		// gui, the highest, hears each gesture first and passes it on; controls takes it, so low
		// is never heard.
		Assert.Equal(new[] { "gui down", "controls down", "gui up", "controls up", "gui tap", "controls tap" }, heard);
		heard.Clear();
		UnityEngine.Object.Destroy(controls.gameObject);
		Driver.Step();
		// With controls destroyed, low would be next in line; gui removes it during the press, and
		// low hears nothing.
		gui.onDown = () => TouchManager.RemoveListener(low);
		// without touches the mouse is finger 0
		Driver.MouseDown(10, 10);
		Driver.Step();
		Driver.MouseUp(10, 10);
		Driver.Step();
		Assert.Equal(new[] { "gui down", "gui up", "gui tap" }, heard);
	}

	[Fact]
	public void MovesPastTheThresholdDragInsteadOfTappingAndTwoFingersPinch()
	{
		List<string> heard = Touches();
		TouchManager.AddListener(1, Make("l", heard, false));
		// 30 pixels over three steps passes the threshold, so a drag begins at x 100 and two moves
		// of 10 follow, then the end and the up, with no tap.
		Do("drag 100 100 130 100 3");
		Assert.Equal(new[] { "l down", "l drag from 100", "l move 10", "l move 10", "l end", "l up" }, heard.GetRange(0, 6));
		Assert.Equal(6, heard.Count);
		heard.Clear();
		Driver.Touch(0, TouchPhase.Began, 100, 100);
		Driver.Touch(1, TouchPhase.Began, 200, 100);
		Driver.Step();
		Driver.Touch(1, TouchPhase.Moved, 230, 100);
		Driver.Step();
		// Finger 1 moving from 200 to 230 stretches the gap from 100 to 130, a pinch delta of 30.
		Assert.Contains("l pinch 30", heard);
	}
}
