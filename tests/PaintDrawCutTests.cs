using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PaintUser;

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

	static void Drag(float x1, float y1, float x2, float y2, int steps = 20, float wait = 0.5f)
	{
		Program.Command("drag " + At(x1, y1) + " " + At(x2, y2) + " " + steps);
		Driver.Wait(wait);
	}

	static Main Main { get { return Camera.main.GetComponent<Main>(); } }
	static List<GameObject> Named(string name) { return Driver.Roots().Where(g => g.name == name).ToList(); }
	static Vector3[] Vertices(GameObject g) { return g.GetComponent<MeshFilter>().sharedMesh.vertices; }

	// the painter, then the cutter button; the camera glides 275.98 to the right and the pile comes in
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
		Tap(10f, -30f, 0.5f); // the first press only makes the stroke ready
		Assert.Empty(Driver.Exceptions);
		Tap(-20f, 85f, 0.5f); // red
		Color red = Find("Color_4").renderer.material.color;
		var tools = new[] { Tuple.Create(-60f, Main.toolPencil, 2f), Tuple.Create(-30f, Main.toolMarker, 4f), Tuple.Create(0f, Main.toolBrush1, 4f), Tuple.Create(30f, Main.toolBrush2, 10f) };
		foreach (var tool in tools)
		{
			Tap(tool.Item1, -88f, 0.5f);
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
		Tap(10f, -30f, 0.5f);
		GameObject dot = Named("line").Last(g => Vertices(g).Length == 4);
		Assert.True(Vector2.Distance(new Vector2(10f, -30f), dot.transform.position) < 0.01f);
		Assert.InRange(Vertices(dot).Max(p => p.x), 3.6f, 4f); // the wide brush's dot: 0.8 x (4.5 to 5)
		// the eraser paints the paper's own texture, untinted, mapped onto the paper
		Tap(60f, -88f, 0.5f);
		Drag(-60f, 20f, 40f, 20f);
		GameObject erased = LastStroke();
		Assert.Same(Main.GetCurrentPickedCanvas().transform.FindChild("bg").renderer.material.mainTexture, erased.renderer.material.mainTexture);
		Assert.Equal(Color.white, erased.renderer.material.color);
		Assert.Equal(9f, Vector3.Distance(Vertices(erased)[10], Vertices(erased)[11]), 2);
		Bounds paper = Main.GetCurrentPickedCanvas().transform.FindChild("bg").renderer.bounds;
		Vector2[] uv = erased.GetComponent<MeshFilter>().sharedMesh.uv;
		for (int i = 0; i < 20; i++) Assert.Equal((Vertices(erased)[i].x - paper.min.x) / paper.size.x, uv[i].x, 2);
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void MixedColourPaintsTheNextStroke()
	{
		OpenPainter();
		Tap(-80f, 85f, 0.5f); // blue
		Tap(-20f, 85f, 0.5f); // red
		Tap(-118f, 0f, 0.5f); // the mixer: two colours and two whites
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
		Tap(-30f, 10f, 0.5f); // a tap opens the editing tools around it
		Assert.NotNull(Find("EditingTools(Clone)"));
		Vector2[] uv = placed.GetComponent<MeshFilter>().sharedMesh.uv;
		Tap(-16f, 24f, 0.5f); // flip
		Vector2[] flipped = placed.GetComponent<MeshFilter>().sharedMesh.uv;
		for (int i = 0; i < 4; i++) Assert.Equal(1f - uv[i].x, flipped[i].x);
		Drag(-44f, 24f, -10f, 30f, 20, 1f); // rotate: the handle counts as inside the tools
		Assert.NotNull(Find("EditingTools(Clone)"));
		Assert.InRange(placed.transform.rotation.eulerAngles.z, 10f, 350f);
		Drag(-16f, -4f, -2f, -18f, 20, 1f); // scale: twice as far from the middle
		Assert.InRange(placed.transform.localScale.x, 1.5f, 2.1f);
		Tap(-60f, -50f, 0.5f); // a press outside closes them
		Assert.Null(Find("EditingTools(Clone)"));
		Tap(-60f, -88f, 0.5f); // the pencil draws again
		Drag(-60f, -40f, 40f, -40f);
		Assert.True(Strokes.enabled);
		Assert.InRange(Vertices(LastStroke()).Max(p => p.x), 38f, 45f);
		Assert.Null(placed.GetComponent<MultiTouch>()); // a tool tap freezes the placed stickers
	}

	// the paper pieces with a mesh
	static List<GameObject> Pieces() { return Driver.Roots().Where(g => g.GetComponent<CutoutPiece>() != null && g.GetComponent<MeshFilter>().sharedMesh != null && Vertices(g).Length > 0).ToList(); }

	// the area a piece's mesh covers, from its triangles
	static float Area(GameObject piece)
	{
		Mesh m = piece.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = m.vertices;
		int[] t = m.triangles;
		float sum = 0;
		for (int i = 0; i < t.Length; i += 3) sum += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).z / 2;
		return Mathf.Abs(sum);
	}

	// the effect the sound system played last
	static string LastSound() { return Camera.main.GetComponents<AudioSource>().Where(a => a.lastOneShot != null).Select(a => a.lastOneShot.name).SingleOrDefault(); }

	// a finger's stroke through the given world points, a frame every 3 units, wobbling a little across its way
	static void Stroke(float wait, params float[] xy)
	{
		Program.Command("press " + At(xy[0], xy[1]));
		int n = 0;
		for (int i = 2; i < xy.Length; i += 2)
		{
			Vector2 a = new Vector2(xy[i - 2], xy[i - 1]), b = new Vector2(xy[i], xy[i + 1]);
			Vector2 across = new Vector2(a.y - b.y, b.x - a.x).normalized;
			int steps = Mathf.Max(1, (int)(Vector2.Distance(a, b) / 3f));
			for (int k = 1; k <= steps; k++)
			{
				Vector2 p = Vector2.Lerp(a, b, k / (float)steps) + across * (0.6f * Mathf.Sin(++n));
				Program.Command("move " + At(p.x, p.y));
			}
		}
		Program.Command("release " + At(xy[xy.Length - 2], xy[xy.Length - 1]));
		Driver.Wait(wait);
	}

	// the cutter, and the top paper of the pile taken: it is the sheet to cut, in the middle
	static GameObject TakeSheet()
	{
		OpenCutter();
		Tap(296f, 5f, 1.5f);
		return Find("initial");
	}

	[Fact]
	public void TheCutterBringsThePileAndATakenSheetMovesToTheMiddle()
	{
		OpenCutter();
		Assert.Equal(275.98f, Camera.main.transform.position.x, 2);
		GameObject pile = Find("CutPapersPosition(Clone)");
		Assert.Equal(4, pile.GetComponentsInChildren<PilePiece>().Length);
		Texture top = pile.transform.GetChild(3).renderer.material.mainTexture;
		Assert.StartsWith("cutpaper", top.name);
		Assert.NotNull(Find("paintGui/PainterButton"));
		Assert.Null(Find("paintGui/CutterButton"));
		Tap(296f, 5f, 1.5f);
		Assert.Null(Find("CutPapersPosition(Clone)"));
		GameObject sheet = Find("initial");
		Assert.Equal(new Vector2(275.98f, 0f), (Vector2)sheet.transform.position);
		Assert.Equal(136f, sheet.renderer.bounds.size.x, 1);
		Assert.Equal(136f * 136f, Area(sheet), 0);
		Assert.Same(top, sheet.renderer.material.mainTexture);
		Assert.Equal(30013, sheet.renderer.material.renderQueue);
		Assert.NotNull(sheet.collider);
	}

	[Fact]
	public void CutsSplitTheSheetAHalfIsChosenAndSmallPiecesGoToTheShelf()
	{
		GameObject sheet = TakeSheet();
		// out over the edge and back in: the path holds no paper, so nothing is cut
		Stroke(0.2f, 326f, 0f, 366f, 0f, 366f, 30f, 326f, 30f);
		Assert.Same(sheet, Pieces().Single());
		Assert.Equal("CutFail", LastSound());
		// down its middle, bowing slightly: the two crossings lie about as far from the centre (squared distances
		// within 1), which tells them apart only by where they are
		Program.Command("press " + At(276f, 80f));
		for (int k = 1; k <= 60; k++) Program.Command("move " + At(276f + 1.3f * k / 60f + 0.3f * Mathf.Sin(Mathf.PI * k / 60f), 80f - 160f * k / 60f));
		Program.Command("release " + At(277.3f, -80f));
		Driver.Wait(1f);
		List<GameObject> halves = Pieces().OrderBy(g => g.transform.position.x).ToList();
		Assert.Equal(2, halves.Count);
		Assert.Equal(136f * 136f, Area(halves[0]) + Area(halves[1]), 0);
		Assert.Equal("SmallCut", LastSound());
		Assert.Equal(222.73f, halves[0].transform.position.x, 1);
		Assert.Equal(364.73f, halves[1].transform.position.x, 1);
		Assert.NotNull(halves[0].GetComponent<CutoutPiece>().GetOutLine().GetComponent<OutlineColorFade>());
		// a tap chooses one: it comes to the middle, the other leaves
		Tap(222.73f, 0f, 1f);
		GameObject chosen = Pieces().Single();
		Assert.Same(halves[0], chosen);
		Assert.Equal(new Vector2(275.98f, 0f), (Vector2)chosen.transform.position);
		Assert.Null(chosen.GetComponent<CutoutPiece>().GetOutLine().GetComponent<OutlineColorFade>());
		// and it is cut again; the smaller part, 46 high, is chosen
		float area = Area(chosen);
		Stroke(1f, 230f, 22f, 320f, 22f);
		halves = Pieces().OrderBy(g => g.renderer.bounds.size.y).ToList();
		Assert.Equal(2, halves.Count);
		Assert.Equal(area, Area(halves[0]) + Area(halves[1]), 0);
		Tap(halves[0].transform.position.x, 0f, 1f);
		// a strip under 25 wide goes to the custom shelf; the rest comes back to the middle to be cut on
		Stroke(2f, 290f, 60f, 290f, -60f);
		GameObject kept = Pieces().Single();
		Assert.Equal(new Vector2(275.98f, 0f), (Vector2)kept.transform.position);
		GameObject strip = Find("CustomContainer").transform.GetChild(0).gameObject;
		Assert.Equal("aaa1", strip.name);
		Assert.NotNull(strip.GetComponent<CutModeSliderStickerScript>());
		// both halves small (23 high): both go to the shelf, and a new pile comes
		Stroke(2f, 230f, 0f, 320f, 0f);
		Assert.Empty(Pieces());
		Assert.Equal(new[] { "aaa1", "aaa2", "aaa3" }, Find("CustomContainer").GetComponentsInChildren<CutModeSliderStickerScript>().Select(c => c.name).ToArray());
		Assert.NotNull(Find("CutPapersPosition(Clone)"));
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void KeptPiecesAreCustomStickersOnBothShelvesAndTheBinDeletesOne()
	{
		TakeSheet();
		Stroke(2f, 190f, 50f, 360f, 50f); // a strip off the top: 18 high
		Stroke(2f, 190f, 45f, 360f, 45f); // and another off what is left, now in the middle
		GameObject first = Find("aaa1"), second = Find("aaa2");
		Assert.Equal(119f, first.transform.position.x, 1);
		Assert.Equal(60.5f, first.transform.position.y, 1);
		Assert.True(second.transform.position.y < first.transform.position.y);
		Assert.Equal(0.8f * 28f, first.renderer.bounds.size.x, 1); // fitted to the shelf's width
		// lifted off the shelf to the right and dropped on the bin
		Drag(119f, second.transform.position.y, 155f, -75f, 20, 1f);
		Assert.Null(Find("aaa2"));
		Assert.Equal(new object[] { first }, Main.customStickers.ToArray());
		// back in the painter the kept one is on the sticker shelf, and it is placed without the flip tool
		Tap(155f, -40f, 2f);
		Assert.Equal(Main.PAINT, Main.currentState);
		Assert.Same(Find("PippiStickerSet(Clone)").transform, first.transform.parent);
		Drag(119f, first.transform.position.y, 0f, 0f, 20, 1f);
		GameObject placed = Find("aaa1(Clone)");
		Assert.NotNull(placed.GetComponent<MultiTouch>());
		Tap(0f, 0f, 0.5f);
		GameObject tools = Find("EditingTools(Clone)");
		Assert.NotNull(tools.GetComponentInChildren<RotationTool>());
		Assert.Null(tools.GetComponentInChildren<FlipTool>());
		Assert.Equal(2, tools.GetComponent<EditingTools>().buttonComponents.Count(g => g != null));
		Assert.DoesNotContain(tools.GetComponent<EditingTools>().buttonComponents, g => g == null);
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void NewPileAndBackToThePainterWithStrokesAndStickersAsTheyWere()
	{
		OpenPainter();
		Drag(119f, 60.5f, 0f, 40f, 20, 1f); // a sticker
		Tap(-60f, -88f, 0.5f); // the pencil
		Drag(-60f, -40f, 40f, -40f);
		GameObject sticker = Driver.Roots().Single(g => g.name.EndsWith("(Clone)") && g.name.StartsWith("StandardSticker"));
		GameObject stroke = LastStroke();
		Vector3[] drawn = Vertices(stroke);
		Tap(155f, -40f, 2f);
		Tap(296f, 5f, 1.5f); // a sheet: the pile is gone
		Assert.Null(Find("CutPapersPosition(Clone)"));
		Tap(386f, -75f, 1f); // a new pile instead of the sheet
		Assert.NotNull(Find("CutPapersPosition(Clone)"));
		Assert.Null(Find("initial"));
		Tap(155f, -40f, 2f); // back
		Assert.Equal(Main.PAINT, Main.currentState);
		Assert.Equal(0f, Camera.main.transform.position.x, 2);
		Assert.True(Vector2.Distance(new Vector2(0f, 40f), sticker.transform.position) < 0.01f);
		Assert.Equal(drawn, Vertices(stroke));
		Assert.Null(Find("CutPapersPosition(Clone)"));
		Assert.NotNull(Find("PippiStickerSet(Clone)"));
		Assert.Null(Strokes.currentBrush); // the brushes are put away until a tool is taken
		Assert.Empty(Named("cutLine")); // the cutter's stroke lines went with it
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void AFailedCutLeavesNoEmptyPiecesAndTheWayBackClearsTheHalfBeingCut()
	{
		TakeSheet();
		Stroke(1f, 276f, 80f, 276f, -80f);
		Tap(222.73f, 0f, 1f); // the left half, now in the middle: 242 to 310
		GameObject chosen = Pieces().Single();
		Stroke(0.2f, 292f, 0f, 332f, 0f, 332f, 30f, 292f, 30f); // out over its edge and back in: nothing to cut
		Assert.Equal("CutFail", LastSound());
		Assert.DoesNotContain(Named("result1GO").Concat(Named("result2GO")), g => g != chosen);
		Tap(155f, -40f, 2f);
		Assert.Equal(Main.PAINT, Main.currentState);
		Assert.Equal(0f, Camera.main.transform.position.x, 2);
		Assert.Empty(Pieces());
		Assert.Empty(Driver.Exceptions);
	}

	[Fact]
	public void APieceCarriedBackToThePainterKeepsItsDepth()
	{
		GameObject sheet = TakeSheet();
		float z = sheet.transform.position.z;
		Main.TravleWithOnePieceFromCutterState(sheet); // nothing held: it drifts to the middle of the screen
		Driver.Wait(2f);
		Assert.Equal(0f, Camera.main.transform.position.x, 2);
		Assert.InRange(sheet.transform.position.x, 0f, 5f); // close behind the camera, which came 276 to the left
		Assert.Equal(z, sheet.transform.position.z);
	}

	[Theory]
	[InlineData(44f, 1)] // a strip 24 high goes to the shelf
	[InlineData(42f, 2)] // one 26 high is a half to choose
	public void PiecesUnder25AcrossAreTooSmallToCutOn(float y, int pieces)
	{
		TakeSheet();
		Stroke(2f, 190f, y, 360f, y);
		Assert.Equal(pieces, Pieces().Count);
		Assert.Equal(2 - pieces, Main.customStickers == null ? 0 : Main.customStickers.Count);
	}

	[Fact]
	public void CompressingKeepsPaperStrokesStencilAndStickersInTheirOrderBelowTheGui()
	{
		OpenPainter();
		Tap(-60f, -88f, 0.5f);
		Drag(-60f, -40f, 40f, -40f);
		GameObject under = LastStroke();
		Drag(119f, 60.5f, 0f, 40f, 20, 1f);
		GameObject sticker = Find("StandardSticker0(Clone)");
		Tap(-60f, -88f, 0.5f);
		Drag(-60f, -60f, 40f, -60f);
		GameObject over = LastStroke();
		Tap(-60f, -88f, 0.5f); // a tool tap compresses
		Transform page = Main.GetCurrentPickedCanvas().transform;
		int[] queues = new[] { page.FindChild("bg").gameObject, under, page.FindChild("stencil").gameObject, sticker, over }.Select(g => g.renderer.material.renderQueue).ToArray();
		for (int i = 1; i < queues.Length; i++) Assert.True(queues[i - 1] < queues[i]);
		Assert.InRange(queues[0], 3000, queues[4]);
		Assert.True(queues[4] < 10000);
	}
}
