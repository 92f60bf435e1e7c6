// Stand-in for the Unity engine's Coroutine: a running IEnumerator and what it waits on; another coroutine may wait for it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal bool done;
		internal int lastFrame;

		internal override bool keepWaiting { get { return !done; } }
	}
}
