// Stand-in for the Unity engine's Application: scene loading by name through the scenes the host registered, the data
// folders under the Driver's data folder, the platform and language the Driver sets; OpenURL only logs the address.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static RuntimePlatform platformValue = RuntimePlatform.IPhonePlayer;
		internal static SystemLanguage languageValue = SystemLanguage.English;
		internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string dataPath { get { return Folder("Data"); } }
		public static string persistentDataPath { get { return Folder("Documents"); } }
		public static RuntimePlatform platform { get { return platformValue; } }
		public static SystemLanguage systemLanguage { get { return languageValue; } }
		public static NetworkReachability internetReachability { get { return reachability; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		static string Folder(string name)
		{
			string path = Path.Combine(Driver.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			Engine.pendingLevelOperation = new AsyncOperation();
			return Engine.pendingLevelOperation;
		}
	}
}
