// The engine stand-in's driver, for the host and the tests only (nothing in src/ calls it): reset the world, set the
// screen size and the data folder, register scenes and resources, load a scene, step frames, feed the pointer, touches
// and keys, and read what was logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Driver
	{
		public const float FrameTime = 1f / 60f;
		public static string DataFolder = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static TextWriter Output = Console.Out;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Reset(string dataFolder)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Resources.assets.Clear();
			PlayerPrefs.values = null;
			AudioSettings.outputSampleRate = AudioSettings.DefaultSampleRate;
			Log.Clear();
			Exceptions.Clear();
			Screen.screenWidth = 1024;
			Screen.screenHeight = 768;
			Application.platformValue = RuntimePlatform.IPhonePlayer;
			Application.languageValue = SystemLanguage.English;
			if (dataFolder != null) DataFolder = dataFolder;
			Directory.CreateDirectory(DataFolder);
		}

		public static void SetScreen(int width, int height) { Screen.screenWidth = width; Screen.screenHeight = height; }
		public static void SetSystemLanguage(SystemLanguage language) { Application.languageValue = language; }

		public static void RegisterScene(string name, Action builder) { Engine.scenes[name] = builder; }
		public static void RegisterResource(string path, Object asset) { asset.isAsset = true; Resources.assets[path] = asset; }
		public static void LoadScene(string name) { Engine.LoadLevelNow(name); }
		public static string LoadedScene { get { return Engine.loadedLevelName; } }

		// builds objects as a scene file would hold them: Awake and OnEnable run once all of them are made
		public static void Build(Action builder) { Engine.Build(builder); }

		// turns an object tree into a prefab: an asset outside the scene, for Instantiate and Resources
		public static GameObject MakePrefab(GameObject root)
		{
			MarkAsset(root);
			Engine.objects.Remove(root);
			if (Engine.deferredAwake != null) Engine.deferredAwake.RemoveAll(c => c.isAsset);
			return root;
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			Engine.objects.Remove(go);
			foreach (Component c in go.components) c.isAsset = true;
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		public static void Step() { Step(FrameTime); }

		public static void Step(float dt)
		{
			Time.Advance(dt);
			Engine.Frame();
			Input.EndFrame();
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
			Frames(frames);
		}

		public static void MouseDown(float x, float y)
		{
			Input.mouse = new Vector3(x, y, 0f);
			Input.held[0] = true;
			Input.down[0] = true;
		}

		public static void MouseMove(float x, float y) { Input.mouse = new Vector3(x, y, 0f); }

		public static void MouseUp(float x, float y)
		{
			Input.mouse = new Vector3(x, y, 0f);
			Input.held[0] = false;
			Input.up[0] = true;
		}

		public static void Touch(int fingerId, TouchPhase phase, float x, float y) { Input.SetTouch(fingerId, phase, new Vector2(x, y)); }

		public static void KeyDown(KeyCode key) { Input.keysHeld.Add(key); Input.keysDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.keysHeld.Remove(key); Input.keysUp.Add(key); }

		// the objects of the scene, roots first in creation order
		public static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects()) if (go.transform.parent == null) roots.Add(go);
			return roots;
		}

		public static IDictionary<string, string> Prefs { get { return PlayerPrefs.All; } }

		internal static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Log.Add(line);
			if (Output != null) Output.WriteLine(line);
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}
