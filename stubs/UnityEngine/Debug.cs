// Stand-in for the Unity engine's Debug: log lines go to the Driver's output.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Driver.Write("", message); }
		public static void LogWarning(object message) { Driver.Write("Warning: ", message); }
		public static void LogError(object message) { Driver.Write("Error: ", message); }
	}
}
