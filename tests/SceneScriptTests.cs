/*
 * Checks each small scene script on its own. Scene registers a build callback as a scene and loads
 * it, so the script's Awake runs only once everything the callback made exists; the test then
 * steps frames through Driver and reads back transforms, materials, meshes and audio. MainCamera
 * and Quad supply a camera 10 units back from the origin and a textured, uv-mapped square for the
 * scripts that need them. The timing checks expect 60 frames to make one second. The last test
 * starts the painting app instead, because MultiTouchAbleObject is checked on the painter.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The small scripts that scenes carry: each sits on an object as a scene holds it, with what it reads, frames run,
// and what it did is read back.
public class SceneScriptTests
{
	/// <summary>
	/// An empty behaviour that is there only to run the fade coroutine, which needs a MonoBehaviour
	/// to start it.
	/// </summary>
	class FadeHost : MonoBehaviour { }

	// a fresh world holding what build makes, loaded as a scene (Awake runs once all is made)
	static void Scene(Action build)
	{
		// Every test reuses the same folder; the reset still gives a new world each time.
		Driver.Reset(Path.Combine(Path.GetTempPath(), "scene-script-tests"));
		Driver.RegisterScene("test", build);
		Driver.LoadScene("test");
	}

	// the main camera 10 units in front of the origin, looking at it
	static Camera MainCamera(bool ortho)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = ortho;
		return cam;
	}

	// a quad of the given size in the xy plane, uv 0..1, with a material
	static GameObject Quad(string name, float size)
	{
		GameObject go = new GameObject(name);
		Mesh mesh = new Mesh();
		float h = size / 2f;
		// The corners run clockwise from the bottom left; triangles 0-1-2 and 0-2-3 cover the
		// square, and uv 0..1 maps the whole texture onto it.
		mesh.vertices = new Vector3[] { new Vector3(-h, -h, 0f), new Vector3(-h, h, 0f), new Vector3(h, h, 0f), new Vector3(h, -h, 0f) };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateBounds();
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return go;
	}

	/// <summary>
	/// The tolerance defaults to 0.001; the angle and distance checks pass their own.
	/// </summary>
	static void Near(float expected, float actual, float tolerance = 1e-3f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

	[Fact]
	public void AllwaysFullScreenGrowsTheMeshToTheScreenEdges()
	{
		GameObject quad = null;
		Scene(() => { MainCamera(true); quad = Quad("Background", 10f); quad.AddComponent<AllwaysFullScreen>(); });
		Driver.Step();
		// an orthographic size of 5 on a 4:3 screen shows x from -6.667 to 6.667
		Near(-20f / 3f, quad.renderer.bounds.min.x);
		Near(20f / 3f, quad.renderer.bounds.max.x);
		// 10 units grown to 13.33 wide is a scale of 4/3, and y gets the same 4/3, so the quad is
		// grown evenly.
		Near(4f / 3f, quad.transform.localScale.y);
	}

	[Fact]
	public void ZindexSetsTheRenderQueue()
	{
		GameObject quad = null;
		Scene(() => { quad = Quad("Sticker", 1f); quad.AddComponent<Zindex>().rq = 30013; });
		Driver.Step();
		Assert.Equal(30013, quad.renderer.material.renderQueue);
	}

	[Fact]
	public void StayInScaleHoldsItsStartScale()
	{
		GameObject go = null;
		Scene(() => { go = new GameObject("Icon"); go.transform.localScale = new Vector3(2f, 2f, 1f); go.AddComponent<StayInScale>(); });
		// The first step takes the start scale; the next step puts (2, 2, 1) back after the test
		// has changed it.
		Driver.Step();
		go.transform.localScale = new Vector3(5f, 5f, 5f);
		Driver.Step();
		Assert.Equal(new Vector3(2f, 2f, 1f), go.transform.localScale);
	}

	[Fact]
	public void RotateForeverTurnsClockwiseAt70DegreesASecond()
	{
		GameObject go = null;
		Scene(() => { go = new GameObject("Wheel"); go.AddComponent<RotateForever>(); });
		Driver.Frames(60);
		// 70° clockwise in one second reads as 360 − 70 = 290 on z.
		Near(290f, go.transform.eulerAngles.z, 0.05f);
	}

	[Fact]
	public void RotateObjectSpinsAtItsSpeedInDegreesASecond()
	{
		GameObject go = null;
		Scene(() => { go = new GameObject("Windmill"); go.AddComponent<RotateObject>().Yspeed = 90; });
		Driver.Frames(60);
		// 90° a second over 60 frames gives 90 on y.
		Near(90f, go.transform.eulerAngles.y, 0.05f);
	}

	[Fact]
	public void ScalingLoadsTheGuiTexturesAndScalesTheirInsets()
	{
		Texture2D loaded = new Texture2D(2, 2) { name = "play" };
		GUITexture play = null, deco = null;
		Scene(() =>
		{
			// Utils picks the suffix from the screen once per run: whichever it is, the texture is there
			foreach (string suffix in new[] { "", "-hd", "-hd2" }) Driver.RegisterResource("GUI/play" + suffix, loaded);
			GameObject gui = new GameObject("GUI");
			play = new GameObject("Play").AddComponent<GUITexture>();
			play.texture = new Texture2D(2, 2) { name = "play-hd" };
			play.pixelInset = new Rect(10f, 20f, 100f, 50f);
			deco = new GameObject("Deco").AddComponent<GUITexture>();
			deco.texture = new Texture2D(2, 2) { name = "deco-big-hd" };
			play.transform.parent = gui.transform;
			deco.transform.parent = gui.transform;
			gui.AddComponent<Scaling>();
		});
		// The play texture is swapped for the loaded resource whatever the suffix, the deco
		// texture is left as it was, and every side of the play inset is multiplied by
		// Utils.Scale.
		Assert.Same(loaded, play.texture);
		Assert.Equal("deco-big-hd", deco.texture.name);
		float s = Utils.Scale;
		Assert.Equal(new Rect(10f * s, 20f * s, 100f * s, 50f * s), play.pixelInset);
	}

	[Fact]
	public void SwayingObjectSwaysOnlyWhileItsChildIsSeen()
	{
		GameObject tree = null;
		Renderer leaves = null;
		Scene(() =>
		{
			MainCamera(false);
			tree = new GameObject("Tree");
			GameObject child = Quad("Leaves", 1f);
			child.transform.parent = tree.transform;
			leaves = child.renderer;
			leaves.enabled = false;
			tree.AddComponent<SwayingObject>();
		});
		Driver.Frames(30);
		// While the leaves are hidden, the tree does not turn at all.
		Assert.Equal(Quaternion.identity, tree.transform.rotation);
		leaves.enabled = true;
		// the first frame seen sets the rotation it started with, each later one turns by Amplitude * cos(time * Speed)
		float expected = 0f;
		// This first step after showing only takes the start rotation, so it adds nothing to
		// expected; the sum assumes an amplitude of 0.05 and a speed of 1.
		Driver.Step();
		for (int i = 0; i < 60; i++) { Driver.Step(); expected += 0.05f * Mathf.Cos(Time.time); }
		Near(expected, tree.transform.eulerAngles.x, 0.01f);
		// More than 1° shows the tree really swayed rather than just falling within the tolerance.
		Assert.True(expected > 1f);
		// out of view and seen again: back where it started
		leaves.enabled = false;
		Driver.Step();
		leaves.enabled = true;
		Driver.Step();
		Near(0f, tree.transform.eulerAngles.x, 0.01f);
	}

	[Fact]
	public void ScrollingUVsMovesTheTextureOffsetAndKeepsCountingWhileHidden()
	{
		GameObject water = null;
		Scene(() => { water = Quad("Water", 1f); water.AddComponent<ScrollingUVs>().uvAnimationRate = new Vector2(0.5f, 0.25f); });
		Driver.Frames(60);
		Vector2 offset = water.renderer.materials[0].GetTextureOffset("_MainTex");
		// One second at (0.5, 0.25) a second gives an offset of (0.5, 0.25).
		Near(0.5f, offset.x);
		Near(0.25f, offset.y);
		water.renderer.enabled = false;
		Driver.Frames(60);
		// While hidden, the offset is not written, though the time keeps adding up.
		Near(0.5f, water.renderer.materials[0].GetTextureOffset("_MainTex").x);
		water.renderer.enabled = true;
		Driver.Step();
		// On showing, one step writes the whole 121 frames: 0.5 × 121 / 60 ≈ 1.0083.
		Near(1f + 0.5f / 60f, water.renderer.materials[0].GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void StaticBatchingCombinesTheChildMeshes()
	{
		GameObject rocks = null, a = null, b = null;
		Scene(() =>
		{
			rocks = new GameObject("Rocks");
			a = Quad("Rock1", 1f);
			b = Quad("Rock2", 1f);
			a.transform.parent = rocks.transform;
			b.transform.parent = rocks.transform;
			rocks.AddComponent<StaticBatching>();
		});
		// the batch flag is the engine's own; nothing in the scripts reads it
		FieldInfo batched = typeof(Renderer).GetField("staticBatched", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.False((bool)batched.GetValue(a.renderer));
		Driver.Step();
		Assert.True((bool)batched.GetValue(a.renderer));
		Assert.True((bool)batched.GetValue(b.renderer));
	}

	[Fact]
	public void SmoothFollowSettlesBehindAndAboveTheTargetLookingAtIt()
	{
		GameObject train = null, chase = null;
		Scene(() =>
		{
			train = new GameObject("Train");
			train.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			chase = new GameObject("Chase Camera");
			chase.transform.position = new Vector3(0f, 10f, 10f);
			chase.AddComponent<SmoothFollow>().target = train.transform;
		});
		// each frame closes deltaTime * damping (1/12) of the gap to the point 3 up and 3 behind
		Vector3 wanted = new Vector3(-3f, 3f, 0f);
		// The train, turned 90° about y, faces +x, so 3 behind and 3 above it is (-3, 3, 0).
		float start = Vector3.Distance(chase.transform.position, wanted);
		Driver.Frames(10);
		// Each frame leaves 11/12 of the gap, so after ten frames the gap is start × (11/12)^10 ≈
		// 0.42 × start.
		Near(start * Mathf.Pow(11f / 12f, 10f), Vector3.Distance(chase.transform.position, wanted), 0.01f);
		Driver.Frames(120);
		Assert.True(Vector3.Distance(chase.transform.position, wanted) < 0.01f);
		// After 130 frames it is within 0.01 of the point and looks at the train to within 1°.
		Assert.True(Vector3.Angle(chase.transform.forward, train.transform.position - chase.transform.position) < 1f);
	}

	[Fact]
	public void FadeOutLowersTheVolumeLinearlyToSilenceThenCallsBack()
	{
		AudioSource music = null;
		FadeHost host = null;
		Scene(() => { GameObject go = new GameObject("Music"); music = go.AddComponent<AudioSource>(); host = go.AddComponent<FadeHost>(); });
		music.volume = 0.6f;
		bool done = false;
		host.StartCoroutine(music.fadeOut(2f, () => done = true));
		Driver.Frames(60);
		// Linear over two seconds from 0.6: after one second half is left, 0.3, and the callback
		// has not run.
		Near(0.3f, music.volume);
		Assert.False(done);
		// 62 more frames pass the two-second mark with two frames to spare; the volume ends at
		// exactly 0 and the callback has run.
		Driver.Frames(62);
		Assert.Equal(0f, music.volume);
		Assert.True(done);
	}

	[Fact]
	public void SoundTesterPlaysThroughTheSoundManagerOnKeyAndTouch()
	{
		// One-second mono clips at 44100 Hz; the background clip lasts ten seconds.
		AudioClip explosion = AudioClip.Create("explosion", 44100, 1, 44100, false);
		AudioClip rocket = AudioClip.Create("rocket", 44100, 1, 44100, false);
		AudioClip bg = AudioClip.Create("bg", 441000, 1, 44100, false);
		Scene(() =>
		{
			SoundTester t = new GameObject("SoundTester").AddComponent<SoundTester>();
			t.explosionSound = explosion;
			t.rocketSound = rocket;
			t.bgSound = bg;
		});
		Driver.Step();
		// The object named So.und carries the sources: the first plays the one-shots and the
		// second the looping background.
		AudioSource[] sources = GameObject.Find("So.und").GetComponents<AudioSource>();
		// On its first frame the tester plays the explosion once and starts the background loop.
		Assert.Same(explosion, sources[0].lastOneShot);
		Assert.Same(bg, sources[1].clip);
		Assert.True(sources[1].isPlaying && sources[1].loop);
		Driver.Frames(5);
		Driver.KeyUp(KeyCode.A);
		Driver.Step();
		// Releasing A plays a one-shot, explosion or rocket, in that same frame.
		Assert.Equal(Time.time, sources[0].lastOneShotTime);
		Assert.Contains(sources[0].lastOneShot, new[] { explosion, rocket });
		Driver.Frames(5);
		Driver.Touch(0, TouchPhase.Began, 100f, 100f);
		Driver.Step();
		// A touch that begins plays a one-shot in that frame; the next frame, with no new touch,
		// plays none.
		Assert.Equal(Time.time, sources[0].lastOneShotTime);
		Driver.Step();
		Assert.NotEqual(Time.time, sources[0].lastOneShotTime);
	}

	[Fact]
	public void FlipperClickerLogicMirrorsTheUvsOnADoubleTapOnAnOpaquePart()
	{
		GameObject piece = null;
		Scene(() =>
		{
			MainCamera(true);
			piece = Quad("Piece", 4f);
			Texture2D tex = new Texture2D(4, 4);
			// Columns 0 and 1 are clear, so the left half of the square is see-through and the
			// right half opaque.
			for (int x = 0; x < 2; x++) for (int y = 0; y < 4; y++) tex.SetPixel(x, y, Color.clear);
			piece.renderer.sharedMaterial.mainTexture = tex;
			piece.AddComponent<MeshCollider>();
			piece.AddComponent<FlipperClickerLogic>();
		});
		Driver.Step();
		Vector2[] before = piece.GetComponent<MeshFilter>().sharedMesh.uv;
		// one world unit is 76.8 pixels: x 435 is u 0.25 (clear), x 589 is u 0.75 (opaque)
		Action<float> tap = x => { Driver.MouseDown(x, 384f); Driver.Step(); Driver.MouseUp(x, 384f); Driver.Step(); };
		tap(435f); tap(435f);
		// Two taps on the clear half leave the uvs alone.
		Assert.Equal(before, piece.GetComponent<MeshFilter>().sharedMesh.uv);
		tap(589f); tap(589f);
		Vector2[] after = piece.GetComponent<MeshFilter>().sharedMesh.uv;
		// Two taps on the opaque half mirror u to 1 − u and keep v.
		for (int i = 0; i < 4; i++) Assert.Equal(new Vector2(1f - before[i].x, before[i].y), after[i]);
	}

	[Fact]
	public void MultiTouchAbleObjectMakesATouchableQuadOnThePainter()
	{
		// This test uses no Scene: it starts the painting app and opens its painter, clearing the
		// input manager as the paint shell tests do, and clears start-up exceptions so that only
		// the sticker's count.
		Driver.Reset(Path.Combine(Path.GetTempPath(), "scene-script-tests"));
		Driver.Output = null;
		typeof(InputManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.Start("paint");
		PaintUser.OpenPainter();
		Driver.Exceptions.Clear();
		// the sticker as its prefab holds it: a renderer with its picture, no mesh yet
		GameObject sticker = new GameObject("Sticker");
		sticker.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Transparent/Diffuse")) { mainTexture = new Texture2D(4, 4) };
		sticker.AddComponent<MultiTouchAbleObject>();
		Driver.Step();
		// On its first step the script builds a 100 by 100 mesh and adds a MultiTouch and a
		// collider of the same size.
		Assert.Equal(new Vector3(100f, 100f, 0f), sticker.GetComponent<MeshFilter>().sharedMesh.bounds.size);
		Assert.NotNull(sticker.GetComponent<MultiTouch>());
		Assert.Equal(new Vector3(100f, 100f, 0f), sticker.collider.bounds.size);
		// a finger can take it: dragged 80 pixels right, it follows by 25 units
		Program.Command("drag 568 320 648 320 10");
		Driver.Step();
		// 80 pixels at 3.2 pixels a unit is 25 units, checked to within half a unit.
		Near(25f, sticker.transform.position.x, 0.5f);
		Assert.Empty(Driver.Exceptions);
	}
}
