// The paint program's drawing, sticker and cutting content, as the app scene and its Resources would hold them: the
// sticker shelf and the new-pile button in the paint GUI, the sticker sets, the editing tools, the scroll arrows and
// the cutter's paper pile, paper textures and hand hint. PaintScenes' app scene builder calls Build once.
// The shelf lies where StickerHandler puts the stickers (x 119, from y 60.5 down); the cutter is 275.98 to the right.
using UnityEngine;

public static class PaintSceneCutter
{
	static readonly string[] packs = { "Pippi", "Pettson", "Streetart", "Standard" };
	static readonly Color[] colours = { Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f), new Color(1f, 0f, 1f) };
	static readonly Color[] papers = { new Color(1f, 0.8f, 0.8f), new Color(0.8f, 1f, 0.8f), new Color(0.8f, 0.8f, 1f), new Color(1f, 1f, 0.8f) };

	public static void Build(Main main)
	{
		GameObject gui = main.paintGuiPrefab;
		// the shelf behind the stickers (z 10, the stickers are at 0); no colliders: presses go to the stickers
		GameObject shelf = new GameObject("Sticker_shelf");
		shelf.transform.parent = gui.transform;
		shelf.transform.localPosition = new Vector3(119f, 0f, -790f);
		Quad("ShelfBG", shelf, 0f, 0f, 1f, 28f, 200f, Color.white);
		Quad("ShelfOutline", shelf, 0f, 0f, 0.5f, 28f, 200f, Color.gray);
		Driver.MakePrefab(shelf);
		// the bin for custom stickers, where the cutter sees it too
		GameObject trash = Quad("TrashButton", gui, 155f, -75f, -815f, 24f, 24f, Color.white);
		trash.AddComponent<BoxCollider>();
		Driver.MakePrefab(trash);
		// the new-pile button, on the cutter's side of the world
		GameObject pileButton = Quad("NewPaperPileButton", gui, 386f, -75f, -815f, 30f, 30f, Color.white);
		pileButton.AddComponent<BoxCollider>();
		pileButton.AddComponent<PaperPileButton>();
		Driver.MakePrefab(pileButton);

		for (int p = 0; p < packs.Length; p++)
			Driver.RegisterResource(packs[p] + "Content/Stickers/" + packs[p] + "StickerSet", Driver.MakePrefab(MakeStickerSet(packs[p])));
		Driver.RegisterResource("EditingTools/EditingTools", Driver.MakePrefab(MakeEditingTools()));
		Driver.RegisterResource("ScrollArrowUp", Driver.MakePrefab(Quad("ScrollArrowUp", null, 119f, 92f, -14f, 12f, 8f, Color.gray)));
		Driver.RegisterResource("ScrollArrowDown", Driver.MakePrefab(Quad("ScrollArrowDown", null, 119f, -92f, -14f, 12f, 8f, Color.gray)));
		Driver.RegisterResource("CutterGui/CutPapersPosition", Driver.MakePrefab(MakePaperPile()));
		for (int i = 0; i < 4; i++)
			Driver.RegisterResource("CutterGui/CutpaperTextures/paper" + (i + 1), PaintScenes.Tex("cutpaper" + (i + 1), papers[i], false));
		Driver.RegisterResource("CutterGui/HandIndicator", Driver.MakePrefab(Quad("HandIndicator", null, 0f, 0f, -5f, 20f, 24f, Color.white)));
		Driver.RegisterResource("CutterGui/DottedLines", Driver.MakePrefab(Quad("DottedLines", null, 0f, 0f, -4f, 140f, 4f, Color.gray)));
	}

	// six 20 x 20 stickers with clear corners; StickerHandler stacks them from the first one's place, 40 apart, and
	// FlipperClickerLogic lets a double tap on a placed copy mirror it
	static GameObject MakeStickerSet(string pack)
	{
		GameObject set = new GameObject(pack + "StickerSet");
		for (int i = 0; i < 6; i++)
		{
			GameObject sticker = Quad(pack + "Sticker" + (i + 1), set, 0f, 0f, 0f, 20f, 20f, Color.white);
			sticker.renderer.sharedMaterial.mainTexture = PaintScenes.Tex(pack + "Sticker" + (i + 1), colours[i], true);
			sticker.AddComponent<FlipperClickerLogic>();
		}
		return set;
	}

	// the tools around a sticker: rotate at the top left, flip at the top right, scale at the bottom right; the flip
	// and scale buttons each sit on a corner anchor, which they go back to after the editor has eased its scale; no name
	// holds "Tool", which Main takes for a brush
	static GameObject MakeEditingTools()
	{
		GameObject root = new GameObject("EditingTools");
		root.AddComponent<EditingTools>();
		Quad("Rotate", root, -14f, 14f, -0.5f, 8f, 8f, Color.gray).AddComponent<RotationTool>();
		GameObject flip = new GameObject("FlipCorner");
		flip.transform.parent = root.transform;
		flip.transform.localPosition = new Vector3(14f, 14f, -0.5f);
		Quad("Flip", flip, 0f, 0f, 0f, 8f, 8f, Color.gray).AddComponent<FlipTool>();
		GameObject scale = new GameObject("ScaleCorner");
		scale.transform.parent = root.transform;
		scale.transform.localPosition = new Vector3(14f, -14f, -0.5f);
		Quad("Scale", scale, 0f, 0f, 0f, 8f, 8f, Color.gray).AddComponent<ScaleTool>();
		// drawn over the stickers and the cut pieces (30002 and up)
		foreach (Renderer r in root.GetComponentsInChildren<Renderer>()) r.sharedMaterial.renderQueue = 30020;
		return root;
	}

	// four papers fanned out, the nearest on top; each with its shadow as child 0
	static GameObject MakePaperPile()
	{
		GameObject root = new GameObject("CutPapersPosition");
		for (int i = 0; i < 4; i++)
		{
			GameObject paper = Quad("CutPaper" + (i + 1), root, -6f + 4f * i, 4f - 3f * i, -i, 60f, 60f, Color.white);
			paper.transform.localRotation = Quaternion.Euler(0f, 0f, -8f + 5f * i);
			Quad("Shadow", paper, 1.5f, -1.5f, 0.2f, 60f, 60f, new Color(0f, 0f, 0f, 0.5f));
		}
		return root;
	}

	static GameObject Quad(string name, GameObject parent, float x, float y, float z, float w, float h, Color color)
	{
		GameObject go = PaintScenes.Quad(name, parent, x, y, z, w, h);
		go.renderer.sharedMaterial.color = color;
		return go;
	}
}
