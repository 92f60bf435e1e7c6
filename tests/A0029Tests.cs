/*
 * Drives the A0029 scenes through the host's Driver and Program commands, checking renderer alpha
 * and texture names, PlayerPrefs, Driver.Log and Driver.Exceptions. Every test first calls Reset,
 * which points the driver at a data folder and clears the listed classes' static instance fields
 * by reflection. It then calls Start, which registers the scenes, loads one and runs a single
 * step. Input is sent as press, move, release and drag commands at screen points.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The A0029 cogwheel game through the host: the info screen over the intro (languages, difficulty toggle, the
// child-locked social link), cogwheels, the credits exit through the transit scene, and the fades.
public class A0029Tests
{
	// screen points of the scene's buttons (76.8 pixels a unit, the origin at 512, 384)
	const string Swedish = "608 672", German = "704 672", English = "800 672", Toggle = "608 192", Social = "800 192";
	/// <summary>
	/// A screen point maps to world ((x - 512) / 76.8, (y - 384) / 76.8), so Wheel1 at 128, 576 is
	/// the world point (-5, 2.5).
	/// </summary>
	const string Close = "320 96", Wheel1 = "128 576", Empty = "512 500";

	/// <summary>
	/// With no folder given, each test gets a new GUID-named temp folder, so its PlayerPrefs start
	/// empty. Passing Driver.DataFolder keeps what the last run stored.
	/// </summary>
	static void Reset(string folder = null)
	{
		// Each listed type needs a non-public static field named instance, or GetField returns
		// null and SetValue throws.
		Driver.Reset(folder ?? Path.Combine(Path.GetTempPath(), "a0029-test-" + System.Guid.NewGuid().ToString("N")));
		// the program starts fresh: no singletons, and no input handlers of the last test's objects
		foreach (System.Type t in new[] { typeof(InputManager), typeof(A0029_GameControl), typeof(A0029_Settings), typeof(A0029_LevelManager), typeof(A0029_Cogwheel), typeof(CreditsEventManager) })
			t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	static void Start(string scene)
	{
		A0029Scenes.Register();
		Driver.LoadScene(scene);
		Driver.Step();
	}

	/// <summary>
	/// Press and release go to the same point with no wait between them.
	/// </summary>
	static void Tap(string point) { Program.Command("press " + point); Program.Command("release " + point); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static float Alpha(string name) { return Find(name).renderer.material.color.a; }
	static Vector3 Position(string name) { return Find(name).transform.position; }

	/// <summary>
	/// Checks that only the chosen language's text object exists, that the chosen button is fully
	/// opaque and that the other two buttons sit at half alpha.
	/// </summary>
	static void AssertLanguageShown(string code, string button)
	{
		foreach (string c in new[] { "sv", "de", "en" }) Assert.Equal(c == code, Find(c) != null);
		foreach (string b in new[] { "Swedish", "German", "English" }) Assert.Equal(b == button ? 1f : 0.5f, Alpha(b));
	}

	[Fact]
	public void StartFadesInAndShowsTheStoredLanguageAndToggle()
	{
		Reset();
		// Both prefs are stored before Start, so they are already there when the scene loads.
		PlayerPrefs.SetInt("A0029_Language", (int)A0029_Language.de);
		PlayerPrefs.SetInt("A0029_AllowFakeComponents", 0);
		Start("A0029_InfoScreen");
		Driver.Wait(0.5f);
		// Half a second in, FadeQuad2 should be partway through its fade.
		Assert.InRange(Alpha("FadeQuad2"), 0.3f, 0.7f);
		AssertLanguageShown("de", "German");
		Assert.False(A0029_Settings.Instance.allowFakeComponents);
		Assert.Equal("toggleOff", Find("_ToggleButton").renderer.material.mainTexture.name);
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void LanguageButtonsChangeTextAndSelectionAndAreStored()
	{
		Reset();
		Start("A0029_InfoScreen");
		// With no stored language, English is shown.
		AssertLanguageShown("en", "English");
		Tap(Swedish);
		AssertLanguageShown("sv", "Swedish");
		Tap(German);
		AssertLanguageShown("de", "German");
		// The default of -1 tells a missing key apart from a stored value.
		Assert.Equal((int)A0029_Language.de, PlayerPrefs.GetInt("A0029_Language", -1));
		// read back at the next start
		Reset(Driver.DataFolder);
		Start("A0029_InfoScreen");
		Assert.Equal(A0029_Language.de, A0029_Settings.Instance.language);
	}

	[Fact]
	public void DifficultyToggleFlipsShowsItsStateAndIsStored()
	{
		Reset();
		Start("A0029_InfoScreen");
		Tap(Toggle);
		// Reset leaves no stored value and one tap shows it off, so the toggle starts on.
		Assert.Equal("toggleOff", Find("_ToggleButton").renderer.material.mainTexture.name);
		Assert.Equal(0, PlayerPrefs.GetInt("A0029_AllowFakeComponents", -1));
		Tap(Toggle);
		Assert.Equal("toggleOn", Find("_ToggleButton").renderer.material.mainTexture.name);
		Assert.True(A0029_Settings.Instance.allowFakeComponents);
		Assert.Equal(1, PlayerPrefs.GetInt("A0029_AllowFakeComponents", -1));
	}

	[Fact]
	public void SocialButtonOpensItsAddressOnlyAfterATwoSecondHold()
	{
		Reset();
		Start("A0029_InfoScreen");
		Program.Command("press " + Social);
		// A one-second hold, released, is too short: nothing opens and the lock text stays hidden.
		Driver.Wait(1f);
		Program.Command("release " + Social);
		Driver.Wait(2f);
		Assert.DoesNotContain(Driver.Log, l => l.Contains("OpenURL"));
		Assert.False(Find("ChildLockText").renderer.enabled);
		Program.Command("press " + Social);
		// At 0.25 s into the second hold the child-lock text is already showing. At 2.25 s the
		// address has opened and the text is hidden again, though the button is never released.
		Driver.Wait(0.25f);
		Assert.True(Find("ChildLockText").renderer.enabled);
		Driver.Wait(2f);
		Assert.Contains(Driver.Log, l => l.StartsWith("OpenURL: http://www.facebook.com/"));
		Assert.False(Find("ChildLockText").renderer.enabled);
	}

	[Fact]
	public void ReleaseSlidOffAButtonStillLetsItGo()
	{
		Reset();
		Start("A0029_InfoScreen");
		// the held social button, slid off and let go early, opens nothing
		Program.Command("press " + Social);
		Driver.Wait(0.5f);
		// The pointer leaves the social button before the release.
		Program.Command("move 100 100");
		Program.Command("release 100 100");
		Driver.Wait(2f);
		Assert.DoesNotContain(Driver.Log, l => l.Contains("OpenURL"));
		// the toggle, slid off, toggles at the next tap
		Program.Command("press " + Toggle);
		Program.Command("move " + Empty);
		Program.Command("release " + Empty);
		// The toggle starts on, and the press released off the button already shows it off; the
		// tap that follows turns it back on.
		Assert.Equal("toggleOff", Find("_ToggleButton").renderer.material.mainTexture.name);
		Tap(Toggle);
		Assert.Equal("toggleOn", Find("_ToggleButton").renderer.material.mainTexture.name);
		// A tap on empty space after all this must not throw.
		Tap(Empty);
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void CogwheelFollowsADragUnlessTheInfoScreenIsOpen()
	{
		Reset();
		Start("A0029_InfoScreen");
		Program.Command("drag " + Wheel1 + " 512 384");
		// While the info screen is open, the drag leaves the wheel at Wheel1's own world point,
		// (-5, 2.5).
		Assert.Equal(new Vector3(-5f, 2.5f, 0f), Position("Cogwheel1"));
		Driver.LoadScene("A0029_IntroScreen");
		Driver.Step();
		Program.Command("press " + Wheel1);
		Program.Command("move 300 500");
		// 300, 500 maps to (-212 / 76.8, 116 / 76.8), roughly (-2.76, 1.51), so the wheel sits
		// under the pointer.
		Assert.True(Vector3.Distance(new Vector3(-212f / 76.8f, 116f / 76.8f, 0f), Position("Cogwheel1")) < 1e-3f);
		Program.Command("release 512 384");
		// let go: a later move of the pointer leaves it
		Program.Command("move 700 700");
		Assert.True(Vector3.Distance(new Vector3(-212f / 76.8f, 116f / 76.8f, 0f), Position("Cogwheel1")) < 1e-3f);
	}

	// a piece that records the deltas it is released with
	class ReleaseRecorder : A0029_UserInputHandler
	{
		public List<Vector3> releases = new List<Vector3>();
		public override void OnRelease(Vector3 delta) { releases.Add(delta); }
	}

	[Fact]
	public void TapAfterADragIsReleasedWithNoDelta()
	{
		Reset();
		Start("A0029_IntroScreen");
		GameObject piece = new GameObject("Piece");
		// World (2.5, -2.5) is the screen point 704, 192, because 2.5 x 76.8 = 192.
		piece.transform.position = new Vector3(2.5f, -2.5f, 0f);
		// The collider is what lets the pointer hit the piece.
		piece.AddComponent<BoxCollider>();
		ReleaseRecorder recorder = piece.AddComponent<ReleaseRecorder>();
		Program.Command("drag " + Wheel1 + " 512 384");
		Tap("704 192");
		// A single release with a zero delta shows that the earlier drag's movement does not carry
		// over into the tap.
		Assert.Equal(new[] { Vector3.zero }, recorder.releases);
	}

	[Fact]
	public void ClosingTheCreditsGoesThroughTheTransitSceneToTheIntroKeepingFadeAndGameControl()
	{
		Reset();
		Start("A0029_InfoScreen");
		A0029_GameControl control = A0029_GameControl.Instance;
		// Setting level 3 makes it visible that closing moves the level into PreviousLevel and
		// resets CurrentLevel to 0.
		A0029_LevelManager.Instance.CurrentLevel = 3;
		Tap(Close);
		// The overlay is held here to check that the same object survives both scene loads.
		GameObject overlay = Find("FadeScreen");
		Assert.Equal(3, A0029_LevelManager.Instance.PreviousLevel);
		Assert.Equal(0, A0029_LevelManager.Instance.CurrentLevel);
		Assert.Equal("A0029_IntroScreen", A0029_Settings.Instance.nextLevelToLoad);
		List<string> scenes = new List<string>();
		for (int i = 0; i < 60; i++)
		{
			Driver.Step();
			// Each scene name is recorded only when it differs from the last one recorded, so the
			// list shows the order of loads.
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != Driver.LoadedScene) scenes.Add(Driver.LoadedScene);
		}
		Assert.Equal(new[] { "A0029_InfoScreen", "A0029_TransitScene", "A0029_IntroScreen" }, scenes);
		Assert.Null(Find("InfoScreen"));
		Assert.Same(overlay, Find("FadeScreen"));
		// once more from the intro: the one GameControl and its overlay stay, and nothing jumps away
		Tap(Close);
		// Three seconds gives any second scene change time to happen.
		Driver.Wait(3f);
		Assert.Equal("A0029_IntroScreen", Driver.LoadedScene);
		Assert.Single(Object.FindObjectsOfType(typeof(A0029_GameControl)));
		Assert.Single(Object.FindObjectsOfType(typeof(A0029_FadeScreen)));
		Assert.Same(control, A0029_GameControl.Instance);
		// The overlay has faded out, leaving the intro visible.
		Assert.InRange(Alpha("FadeScreen"), 0f, 0.02f);
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void FadeQuadsFadeAndHide()
	{
		Reset();
		Start("A0029_IntroScreen");
		// The intro opens behind a nearly opaque FadeQuad2. By 1.05 s its renderer is off and its
		// alpha is near zero.
		Assert.True(Alpha("FadeQuad2") > 0.9f);
		Driver.Wait(1.05f);
		Assert.False(Find("FadeQuad2").renderer.enabled);
		Assert.InRange(Alpha("FadeQuad2"), 0f, 0.05f);
		// the hint's clip fades it in at 1 s and out again at 1.5 s: the second fade runs too
		Driver.Wait(0.2f);
		// The test has now waited 1.25 s, so the hint's fade-in has finished; at 1.75 s its
		// fade-out has finished too.
		Assert.Equal(1f, Alpha("HintQuad"));
		Driver.Wait(0.5f);
		Assert.Equal(0f, Alpha("HintQuad"));
	}
}
