// The host: plays the engine's part for one program. It registers that program's scenes, loads the first one, then
// runs frames and reads typed commands from standard input, one a line, printing what Debug.Log and the commands show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	// each program's scene builders register its scenes and name the first one
	static readonly Dictionary<string, Func<string>> programs = new Dictionary<string, Func<string>>
	{
		{ "paint", PaintScenes.Register },
		{ "train", TrainScenes.Register },
		{ "a0029", A0029Scenes.Register },
	};

	public static int Main(string[] args)
	{
		if (args.Length < 1) { Console.Error.WriteLine("usage: Host <paint|train|a0029> [--data DIR]"); return 2; }
		string program = args[0];
		string data = args.Length > 2 && args[1] == "--data" ? args[2] : Path.Combine(Path.GetTempPath(), "host-" + program);
		Driver.Reset(data);
		string first = Start(program);
		if (first == null) { Console.Error.WriteLine("program '" + program + "' has no scenes yet"); return 2; }
		Console.WriteLine("loaded " + first + "; commands: press X Y, move X Y, release X Y, drag X1 Y1 X2 Y2 [STEPS], key K, wait S, tree, prefs, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Command(line)) break;
		return 0;
	}

	// registers the program's scenes and loads its first scene; null if the program has none
	public static string Start(string program)
	{
		Func<string> register;
		if (!programs.TryGetValue(program, out register)) return null;
		string first = register();
		if (first == null) return null;
		Driver.LoadScene(first);
		Driver.Step();
		return first;
	}

	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try
		{
			switch (w[0])
			{
				case "press": Pointer(TouchPhase.Began, F(w[1]), F(w[2])); break;
				case "move": Pointer(TouchPhase.Moved, F(w[1]), F(w[2])); break;
				case "release": Pointer(TouchPhase.Ended, F(w[1]), F(w[2])); break;
				case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? int.Parse(w[5]) : 10); break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
					Driver.KeyDown(key); Driver.Step(); Driver.KeyUp(key); Driver.Step();
					break;
				case "wait": Driver.Wait(F(w[1])); break;
				case "tree": foreach (GameObject root in Driver.Roots()) PrintTree(root.transform, 0); break;
				case "prefs": foreach (KeyValuePair<string, string> p in Driver.Prefs) Console.WriteLine(p.Key.Substring(2) + " = " + p.Value); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (IndexOutOfRangeException) { Console.WriteLine("missing arguments for " + w[0]); }
		catch (FormatException) { Console.WriteLine("bad number in: " + line); }
		catch (ArgumentException) { Console.WriteLine("bad argument in: " + line); }
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// press at the first point, move there in steps (a frame each), release at the second
	public static void Drag(float x1, float y1, float x2, float y2, int steps)
	{
		Pointer(TouchPhase.Began, x1, y1);
		for (int i = 1; i <= steps; i++) Pointer(TouchPhase.Moved, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
		Pointer(TouchPhase.Ended, x2, y2);
	}

	// the pointer: the mouse and finger 0 together, then one frame
	static void Pointer(TouchPhase phase, float x, float y)
	{
		if (phase == TouchPhase.Began) Driver.MouseDown(x, y);
		else if (phase == TouchPhase.Ended) Driver.MouseUp(x, y);
		else Driver.MouseMove(x, y);
		Driver.Touch(0, phase, x, y);
		Driver.Step();
	}

	static void PrintTree(Transform t, int depth)
	{
		GameObject go = t.gameObject;
		string line = new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + " " + V(t.position);
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && r.sharedMaterial != null) line += " queue=" + r.sharedMaterial.renderQueue + " colour=" + C(r.sharedMaterial.color) + (r.enabled ? "" : " hidden");
		TextMesh text = go.GetComponent<TextMesh>();
		if (text != null) line += " text=\"" + text.text + "\"";
		GUITexture gui = go.GetComponent<GUITexture>();
		if (gui != null) line += " colour=" + C(gui.color);
		Console.WriteLine(line);
		foreach (Transform child in t) PrintTree(child, depth + 1);
	}

	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }
	static string C(Color c) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a); }
}
