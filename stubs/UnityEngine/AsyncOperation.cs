// Stand-in for the Unity engine's AsyncOperation: done once the scene load (or unload) it stands for has happened.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;
		public bool isDone { get { return finished; } }
		internal override bool keepWaiting { get { return !finished; } }
	}
}
