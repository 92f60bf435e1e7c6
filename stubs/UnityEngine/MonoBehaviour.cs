// Stand-in for the Unity engine's MonoBehaviour: the scripts' base class, with coroutines and invokes run by the engine's frames.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.FindMessage(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { Engine.ConvertArgument(value, m.GetParameters()[0].ParameterType) };
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(m, this, args), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
