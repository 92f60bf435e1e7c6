// Stand-in for the Unity engine's YieldInstruction: what a coroutine may wait on.
namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}
}
