using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The painting app's drawing, stickers, paper cutting and custom stickers, driven through the host's scene as a user
// would: strokes with each tool, the mixer, the sticker shelf and the editing tools, the cutter's pile, cuts, the
// custom sticker shelf, a new pile and the way back; then the rules these rest on.
public class PaintDrawCutTests
{
	public PaintDrawCutTests()
	{
		Driver.Reset(Path.Combine(Path.GetTempPath(), "paint-draw-cut-" + Guid.NewGuid().ToString("N")));
		Driver.Output = null;
		typeof(InputManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Assert.Equal(BaseComponentsSettings.appStartScene, Program.Start("paint"));
	}

	// the pixel of a world point for the camera where it is now
	static string At(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
	}

	static void Tap(float x, float y, float wait = 0.5f)
	{
		Program.Command("press " + At(x, y));
		Program.Command("release " + At(x, y));
		Driver.Wait(wait);
	}

	static void Drag(float x1, float y1, float x2, float y2, int steps = 20, float wait = 0.5f)
	{
		Program.Command("drag " + At(x1, y1) + " " + At(x2, y2) + " " + steps);
		Driver.Wait(wait);
	}

	static Main Main { get { return Camera.main.GetComponent<Main>(); } }
	static StrokeRendererMain Strokes { get { return Camera.main.GetComponent<StrokeRendererMain>(); } }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static List<GameObject> Named(string name) { return Driver.Roots().Where(g => g.name == name).ToList(); }
	static Vector3[] Vertices(GameObject g) { return g.GetComponent<MeshFilter>().sharedMesh.vertices; }

	// the pippi pack, its first background paper; the painter starts with the pencil
	static void OpenPainter()
	{
		Tap(-80f, 40f, 1.5f);
		Tap(-80f, 45f, 2f);
		Assert.Equal(Main.PAINT, Main.currentState);
	}

	// ... then the cutter button; the camera glides 275.98 to the right and the pile comes in
	static void OpenCutter()
	{
		OpenPainter();
		Tap(155f, -40f, 2f);
		Assert.Equal(Main.CUT, Main.currentState);
	}

	// the stroke the last drag drew: the line before the fresh, empty one
	static GameObject LastStroke() { List<GameObject> lines = Named("line"); return lines[lines.Count - 2]; }

	[Fact]
	public void EachToolDrawsAStrokeFollowingThePointerWithItsTextureWidthAndColour()
	{
		OpenPainter();
		Tap(-20f, 85f); // red
		Color red = Find("Color_4").renderer.material.color;
		var tools = new[] { Tuple.Create(-60f, Main.toolPencil, 2f), Tuple.Create(-30f, Main.toolMarker, 4f), Tuple.Create(0f, Main.toolBrush1, 4f), Tuple.Create(30f, Main.toolBrush2, 10f) };
		foreach (var tool in tools)
		{
			Tap(tool.Item1, -88f);
			Drag(-60f, 20f, 40f, 20f);
			GameObject stroke = LastStroke();
			Vector3[] v = Vertices(stroke);
			Assert.Same(tool.Item2, stroke.renderer.material.mainTexture);
			Assert.Equal(red, stroke.renderer.material.color);
			Assert.Equal(tool.Item3, Vector3.Distance(v[10], v[11]), 2);
			Assert.InRange(v.Min(p => p.x), -62f, -50f);
			Assert.InRange(v.Max(p => p.x), 38f, 45f);
			Assert.True(v.All(p => Mathf.Abs(p.y - 20f) <= tool.Item3 / 2 + 0.01f));
		}
		// a tap leaves a dot: a quad of the brush's width at the pointer
		Tap(10f, -30f);
		GameObject dot = Named("line").Last(g => Vertices(g).Length == 4);
		Assert.True(Vector2.Distance(new Vector2(10f, -30f), dot.transform.position) < 0.01f);
		Assert.InRange(Vertices(dot).Max(p => p.x), 3.6f, 4f); // the wide brush's dot: 0.8 x (4.5 to 5)
		// the eraser paints the paper's own texture, untinted, mapped onto the paper
		Tap(60f, -88f);
		Drag(-60f, 20f, 40f, 20f);
		GameObject erased = LastStroke();
		Assert.Same(Main.GetCurrentPickedCanvas().transform.FindChild("bg").renderer.material.mainTexture, erased.renderer.material.mainTexture);
		Assert.Equal(Color.white, erased.renderer.material.color);
		Assert.Equal(9f, Vector3.Distance(Vertices(erased)[10], Vertices(erased)[11]), 2);
		Bounds paper = Main.GetCurrentPickedCanvas().transform.FindChild("bg").renderer.bounds;
		Vector2[] uv = erased.GetComponent<MeshFilter>().sharedMesh.uv;
		for (int i = 0; i < 20; i++) Assert.Equal((Vertices(erased)[i].x - paper.min.x) / paper.size.x, uv[i].x, 2);
	}

	[Fact]
	public void MixedColourPaintsTheNextStroke()
	{
		OpenPainter();
		Tap(-80f, 85f); // blue
		Tap(-20f, 85f); // red
		Tap(-118f, 0f); // the mixer: two colours and two whites
		Color mixed = (Find("Color_1").renderer.material.color + Find("Color_4").renderer.material.color + Color.white * 2f) * 0.25f;
		Drag(-60f, -20f, 40f, -20f);
		Color painted = LastStroke().renderer.material.color;
		Assert.Equal(mixed.r, painted.r, 3);
		Assert.Equal(mixed.g, painted.g, 3);
		Assert.Equal(mixed.b, painted.b, 3);
		Assert.Equal(Find("MixerColor").renderer.material.color, painted);
	}

	[Fact]
	public void StickersScrollArePlacedMovedEditedAndDrawingGoesOnAfterwards()
	{
		OpenPainter();
		GameObject set = Find("PippiStickerSet(Clone)");
		Assert.Equal(new Vector3(119f, 60.5f, 0f), set.transform.position);
		Drag(119f, 20.5f, 119f, 60.5f, 10, 1f); // scroll the shelf up by 40
		Assert.Equal(100.5f, set.transform.position.y, 1);
		Assert.Null(Strokes.currentBrush); // a touch on the shelf puts the brush away
		Drag(119f, -19.5f, 0f, -19.5f, 20, 1f); // pull the sticker now at -19.5 out onto the paper
		GameObject placed = Driver.Roots().Single(g => g.GetComponent<MultiTouch>() != null);
		Assert.Equal("StandardSticker3(Clone)", placed.name);
		Assert.Equal(0f, placed.transform.position.x, 2);
		Assert.Equal(6, set.transform.GetChildCount());
		Drag(0f, -19.5f, -30f, 10f, 10); // move it
		Assert.True(Vector2.Distance(new Vector2(-30f, 10f), placed.transform.position) < 0.01f);
		Tap(-30f, 10f); // a tap opens the editing tools around it
		Assert.NotNull(Find("EditingTools(Clone)"));
		Vector2[] uv = placed.GetComponent<MeshFilter>().sharedMesh.uv;
		Tap(-16f, 24f); // flip
		Vector2[] flipped = placed.GetComponent<MeshFilter>().sharedMesh.uv;
		for (int i = 0; i < 4; i++) Assert.Equal(1f - uv[i].x, flipped[i].x);
		Drag(-44f, 24f, -10f, 30f, 20, 1f); // rotate: the handle counts as inside the tools
		Assert.NotNull(Find("EditingTools(Clone)"));
		Assert.InRange(placed.transform.rotation.eulerAngles.z, 10f, 350f);
		Drag(-16f, -4f, -2f, -18f, 20, 1f); // scale: twice as far from the middle
		Assert.InRange(placed.transform.localScale.x, 1.5f, 2.1f);
		Tap(-60f, -50f); // a press outside closes them
		Assert.Null(Find("EditingTools(Clone)"));
		Tap(-60f, -88f); // the pencil draws again
		Drag(-60f, -40f, 40f, -40f);
		Assert.True(Strokes.enabled);
		Assert.InRange(Vertices(LastStroke()).Max(p => p.x), 38f, 45f);
		Assert.Null(placed.GetComponent<MultiTouch>()); // a tool tap freezes the placed stickers
	}
}
