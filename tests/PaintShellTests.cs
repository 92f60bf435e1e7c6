/*
 * Drives the painting app end to end through PaintUser's tap and command helpers and the host's
 * Driver. After each step it reads scene objects, the app's statics and PlayerPrefs to check the
 * menu, the paper chooser, the painter's tools, picture saving, the album, sharing, the settings,
 * the info scene, the cutter and the input listener. Every test calls Fresh before Start, because
 * the app keeps its state in statics and in a data folder that would otherwise carry over from the
 * previous test. Several tests store values, set the statics to something else and Start again,
 * which proves the values are read back from PlayerPrefs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PaintUser;

// The painting app's shell, driven through the host's scenes as a user would: the menu, the paper chooser, the
// painter's tools, saving pictures, the album, sharing, the settings and the info scene.
public class PaintShellTests
{
	/// <summary>
	/// The per-test temporary folder that Fresh hands to Driver.Reset; the share test looks for
	/// posted pictures under its Documents/Facebook.
	/// </summary>
	string data;

	// a fresh world and data folder; the app's statics as a new start has them
	void Fresh(SystemLanguage language = SystemLanguage.English)
	{
		// A new GUID on every call keeps each test's pictures apart, so saved-picture files from
		// an earlier test never show up in a later one.
		data = Path.Combine(Path.GetTempPath(), "paint-shell-" + Guid.NewGuid().ToString("N"));
		Driver.Reset(data);
		Driver.Output = null;
		Driver.SetSystemLanguage(language);
		// Clears InputManager's private static instance, so the next Start makes a new manager
		// instead of keeping the previous world's one together with its event subscribers.
		typeof(InputManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// These statics outlive a world reset; clearing them lets the settings test prove that
		// Start reloads them from PlayerPrefs.
		Config.COMMUNITY = Config.CROSSPROMOTION = Config.INAPPPURCHASE = Config.PICTURESAVING = false;
		// With the language set to none, Start has to choose it again from the stored key or from
		// the system language.
		BaseComponentsSettings.languageUsed = BaseComponentsSettings.Language.none;
		// Leaves no session from an earlier share test, so the first share tap has to log in.
		FacebookBinding.logout();
	}

	/// <summary>
	/// Every test that starts the app first checks that Program.Start lands on the start scene.
	/// </summary>
	static void Start() { Assert.Equal(BaseComponentsSettings.appStartScene, Program.Start("paint")); }

	static Main Main { get { return Camera.main.GetComponent<Main>(); } }
	/// <summary>
	/// The texture on a named child of a page, such as its bg paper or its stencil.
	/// </summary>
	static Texture Tex(GameObject page, string child) { return page.transform.FindChild(child).renderer.material.mainTexture; }
	/// <summary>
	/// Slot n is saved as picN.png in the snapshot picture folder; the slot test shows the slots
	/// run from 0 to 11.
	/// </summary>
	static string Pic(int slot) { return Path.Combine(BeltalixSnappShot.GetPictureFolder(), "pic" + slot + ".png"); }

	[Fact]
	public void StartShowsOwnedPacksAndStoresTheSystemLanguage()
	{
		Fresh(SystemLanguage.German);
		Start();
		Driver.Wait(0.2f);
		GameObject menu = Find("IntroScreen(Clone)");
		// GetComponentsInChildren includes the menu's own Transform, so Skip(1) leaves only the
		// buttons, in hierarchy order.
		string[] shown = menu.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name).ToArray();
		Assert.Equal(new[] { "pippi", "pettson", "streetart", "standard", "camera", "options", "moreapps" }, shown);
		Assert.Equal("de", PlayerPrefs.GetString("langSet"));
		Assert.Equal(Main.MENUE, Main.currentState);
		Assert.Empty(Driver.Exceptions);
	}

	/// <summary>
	/// A stored langSet wins over the system language, and an unsupported system language such as
	/// Chinese falls back to en; either way the choice is written back to langSet.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.Korean, null, "kr")]
	[InlineData(SystemLanguage.Spanish, null, "es")]
	[InlineData(SystemLanguage.Chinese, null, "en")]
	[InlineData(SystemLanguage.Swedish, "it", "it")]
	public void LanguageComesFromTheStoreElseFromTheSystem(SystemLanguage system, string stored, string used)
	{
		Fresh(system);
		if (stored != null) PlayerPrefs.SetString("langSet", stored);
		Start();
		Assert.Equal(used, BaseComponentsSettings.languageUsed.ToString());
		Assert.Equal(used, PlayerPrefs.GetString("langSet"));
	}

	[Fact]
	public void PickingAPackLaysOutItsPapers()
	{
		Fresh();
		Start();
		// (-80, 40) on the menu is the pippi pack; in screen pixels it is (312, 448), which the
		// input listener test computes as 568 + x × 3.2 and 320 + y × 3.2.
		Tap(-80f, 40f, 1.5f);
		CanvasChooser chooser = Camera.main.GetComponent<CanvasChooser>();
		Assert.Equal(Config._PIPPIUPGRADE, chooser.mode);
		Assert.Null(Find("IntroScreen(Clone)"));
		// Six papers come in order, and the fourth carries the cat stencil; the first sits at
		// (-80, 45), the point that later taps use to open it.
		Assert.Equal(new[] { "bg1", "bg2", "bg3", "catBg", "dogBg", "paper1" }, chooser.canvases.Select(c => Tex(c, "bg").name).ToArray());
		Assert.Equal("catStandardStencil", Tex(chooser.canvases[3], "stencil").name);
		Assert.Equal(new Vector3(-80f, 45f, 100f), chooser.canvases[0].transform.position);
		Assert.NotNull(Find("BackButton(Clone)"));
	}

	// the clip each of the sound system's audio sources is playing
	static string[] Playing() { return Camera.main.GetComponents<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToArray(); }

	[Fact]
	public void MenuMusicAndTheSecondTrackAreKeptApartAndFadeInThePainter()
	{
		Fresh();
		Start();
		// The tracks never play together: the menu track plays alone at first, and picking
		// streetart swaps it for the second track. The painter silences both, and the back button
		// to the chooser brings back the second track only.
		Assert.Equal(new[] { "MenueMusic" }, Playing());
		Tap(-80f, -30f, 1.5f); // streetart
		Assert.Equal(new[] { "Music2" }, Playing());
		Tap(-80f, 45f, 2.5f);
		Assert.Empty(Playing());
		Tap(-162f, 85f, 1.5f);
		Assert.Equal(new[] { "Music2" }, Playing());
	}

	[Fact]
	public void PickingAPaperOpensThePainterWithThePencilAndThePacksColours()
	{
		Fresh();
		Start();
		OpenPainter();
		GameObject page = Main.GetCurrentPickedCanvas();
		Assert.Equal("Bg1", page.name);
		Assert.True(Vector3.Distance(new Vector3(-4f, -4.55f, 100f), page.transform.position) < 0.001f);
		// The paper is 60 × 3.035 = 182.1 units wide, compared to two decimals.
		Assert.Equal(60f * 3.035f, page.transform.FindChild("bg").renderer.bounds.size.x, 2);
		Assert.Equal(1, Find("ThumbnailPositions(Clone)").transform.GetChildCount());
		Assert.Same(Main.toolPencil, Strokes.currentBrush);
		// Each tool has its own render queue: pencil 2, marker 1, wide brush 0. The selected tool
		// is drawn at 1.2 scale and the others at 1.
		Assert.Equal(2, Strokes.currentRenderQueue);
		Assert.Equal(1.2f, Find("ToolPencil").transform.localScale.x, 3);
		Assert.Equal(new Color(1 / 255f, 119 / 255f, 169 / 255f), Find("Color_1").renderer.material.color);
		// The eraser tool is the page's own bg texture, so erasing paints the paper back in.
		Assert.Same(Tex(page, "bg"), Main.toolEraser);
		// the standard pack is not tinted: each of the prefab's nine swatches paints its own colour
		Fresh();
		Start();
		// (0, -30) is the standard pack. Its swatches run along y 85 from x -80 in steps of 20, so
		// i from 0 to 8 taps x -80, -60, …, 80.
		Tap(0f, -30f, 1.5f);
		Tap(-80f, 45f, 2f);
		var painted = new System.Collections.Generic.HashSet<Color>();
		for (int i = 0; i < 9; i++)
		{
			Tap(-80f + 20f * i, 85f, 0.5f);
			painted.Add(Strokes.currentColor);
		}
		Assert.Equal(9, painted.Count);
	}

	[Fact]
	public void PainterToolsColoursAndMixerSetTheBrush()
	{
		Fresh();
		Start();
		OpenPainter();
		Tap(-30f, -88f, 0.5f); // marker
		Assert.Same(Main.toolMarker, Strokes.currentBrush);
		Assert.Equal(1, Strokes.currentRenderQueue);
		Assert.Equal(1.2f, Find("ToolMarker").transform.localScale.x, 3);
		Assert.Equal(1f, Find("ToolPencil").transform.localScale.x, 3);
		// the tool tap put the paper in drawing order below the GUI band
		Assert.Equal(3001, Main.GetCurrentPickedCanvas().transform.FindChild("bg").renderer.material.renderQueue);
		Tap(0f, -88f, 0.5f); // wide brush 1
		Assert.Same(Main.toolBrush1, Strokes.currentBrush);
		Assert.Equal(0, Strokes.currentRenderQueue);
		Tap(30f, -88f, 0.5f);
		Assert.Same(Main.toolBrush2, Strokes.currentBrush);
		Tap(60f, -88f, 0.5f); // eraser: the paper's own texture
		Assert.True(Strokes.eraserType);
		Assert.Same(Main.toolEraser, Strokes.currentBrush);
		Tap(-20f, 85f, 0.5f); // a colour brings back the brush used before the eraser
		Assert.False(Strokes.eraserType);
		Assert.Same(Main.toolBrush2, Strokes.currentBrush);
		Color red = new Color(231 / 255f, 64 / 255f, 32 / 255f);
		Assert.Equal(red, Strokes.currentColor);
		// x -20 is the fourth swatch of the row that starts at -80, hence Color_4 grows to 1.2; it
		// shrinks back when -60, the second swatch, is picked.
		Assert.Equal(1.2f, Find("Color_4").transform.localScale.x, 3);
		Tap(-60f, 85f, 0.5f);
		Assert.Equal(1f, Find("Color_4").transform.localScale.x, 3);
		Tap(-118f, 0f, 0.5f); // the mixer: the mean of the last four colours (two of them, two white)
		Color yellow = new Color(1f, 231 / 255f, 17 / 255f);
		// Green is (64 + 231 + 2 × 255) / 255 / 4 ≈ 0.789 and blue is (32 + 17 + 510) / 1020 ≈
		// 0.548; only these two channels are compared, to three places.
		Color mixed = (red + yellow + Color.white * 2f) * 0.25f;
		Assert.Equal(mixed.g, Strokes.currentColor.g, 3);
		Assert.Equal(mixed.b, Strokes.currentColor.b, 3);
	}

	[Fact]
	public void CameraButtonSavesThePictureInTheNextSlotAndShowsIt()
	{
		Fresh();
		Start();
		OpenPainter();
		// (155, 40) is the camera button: it writes pic0.png, counts one saved image and opens the
		// picture window at full scale.
		Tap(155f, 40f, 1f);
		Assert.True(File.Exists(Pic(0)));
		Assert.Equal(1, PlayerPrefs.GetInt("NrofSavedImages"));
		Assert.Equal(1, Find("CameraButton").GetComponent<CameraButtonClicker>().amountOfClicks);
		GameObject window = Find("PictureWindow(Clone)");
		Assert.Equal(1f, window.transform.localScale.x, 3);
		Texture2D shown = (Texture2D)window.transform.FindChild("PictureFrameCanvas").renderer.material.mainTexture;
		// LoadImage resizes the 2×2 placeholder to the PNG's own size, so its width can be
		// compared with the shown texture.
		Texture2D saved = new Texture2D(2, 2);
		saved.LoadImage(File.ReadAllBytes(Pic(0)));
		Assert.Equal(shown.width, saved.width);
		Tap(68f, 50f, 1f); // exit
		Assert.Null(Find("PictureWindow(Clone)"));
		// Closing the window also removes the fade plane behind it.
		Assert.Null(Find("FadePlane"));
	}

	/// <summary>
	/// The arguments are the stored last slot, the first-time flag and the count before start, then
	/// the slot and count expected after two saves of one paper. Traced: all zeros give slot 0 and
	/// count 1; slot 4 with count 5 moves to slot 5 with count 6; slot 11 wraps to 0 while the
	/// count stays at 12.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 0, 1)] // the very first picture takes slot 0
	[InlineData(4, 7, 5, 5, 6)] // a new paper takes the next slot
	[InlineData(11, 7, 12, 0, 12)] // the thirteenth picture reuses the oldest slot
	public void SaveSlotsRunInARingOfTwelve(int slot, int firstTime, int count, int newSlot, int newCount)
	{
		Fresh();
		PlayerPrefs.SetInt("LegacyOfSavedImages", slot);
		PlayerPrefs.SetInt("AbsoloutlyFirstTime", firstTime);
		PlayerPrefs.SetInt("NrofSavedImages", count);
		Start();
		OpenPainter();
		Tap(155f, 40f, 1f);
		Tap(68f, 50f, 1f);
		Tap(155f, 40f, 1f); // the same paper again: the same slot
		Assert.Equal(newSlot, PlayerPrefs.GetInt("LegacyOfSavedImages"));
		Assert.Equal(newCount, PlayerPrefs.GetInt("NrofSavedImages"));
		Assert.True(File.Exists(Pic(newSlot)));
		// Only one file exists afterward, so the second save overwrote the first one's slot rather
		// than taking another.
		Assert.Single(Directory.GetFiles(Path.GetDirectoryName(Pic(0))));
	}

	[Fact]
	public void BackButtonGoesFromPainterToChooserAndFromChooserToMenu()
	{
		Fresh();
		Start();
		OpenPainter();
		// (-162, 85) is the back button on both the painter and the chooser.
		Tap(-162f, 85f, 1.5f);
		Assert.Equal(Main.CHOOSECANVAS, Main.currentState);
		Assert.Null(Find("paintGui"));
		// Strokes reads null once the painter has been left.
		Assert.Null(Strokes);
		Assert.Equal(6, Camera.main.GetComponent<CanvasChooser>().canvases.Length);
		Tap(-162f, 85f, 1.5f);
		Assert.Equal(Main.MENUE, Main.currentState);
		Assert.NotNull(Find("IntroScreen(Clone)"));
		Assert.Null(Find("ThumbnailPositions(Clone)"));
	}

	[Fact]
	public void AlbumShowsTheSavedPicturesAndOpensOne()
	{
		Fresh();
		// Two pictures, 3 and 4 pixels wide, are saved straight into slots 0 and 1 and the count
		// is set to two, so the album has something to load without any painting.
		for (int i = 0; i < 2; i++)
		{
			Texture2D t = new Texture2D(3 + i, 2);
			BeltalixSnappShot.SaveTexture2DToDisc(t, "pic" + i);
		}
		PlayerPrefs.SetInt("NrofSavedImages", 2);
		Start();
		// (80, -30) is the camera pack, which opens the album.
		Tap(80f, -30f, 1.5f);
		Assert.Equal("My creations", Find("12LatestText").GetComponent<TextMesh>().text);
		CanvasChooser chooser = Camera.main.GetComponent<CanvasChooser>();
		Assert.Equal(new[] { 3, 4 }, chooser.canvases.Select(c => Tex(c, "bg").width).ToArray());
		Assert.True(Find("BackButton(Clone)").renderer.enabled);
		Tap(-30f, 50f, 1f); // the second picture
		Texture shown = Find("PictureWindow(Clone)").transform.FindChild("PictureFrameCanvas").renderer.material.mainTexture;
		Assert.Equal(4, shown.width);
		// The window shows its own load of the picture, not the thumbnail's texture object.
		Assert.NotSame(Tex(chooser.canvases[1], "bg"), shown);
	}

	[Fact]
	public void AlbumWithoutPicturesShowsNoneAndHidesBackUntilEachLoadEnds()
	{
		Fresh();
		Start();
		Tap(80f, -30f, 1.5f);
		// With no saved images the album lists no canvases and lays out no thumbnails.
		Assert.Empty(Camera.main.GetComponent<CanvasChooser>().canvases);
		Assert.Equal(0, Find("ThumbnailPositionsFramed(Clone)").transform.GetChildCount());
		Tap(-162f, 85f, 1.5f);
		BeltalixSnappShot.SaveTexture2DToDisc(new Texture2D(3, 2), "pic0");
		PlayerPrefs.SetInt("NrofSavedImages", 1);
		// the second visit: the back button stays hidden until this load is done
		Main.StartCanvasChooserState("camera");
		Driver.Step();
		Assert.False(Find("BackButton(Clone)").renderer.enabled);
		// Half a second lets the load end; only then is the back button shown and the one saved
		// picture listed.
		Driver.Wait(0.5f);
		Assert.True(Find("BackButton(Clone)").renderer.enabled);
		Assert.Single(Camera.main.GetComponent<CanvasChooser>().canvases);
	}

	[Fact]
	public void ShareLogsInFirstThenPostsThePicture()
	{
		Fresh();
		// A stored community value of on turns sharing on at start.
		PlayerPrefs.SetString("community", "on");
		Start();
		Assert.True(Config.COMMUNITY);
		OpenPainter();
		Tap(155f, 40f, 1f);
		// The picture window shows the share logo because sharing is on.
		Assert.True(Find("PictureFrameFBlogo").renderer.enabled);
		// (60, -45) is the share button: with no session the first tap only logs in, so nothing is
		// posted yet.
		Tap(60f, -45f, 1f);
		Assert.True(FacebookBinding.isSessionValid());
		string posts = Path.Combine(data, "Documents", "Facebook");
		Assert.False(Directory.Exists(posts));
		Tap(68f, 50f, 1f);
		Tap(155f, 40f, 1f);
		// Once logged in, saving again and sharing writes exactly one PNG under the data folder's
		// Documents/Facebook.
		Tap(60f, -45f, 2.5f);
		Assert.Single(Directory.GetFiles(posts, "*.png"));
	}

	[Fact]
	public void SettingsTogglesAreStoredAndReadAtTheNextStart()
	{
		Fresh();
		Start();
		Tap(-165f, 85f, 1f); // options
		Assert.NotNull(Find("SettingsPage(Clone)"));
		Assert.Equal("Share on Facebook", Find("Commu").GetComponent<TextMesh>().text);
		// Rows and keys pair up in order: y 40 is crosspromotion, 15 community, -10 inapppurchase
		// and -35 picturesaving.
		float[] rows = { 40f, 15f, -10f, -35f };
		string[] keys = { "crosspromotion", "community", "inapppurchase", "picturesaving" };
		foreach (float y in rows) Tap(50f, y, 0.2f);
		// opening the page took the missing keys as on (community as off); each tap flipped one
		Assert.Equal(new[] { "off", "on", "off", "off" }, keys.Select(k => PlayerPrefs.GetString(k)).ToArray());
		Assert.Same(Main.on, Find("CommunityButton").renderer.sharedMaterial);
		Assert.False(Find("moreapps").renderer.enabled);
		Tap(65f, 52f, 1f); // exit
		Assert.Null(Find("SettingsPage(Clone)"));
		Assert.False(Camera.main.GetComponent<MainMenue>().inOptions);
		// The statics are set opposite to what was stored, so the restart proves they are read
		// from PlayerPrefs: community on, the other three off.
		Config.COMMUNITY = false;
		Config.CROSSPROMOTION = true;
		Start();
		Assert.True(Config.COMMUNITY);
		Assert.False(Config.CROSSPROMOTION || Config.INAPPPURCHASE || Config.PICTURESAVING);
	}

	[Fact]
	public void InfoSceneStoresTheLanguageAndExitsBackToTheApp()
	{
		Fresh();
		Start();
		Tap(-165f, 85f, 1f);
		Tap(-60f, -52f, 0.5f); // info
		// The info button leaves the app for a scene of its own.
		Assert.Equal(PaintScenes.InfoScene, Driver.LoadedScene);
		TextMesh note = Find("PhotoAlbumHeader").GetComponent<TextMesh>();
		Tap(90f, 0f, 0.2f); // Korean: its text and font
		Assert.Equal("kr", PlayerPrefs.GetString("langSet"));
		Assert.Equal("Korean", note.font.name);
		Tap(-60f, 0f, 0.2f); // Swedish: the European font again
		Assert.Equal("European", note.font.name);
		Assert.StartsWith("Observera", note.text);
		Tap(110f, 80f, 1f); // exit
		// Exit returns to the app's start scene with Swedish in use, and the album header
		// afterward is in Swedish as well.
		Assert.Equal(BaseComponentsSettings.appStartScene, Driver.LoadedScene);
		Assert.Equal(BaseComponentsSettings.Language.sv, BaseComponentsSettings.languageUsed);
		Assert.NotNull(Find("IntroScreen(Clone)"));
		Tap(80f, -30f, 1.5f);
		Assert.Equal("Mina skapelser", Find("12LatestText").GetComponent<TextMesh>().text);
	}

	// a cut across the sheet in the cutter at height y, a frame every 3 units, wobbling a little
	static void Cut(float x1, float x2, float y)
	{
		Program.Command("press " + At(x1, y));
		// Each step is one move command; k = 57 lands exactly on x2, so going from 190 to 360
		// moves 170 / 57 ≈ 2.98 units a frame, with y off by at most 0.6.
		for (int k = 1; k <= 57; k++) Program.Command("move " + At(x1 + (x2 - x1) * k / 57f, y + 0.6f * Mathf.Sin(k)));
		Program.Command("release " + At(x2, y));
		Driver.Wait(2f);
	}

	[Fact]
	public void CustomShelfMadeAgainKeepsOneShelfScriptAPieceAndDropsDestroyedPieces()
	{
		Fresh();
		Start();
		OpenPainter();
		Tap(155f, -40f, 2f); // the cutter
		Tap(296f, 5f, 1.5f); // a sheet from the pile
		Cut(190f, 360f, 50f); // three strips off the top, each small enough for the custom shelf
		Cut(190f, 360f, 45f);
		Cut(190f, 360f, 40f);
		GameObject first = Find("aaa1"), second = Find("aaa2"), third = Find("aaa3");
		// Destroy takes effect at the end of the frame, so a step passes before the shelf is used
		// with the first strip gone.
		UnityEngine.Object.Destroy(first);
		Driver.Step();
		// the third dropped on the bin: the shelf is laid out again by a new handler
		Program.Command("drag " + At(119f, third.transform.position.y) + " " + At(155f, -75f) + " 20");
		Driver.Wait(1f);
		Assert.Empty(Driver.Exceptions);
		// Only the second strip is left on the list: the destroyed first strip and the binned
		// third are both dropped. The new layout adds no second slider script to the second strip,
		// and it now sits at y 60.5.
		Assert.Equal(new object[] { second }, Main.customStickers.ToArray());
		Assert.Single(second.GetComponents<CutModeSliderStickerScript>());
		Assert.Equal(60.5f, second.transform.position.y, 1);
		// destroyed while in the cutter, then the painter's shelf is laid out
		UnityEngine.Object.Destroy(second);
		// Tapping the cutter again returns to the painter; with the last strip destroyed the list
		// ends empty and nothing throws.
		Tap(155f, -40f, 2f);
		Assert.Equal(Main.PAINT, Main.currentState);
		Assert.Empty(Driver.Exceptions);
		Assert.Empty(Main.customStickers);
	}

	[Fact]
	public void InputListenerRaisesOnePressAndOneReleaseWithTheObjectOfThePress()
	{
		Fresh();
		Start();
		System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
		InputManager.Instance.ThrowMouseEvent += (g, type, button, hit) => heard.Add(type + " " + (g == null ? "none" : g.name));
		// The pippi button at (-80, 40) in screen pixels is 568 − 256 = 312 and 320 + 128 = 448;
		// the invariant culture keeps the decimal point a dot.
		Program.Command(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", 568f + -80f * 3.2f, 320f + 40f * 3.2f));
		Driver.Frames(3);
		// The release lands far from any button, yet both events name pippi: the release carries
		// the object that the press hit.
		Program.Command("release 1000 20");
		Assert.Equal(new[] { "IsClicked pippi", "IsNotClicked pippi" }, heard);
	}
}
